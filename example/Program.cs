// The start: does Unity's part for the game's scripts and no more. It registers the scenes that the
// Unity editor would hold (built in code by Scenes), loads the first one, runs frames and feeds the
// input of a script, and prints what the game shows.
//
//   dotnet run --project example -- <input-script>
//
// The input script's commands are listed in README.md and in InputScript.cs.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- <input-script>");
            return 2;
        }
        InputScript script = InputScript.Parse(File.ReadAllLines(args[0]));
        Game.Prepare();
        script.Run(Console.Out);
        return 0;
    }
}
