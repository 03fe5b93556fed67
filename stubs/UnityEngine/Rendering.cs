// Stand-in for the Unity engine (UnityEngine): renderers, meshes, materials and textures. Nothing is
// drawn: these hold what the project's code writes, so that a host or a test can read it back.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }
}
