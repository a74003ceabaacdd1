// The player's start, as Unity's would be: a clean engine, the build's scenes registered, the first one loaded.
using UnityEngine;

public static class Game
{
    public const string FirstScene = "Demo1_Down";

    public static void Start()
    {
        Engine.Reset();
        Scenes.RegisterAll();
        Engine.LoadScene(FirstScene);
    }
}
