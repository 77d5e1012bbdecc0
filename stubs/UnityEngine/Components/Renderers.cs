// Stand-in for UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer, ParticleEmitter and
// EllipsoidParticleEmitter: holders of their values; nothing is drawn or emitted.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        // One list of material slots: Unity's per-renderer copies change nothing here.
        public Material[] sharedMaterials { get; set; } = new Material[0];
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones { get; set; } = new Transform[0];
        public Mesh sharedMesh { get; set; }
    }

    public class ParticleEmitter : Component
    {
    }

    public class EllipsoidParticleEmitter : ParticleEmitter
    {
    }
}
