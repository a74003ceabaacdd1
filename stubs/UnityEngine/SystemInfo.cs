// Stand-in for Unity 4's UnityEngine: SystemInfo (a PC that supports image effects).
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static bool supportsImageEffects
        {
            get { return true; }
        }
    }
}
