using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class MeleeTests
{
    readonly ITestOutputHelper log;
    public MeleeTests(ITestOutputHelper log) { this.log = log; }

    static ActorReferencesScript Rider(string name) => Object.FindObjectsOfType<ActorReferencesScript>().First(a => a.name == name);

    [Fact]
    public void Scratch()
    {
        var sb = new System.Text.StringBuilder();
        Play.Run("10 ngui PlayButton", "20 ngui OnePlayerButton", "280 click 676 590", "300 end");
        Engine.LogSink = s => sb.AppendLine(Time.frameCount + " " + s);
        ActorReferencesScript player = SceneControllerScript.sceneControllerScript.playerActors[0];
        ActorReferencesScript ai = Rider("Racer1");
        ai.AIBikeControllerScript.enabled = false;
        ai.myInputManager.gasPedal = 0;
        ai.transform.position = player.transform.position + new Vector3(2f, 0f, 0f);
        ai.rigidbody.velocity = Vector3.zero;
        var aiMelee = ai.myCombatObject.GetComponent<MeleeCombatScript>();
        bool pressed = false; int released = -1;
        for (int i = 0; i < 150; i++)
        {
            if (released == i) Engine.SetButton("Deflect (Mouse&KeyboardOnly)", false);
            if (!pressed && aiMelee.currentlyExecutingAMove) { pressed = true; Engine.SetButton("Deflect (Mouse&KeyboardOnly)", true); released = i + 1; log.WriteLine("press at " + Time.frameCount); }
            Engine.Frame();
            if (i % 3 == 0) log.WriteLine(Time.frameCount + " " + CombatState.Rider("Racer1") + " | " + CombatState.Rider("Player1") + " | " + CombatState.Popups() + " | " + CombatState.Effects());
        }
        log.WriteLine(string.Join("\n", sb.ToString().Split('\n').Where(l => !l.Contains("摧毁"))));
    }
}
