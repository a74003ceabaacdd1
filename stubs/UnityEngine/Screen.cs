// Stand-in for Unity 4's UnityEngine: Screen (1280x720 unless the host sets another size) and Resolution.
namespace UnityEngine
{
    public static class Screen
    {
        internal const int DefaultWidth = 1280;
        internal const int DefaultHeight = 720;

        public static int width { get; internal set; } = DefaultWidth;
        public static int height { get; internal set; } = DefaultHeight;
        public static bool showCursor { get; set; } = true;

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height }; }
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }
}
