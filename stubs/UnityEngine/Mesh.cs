// Stand-in for Unity 4's UnityEngine: Mesh (its bounds only) and MeshFilter.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }
}
