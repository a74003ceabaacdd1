// Stand-in for Unity 4's UnityEngine: QualitySettings (Unity's six default levels; the game picks 0, 2, 3 and the last).
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class QualitySettings
    {
        static readonly string[] levelNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

        static int level;

        public static float shadowDistance;
        public static int antiAliasing;

        public static string[] names
        {
            get { return (string[])levelNames.Clone(); }
        }

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index)
        {
            level = Mathf.Clamp(index, 0, levelNames.Length - 1);
        }

        static QualitySettings()
        {
            ResetToStart();
        }

        // A new run starts at the highest level.
        static void ResetToStart()
        {
            level = levelNames.Length - 1;
            shadowDistance = 150f;
            antiAliasing = 0;
        }

        [ModuleInitializer]
        internal static void RegisterResetHook()
        {
            Engine.ResetHooks.Add(ResetToStart);
        }
    }
}
