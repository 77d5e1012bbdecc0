// Stand-in for the Spine runtime (Spine, Spine.Unity): a UI skeleton whose animation state keeps the animation set on each track.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class TrackEntry
    {
        internal TrackEntry(int trackIndex, Animation animation, bool loop) { TrackIndex = trackIndex; Animation = animation; Loop = loop; }
        public int TrackIndex { get; private set; }
        public Animation Animation { get; private set; }
        public bool Loop { get; set; }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        /// <summary>Replaces the track's current animation.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(trackIndex, new Animation(animationName), loop);
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>The animation playing on the track, or null.</summary>
        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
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
