// What the example's `print` command reports: the game's state as a player or the editor would read it.
using System.Globalization;
using UnityEngine;

public static class GameState
{
    public static string Describe(string[] what)
    {
        switch (what.Length == 0 ? "" : what[0])
        {
            case "level": return Application.loadedLevelName + " (" + Application.loadedLevel + ")";
            case "time": return "time " + F(Time.time) + " timeScale " + F(Time.timeScale);
            case "prefs": return PlayerPrefs.GetString(what[1]);
            default: return "unknown: try level, time, prefs <key>";
        }
    }

    static string F(float f)
    {
        return f.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
