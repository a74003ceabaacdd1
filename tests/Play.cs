// Runs the game as the example does (its scenes, its input script) in a fresh play session: a clean engine,
// the game's static fields back at their start values (Unity reloads the scripts' domain on every Play),
// PlayerPrefs in a file of the tests' own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    static readonly List<KeyValuePair<FieldInfo, object>> startValues = new List<KeyValuePair<FieldInfo, object>>();

    static Play()
    {
        // One PlayerPrefs file per test process, in the temp folder.
        Environment.SetEnvironmentVariable("RR_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "rr-tests-" + Environment.ProcessId + ".playerprefs"));
        foreach (Type t in typeof(RROverseerScript).Assembly.GetTypes())
        {
            // The static fields of open generic types cannot be read or run.
            if (t.ContainsGenericParameters) continue;
            // Runs the static constructor now, so the values kept are the ones it sets.
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            // Const and readonly fields are not kept, and are left as they are.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) startValues.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
        }
    }

    // Plays the input script's lines from the start of the game, with no PlayerPrefs saved yet; returns what the example prints.
    public static string Run(params string[] lines)
    {
        // File.Delete does not fail when the file is missing, as on the first run.
        File.Delete(Environment.GetEnvironmentVariable("RR_PLAYERPREFS"));
        return Restart(lines);
    }

    // The same, started again after the run before: what it saved in PlayerPrefs is read back.
    public static string Restart(params string[] lines)
    {
        foreach (KeyValuePair<FieldInfo, object> v in startValues)
            v.Key.SetValue(null, v.Value is Random ? new Random(0) : v.Value); // the same random traffic every run
        StringWriter output = new StringWriter();
        // The engine is made clean before the script's lines are parsed and run.
        Game.Prepare();
        InputScript.Parse(lines).Run(output);
        return output.ToString();
    }

    // Level 1 for one player, playing from frame ~297 (the tutorial's keyboard prompt is dismissed with Return in the frame it
    // shows, 171; the first run's control selection is left by its start button at 280).
    public static string[] LevelOne(params string[] more)
    {
        return new[] { "10 ngui PlayButton", "20 ngui OnePlayerButton", "171 key Return", "280 click 676 590" }.Concat(more).ToArray();
    }

    // One player into the main menu's level 1; H raises the alpha build level and X (re)loads that level's scene, which
    // then plays without the first run's control selection. Each start's keyboard prompt is dismissed in the frame it shows.
    public static string StartLevel(int level, params string[] more)
    {
        List<string> lines = new List<string> { "10 ngui PlayButton", "20 ngui OnePlayerButton", "171 key Return" };
        // One H for each level above 1, at 182, 184, and so on. Level 3: H at 182 and 184, X at
        // 186, Return at 187.
        for (int i = 1; i < level; i++) lines.Add((180 + 2 * i) + " key H");
        lines.Add((180 + 2 * level) + " key X");
        lines.Add((181 + 2 * level) + " key Return");
        lines.AddRange(more);
        // End one frame after the latest extra line, and never before 190 + 2 × level. Extra lines
        // start with their frame number.
        lines.Add(System.Math.Max(190 + 2 * level, more.Select(l => int.Parse(l.Split(' ')[0]) + 1).DefaultIfEmpty(0).Max()) + " end");
        return Run(lines.ToArray());
    }

    // How far player 1's camera shake moves it, each of the frames run.
    public static float[] CameraShakes(int frames)
    {
        float[] offsets = new float[frames];
        for (int i = 0; i < frames; i++)
        {
            UnityEngine.Engine.Frame();
            offsets[i] = Player().myCamera.GetComponent<CameraShakeScriptNoCoroutines>().currentShakeOffset.magnitude;
        }
        return offsets;
    }

    public static ActorReferencesScript Player()
    {
        return SceneControllerScript.sceneControllerScript.playerActors[0];
    }

    public static ActorReferencesScript Rider(string name)
    {
        // Fails when no actor has that name.
        return UnityEngine.Object.FindObjectsOfType<ActorReferencesScript>().First(a => a.name == name);
    }

    public static UnityEngine.Collider Body(ActorReferencesScript a)
    {
        return a.riderPrefab.GetComponent<RiderAttributesScript>().mainBodyCollider;
    }
}
