// Stand-in for Unity 4's UnityEngine: Time (a fixed frame time set by Engine.FrameTime).
namespace UnityEngine
{
    public static class Time
    {
        // Kept in double so that sums of 1/60 s land on whole seconds when Unity's would.
        internal static double now;
        internal static double fixedNow;
        internal static double real;
        internal static float frameDelta;
        internal static bool inFixedStep;

        public static float time
        {
            get { return (float)(inFixedStep ? fixedNow : now); }
        }

        // Inside FixedUpdate (and the physics step) Unity returns the fixed step here.
        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        public static float fixedDeltaTime { get; set; }
        public static float timeScale { get; set; }
        public static int frameCount { get; internal set; }

        public static float realtimeSinceStartup
        {
            get { return (float)real; }
        }

        internal static void Reset()
        {
            now = fixedNow = real = 0;
            frameDelta = 0f;
            inFixedStep = false;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 1f / 60f;
        }

        static Time()
        {
            Reset();
        }
    }
}
