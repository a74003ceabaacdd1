// The example's input script: one command a line, `<frame> <command> [arguments]`; `#` starts a comment.
// Input commands act before their frame runs; show and print report after it ran. The first scene is
// loaded after frame 0's input (so a pad can be plugged in before the game starts). The run ends at an
// `end`, when the game quits, or after the last command.
//
//   key <KeyCode>                press a key (down in that frame, released in the next)
//   keydown <KeyCode> / keyup <KeyCode>
//   button <name>                press a named input button for one frame (names may hold spaces)
//   buttondown <name> / buttonup <name>
//   axis <name> <value>          set a named axis until it is set again
//   mouse <x> <y>                move the mouse (screen pixels, y down from the top)
//   mousebutton <0|1|2> down|up
//   click <x> <y>                click a point of the screen (GUI buttons, toolbars, grids)
//   ngui <ObjectName>            click an NGUI widget of the menu (NGUI sends it "OnClick")
//   pad <1-4> connect|disconnect
//   pad <1-4> press|down|up <A|B|X|Y|Start|Back|LeftShoulder|RightShoulder|DPadUp|DPadDown|DPadLeft|DPadRight>
//   pad <1-4> triggers <left> <right>
//   pad <1-4> sticks <leftX> <leftY> <rightX> <rightY>
//   load <Scene>                 load a scene of the build, as the editor's Play with it open (at frame 0: instead of
//                                the main menu), e.g. the streaming test: `0 load StreamTest`
//   connect                      a client connects to the uLink server (uLink_OnPlayerConnected)
//   disconnect <n>               the n-th client to connect disconnects (uLink_OnPlayerDisconnected); his pad goes
//   set <Component>.<field> <value>   set an inspector value of the levels, as in the editor before Play: each such
//                                component of the levels loaded from then on has it, e.g.
//                                `0 set SceneControllerScript.isOnlineGame true`
//   place <rider> beside <rider> <metres> [<frames>]   as in the editor's scene view: a rider's bike put beside
//                                another's (right; left for negative metres), both standing (held so for the frames);
//                                either may be a traffic car, car<n> (`print traffic`), which drives on
//   show                         print what the screen shows (the GUI calls of the frame)
//   print <what>                 print game state: level, time, prefs <key>
//   end                          stop
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using XInputDotNetPure;

public class InputScript
{
    public class Command
    {
        public int frame;
        public string verb;
        public string[] args;
        public string line;
    }

    public readonly List<Command> commands = new List<Command>();

    public static InputScript Parse(IEnumerable<string> lines)
    {
        InputScript script = new InputScript();
        int number = 0;
        foreach (string raw in lines)
        {
            number++;
            string line = raw.Split('#')[0].Trim();
            if (line.Length == 0) continue;
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            int frame;
            if (words.Length < 2 || !int.TryParse(words[0], out frame))
                throw new FormatException("line " + number + ": expected `<frame> <command> ...`: " + raw);
            script.commands.Add(new Command { frame = frame, verb = words[1], args = words.Skip(2).ToArray(), line = line });
        }
        return script;
    }

    public void Run(TextWriter output)
    {
        Engine.LogSink = s => output.WriteLine(s);
        List<Command> ordered = commands.OrderBy(c => c.frame).ToList();
        int last = ordered.Count == 0 ? 0 : ordered[ordered.Count - 1].frame;
        List<Action> release = new List<Action>();
        int next = 0;
        for (int frame = 0; frame <= last; frame++)
        {
            foreach (Action a in release) a();
            release.Clear();

            int first = next;
            while (next < ordered.Count && ordered[next].frame == frame)
            {
                Command c = ordered[next++];
                if (!IsReport(c.verb)) Apply(c, release, output);
            }
            if (frame == 0 && !ordered.Any(c => c.frame == 0 && c.verb == "load")) Game.LoadFirstScene();
            Engine.Frame();
            bool stop = Engine.QuitRequested;
            for (int i = first; i < next; i++)
            {
                Command c = ordered[i];
                if (c.verb == "end") stop = true;
                else if (IsReport(c.verb)) Report(c, output);
            }
            if (Engine.QuitRequested) output.WriteLine("[quit] at frame " + frame);
            if (stop) break;
        }
    }

    static bool IsReport(string verb)
    {
        return verb == "show" || verb == "print" || verb == "end";
    }

    static void Apply(Command c, List<Action> release, TextWriter output)
    {
        string rest = string.Join(" ", c.args);
        switch (c.verb)
        {
            case "key": Engine.SetKey(ParseKey(c.args[0]), true); release.Add(() => Engine.SetKey(ParseKey(c.args[0]), false)); break;
            case "keydown": Engine.SetKey(ParseKey(c.args[0]), true); break;
            case "keyup": Engine.SetKey(ParseKey(c.args[0]), false); break;
            case "button": Engine.SetButton(rest, true); release.Add(() => Engine.SetButton(rest, false)); break;
            case "buttondown": Engine.SetButton(rest, true); break;
            case "buttonup": Engine.SetButton(rest, false); break;
            case "axis":
                Engine.SetAxis(string.Join(" ", c.args.Take(c.args.Length - 1)), Number(c.args[c.args.Length - 1]));
                break;
            case "mouse": Engine.SetMousePosition(new Vector2(Number(c.args[0]), Number(c.args[1]))); break;
            case "mousebutton": Engine.SetMouseButton(int.Parse(c.args[0]), c.args[1] == "down"); break;
            case "click": Engine.Click(Number(c.args[0]), Number(c.args[1])); break;
            case "ngui":
                GameObject widget = GameObject.Find(rest);
                if (widget == null) output.WriteLine("[ngui] no active widget named " + rest);
                else widget.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                break;
            case "pad": Pad(c.args, release); break;
            case "load": Engine.LoadScene(rest); break;
            case "connect": uLink.Network.HostConnectPlayer(); break;
            case "disconnect":
                if (!uLink.Network.HostDisconnectPlayer(int.Parse(c.args[0])))
                    output.WriteLine("[disconnect] no connected client " + c.args[0]);
                break;
            case "set": LevelScenes.Inspector.Add(new[] { c.args[0].Split('.')[0], c.args[0].Split('.')[1], c.args[1] }); break;
            case "place":
                if (!CombatState.Place(c.args[0], c.args[2], Number(c.args[3]), c.args.Length > 4 ? int.Parse(c.args[4]) : 0))
                    output.WriteLine("[place] no rider or car named " + c.args[0] + " or " + c.args[2]);
                break;
            default: throw new FormatException("unknown command: " + c.line);
        }
    }

    static void Pad(string[] a, List<Action> release)
    {
        PlayerIndex pad = (PlayerIndex)(int.Parse(a[0]) - 1);
        switch (a[1])
        {
            case "connect": GamePad.HostConnect(pad, true); break;
            case "disconnect": GamePad.HostConnect(pad, false); break;
            case "press":
                GamePad.HostSetButton(pad, a[2], true);
                release.Add(() => GamePad.HostSetButton(pad, a[2], false));
                break;
            case "down": GamePad.HostSetButton(pad, a[2], true); break;
            case "up": GamePad.HostSetButton(pad, a[2], false); break;
            case "triggers": GamePad.HostSetTriggers(pad, Number(a[2]), Number(a[3])); break;
            case "sticks":
                GamePad.HostSetSticks(pad, new Vector2(Number(a[2]), Number(a[3])), new Vector2(Number(a[4]), Number(a[5])));
                break;
            default: throw new FormatException("unknown pad command: " + string.Join(" ", a));
        }
    }

    static void Report(Command c, TextWriter output)
    {
        if (c.verb == "show")
        {
            output.WriteLine("--- screen at frame " + c.frame + " ---");
            output.Write(Engine.DescribeScreen());
            return;
        }
        if (c.verb == "print") output.WriteLine("[print] " + string.Join(" ", c.args) + " = " + GameState.Describe(c.args));
    }

    static KeyCode ParseKey(string name)
    {
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
