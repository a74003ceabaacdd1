// The build's scenes, as Unity's Build Settings would list them: the main menu first, then the levels
// that RROverseerScript.levelNames names, then the streaming test and the level it streams in. Unity's scene
// files are not written: each builder creates what the scene holds (objects, components, inspector values) and
// nothing more.
using System;
using UnityEngine;

public static class Scenes
{
    public static void RegisterAll()
    {
        Engine.RegisterScene("Demo1_Down", MainMenuScene.Build);
        Engine.RegisterScene("Alpha-dressRehersal", LevelScenes.BuildAlphaDressRehersal);
        Engine.RegisterScene("WinterLevelTesting_02", LevelScenes.BuildWinterLevelTesting);
        Engine.RegisterScene("StreamTest", StreamTest.Build);
        Engine.RegisterScene("StreamTestLevel", StreamTest.BuildStreamedLevel);
    }

    // A new scene object, under a parent if one is given.
    public static GameObject Obj(string name, GameObject parent = null, Vector3 position = default(Vector3))
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.position = position;
        return go;
    }

    // A component added and its inspector values set.
    public static T Add<T>(GameObject go, Action<T> inspector = null) where T : Component
    {
        T c = go.AddComponent<T>();
        if (inspector != null) inspector(c);
        return c;
    }
}
