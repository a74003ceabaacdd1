// Stand-in for Unity 4's UnityEngine: Renderer, MeshRenderer and SkinnedMeshRenderer (whether drawn, and with what material).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;

        // True once this renderer has its own material (made by the material getter, or set through it);
        // a copy made by Instantiate makes its own again.
        [System.NonSerialized] bool ownsMaterial;

        // As in Unity: the first read gives this renderer its own copy of the shared material
        // (a blank one when none is set: the art is missing here).
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
                    ownsMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownsMaterial = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }
}
