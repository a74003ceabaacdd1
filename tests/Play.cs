// Runs the game as the example does (its scenes, its input script) in a fresh play session: a clean engine,
// the game's static fields back at their start values (Unity reloads the scripts' domain on every Play),
// PlayerPrefs in a file of the tests' own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    static readonly List<KeyValuePair<FieldInfo, object>> startValues = new List<KeyValuePair<FieldInfo, object>>();

    static Play()
    {
        Environment.SetEnvironmentVariable("RR_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "rr-tests-" + Environment.ProcessId + ".playerprefs"));
        foreach (Type t in typeof(RROverseerScript).Assembly.GetTypes())
        {
            if (t.ContainsGenericParameters) continue;
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) startValues.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
        }
    }

    // Plays the input script's lines from the start of the game; returns what the example prints.
    public static string Run(params string[] lines)
    {
        foreach (KeyValuePair<FieldInfo, object> v in startValues)
            v.Key.SetValue(null, v.Value is Random ? new Random(0) : v.Value); // the same random traffic every run
        StringWriter output = new StringWriter();
        Game.Prepare();
        InputScript.Parse(lines).Run(output);
        return output.ToString();
    }
}
