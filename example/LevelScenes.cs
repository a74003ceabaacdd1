// The level scenes that RROverseerScript.levelNames names.
using UnityEngine;

public static class LevelScenes
{
    public static void BuildAlphaDressRehersal()
    {
    }

    public static void BuildWinterLevelTesting()
    {
    }
}
