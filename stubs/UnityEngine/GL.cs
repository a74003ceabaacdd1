// Stand-in for Unity 4's UnityEngine: GL (nothing is drawn here).
namespace UnityEngine
{
    public static class GL
    {
        public static void SetRevertBackfacing(bool revertBackFaces)
        {
        }
    }
}
