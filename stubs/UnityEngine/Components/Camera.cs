// Stand-in for UnityEngine.Camera: a perspective camera that renders nothing but projects points.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView { get; set; } = 60f;

        /// <summary>
        /// Pinhole projection from the camera's transform: x, y in pixels from the bottom left of the
        /// screen (StandIn.Engine.ScreenWidth x ScreenHeight), z the depth in world units in front of the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float w = StandIn.Engine.ScreenWidth, h = StandIn.Engine.ScreenHeight;
            float f = h * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(w * 0.5f + p.x * f / p.z, h * 0.5f + p.y * f / p.z, p.z);
        }
    }
}
