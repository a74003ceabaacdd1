// Stand-in for Unity 4's UnityEngine: TextMesh (3D text: what it says and its colour).
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public float characterSize = 1f;
    }
}
