// Stand-in for the Spine runtime (Spine, Spine.Unity): a UI skeleton whose animation state keeps the animation set on each track.
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        internal TrackEntry(string animationName, bool loop) { AnimationName = animationName; Loop = loop; }
        internal string AnimationName;
        internal bool Loop;
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        /// <summary>Replaces the track's current animation.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(animationName, loop);
            tracks[trackIndex] = entry;
            return entry;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        // Each instance gets its own state on first use (not copied by Instantiate).
        [System.NonSerialized] Spine.AnimationState state;
        public Spine.AnimationState AnimationState { get { return state ?? (state = new Spine.AnimationState()); } }
    }

    [System.AttributeUsage(System.AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class SpineAttributeBase : UnityEngine.PropertyAttribute
    {
    }

    /// <summary>Marks a string field as naming one of the skeleton's animations (an inspector hint).</summary>
    public class SpineAnimation : SpineAttributeBase
    {
    }
}
