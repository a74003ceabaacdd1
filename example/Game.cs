// The player's start, as Unity's would be: a clean engine, the build's scenes registered, then the first
// one loaded (by the input script's run, after its frame-0 input: a pad plugged in before the game starts).
using UnityEngine;

public static class Game
{
    public const string FirstScene = "Demo1_Down";

    public static void Prepare()
    {
        Engine.Reset();
        LevelScenes.Inspector.Clear();
        ProjectSettings.Apply();
        Scenes.RegisterAll();
    }

    public static void LoadFirstScene()
    {
        Engine.LoadScene(FirstScene);
    }
}
