// Stand-in for UnityEngine.AnimationCurve, Keyframe and WrapMode: the plain values the vendored
// FullSerializer converter round-trips (keys and the two wrap modes).
namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys { get; set; } = new Keyframe[0];
        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
    }
}
