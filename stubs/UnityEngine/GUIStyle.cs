// Stand-in for Unity 4's UnityEngine: GUIStyle, a holder of the style values the game sets.
namespace UnityEngine
{
    [System.Serializable]
    public class GUIStyle
    {
        public int fontSize { get; set; }
    }
}
