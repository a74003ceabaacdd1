// Stand-in for Unity 4's UnityEngine: Application (level loading through the scenes the host registered, Quit).
namespace UnityEngine
{
    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";

        // Loads happen at the end of the frame (see Engine.Frame).
        public static void LoadLevel(string name) { Engine.QueueLoad(Engine.SceneIndex(name), false, null); }
        public static void LoadLevelAdditive(string name) { Engine.QueueLoad(Engine.SceneIndex(name), true, null); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return LoadAsync(Engine.SceneIndex(name), true); }

        static AsyncOperation LoadAsync(int index, bool additive)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.QueueLoad(index, additive, operation);
            return operation;
        }

        // Sends OnApplicationQuit to the scripts of active objects and tells the host to stop.
        public static void Quit()
        {
            Engine.QuitRequested = true;
            Engine.SendToAll("OnApplicationQuit", null);
        }
    }
}
