using System.Linq;
using UnityEngine;
using Xunit;

// Melee, damage and death, impact effects: level 1's race for one player (easy AI riders: they swing, never deflect; the
// player has a nail bat), with `place` putting a bike beside another's as example/melee.txt does. A swing's hit window
// opens on the rider's animation event 0.3 s (18 frames) after the button; play begins at about frame 297.
public class MeleeTests
{
    // Both ride on after the placing (the player on full gas): the helmet's sparks move on with Racer1's bike (13.6 m/s).
    [Fact]
    public void AttackRightHitsTheAiBesideAndAKickShovesTheNextOnesBikeForKillCredit()
    {
        // Swing at 301; the hit window opens 18 frames later, at 319, where effects are printed.
        // Gas is released at 340 and the kick comes at 341.
        string output = Play.Run(Play.LevelOne("300 place Player1 beside Racer1 -2", "300 axis Gas (Mouse&KeyboardOnly) 1",
            "301 button Attack Right (Mouse&KeyboardOnly)", "319 print effects", "321 print popups", "340 axis Gas (Mouse&KeyboardOnly) 0",
            "340 place Player1 beside Racer2 -1.4", "341 button Kick (Mouse&KeyboardOnly)", "354 end"));

        HealthScriptMotoRider racer1 = Play.Rider("Racer1").HealthTrackerPrefab;
        Assert.Equal(25f, racer1.GetCurrentHP());   // the helmet took the nail bat's 25
        Assert.True(racer1.GetIfRiderActionsStunned());
        Assert.Contains("[print] popups = 1: 25 white", output);
        Assert.Matches(@"effects = effects Impact Sparks\(Clone\) moving \S+ 0 13\.6,", output);
        ActorReferencesScript racer2 = Play.Rider("Racer2");
        // With Racer2 placed at -1.4 from the player, the kick must push him right faster than 4
        // m/s.
        Assert.True(racer2.rigidbody.velocity.x > 4f);   // kicked to the right, where the melee range found him

        racer2.HealthTrackerPrefab.SubtractFromCurrentHP(-50f);   // he dies within the kick's 4 s of credit
        Assert.Equal("你打败Racer2", Play.Player().generalCombatScript.GetKillMessageToDisplay());
    }

    [Fact]
    public void TwoSwingsKillTheAiAndHisLootComesToThePlayer1Point2SecondsLater()
    {
        // The swings come 60 frames (1 s) apart.
        string output = Play.Run(Play.LevelOne("300 place Player1 beside Racer1 -2 100", "301 button Attack Right (Mouse&KeyboardOnly)",
            "361 button Attack Right (Mouse&KeyboardOnly)", "382 print rider Racer1", "383 show", "452 print rider Player1", "460 print rider Player1", "600 end"));

        ActorReferencesScript racer1 = Play.Rider("Racer1");
        Assert.False(racer1.HealthTrackerPrefab.GetIfAlive());
        Assert.True(racer1.myBikeScript.bKnockedOffBike);
        Assert.Contains("\"你打败Racer1\"", output);
        Assert.Contains(" animation Hit_Head wound Bruise ", output);   // the nail bat on his bare head
        // Printed at frames 452 and 460. The loot (the metal bat and full HP) arrives between
        // them.
        string[] player = output.Split('\n').Select(l => l.TrimEnd()).Where(l => l.StartsWith("[print] rider Player1")).ToArray();
        Assert.True(player[0].Contains(" hp 90/100 ") && player[0].EndsWith(" weapons Nail Bat"), player[0]);   // 1.15 s after
        Assert.True(player[1].Contains(" hp 100/100 ") && player[1].EndsWith(" weapons Nail Bat,Metal Bat"), player[1]);
        Assert.Equal(50, Play.Player().myPlayerResourcesObj.currentMoney);
        Assert.Equal(40f, Play.Player().myPlayerResourcesObj.GetCurrentNitro());
    }

    // A swing begun 0.52 s after the one before lands: the first swing's end-of-swing safeguard runs out inside it.
    [Fact]
    public void ASecondSwingHalfASecondAfterTheFirstTakesTheHpOfTheRiderWithinReach()
    {
        // The first swing is at 301 and the second at 332, 31 frames later (about 0.52 s). Its hit
        // window opens at 350, before the end at 360.
        Play.Run(Play.LevelOne("301 button Attack Right (Mouse&KeyboardOnly)", "331 place Player1 beside Racer2 -2 60",
            "332 button Attack Right (Mouse&KeyboardOnly)", "360 end"));

        Assert.Equal(25f, Play.Rider("Racer2").HealthTrackerPrefab.GetCurrentHP());
    }

    [Fact]
    public void EachHitPlaysItsTwoSubstancesEffectsAndOnlyAHumansHitPausesTime()
    {
        // Three time prints fall between Racer1's hit and the player's swing at 408. That swing's
        // hit window opens at 426, and effects are printed at 428.
        string output = Play.Run(Play.LevelOne("300 place Racer1 beside Player1 2 150", "350 print effects", "354 print time",
            "356 print time", "358 print time", "408 button Attack Right (Mouse&KeyboardOnly)", "428 print effects", "436 print time",
            "437 end"));

        // Racer1's metal bat on the player's helmet, then (the player's 1 s stun over) the player's nail bat (wood) on Racer1's;
        // each effect moves with the struck bike (held standing) for 1.25 s
        Assert.Contains("[print] effects = effects Impact Sparks(Clone) moving 0 0 0, Impact Distortion Wave(Clone) moving 0 0 0; sounds playing Blunt On Helmet", output);
        string second = "effects Impact Sparks(Clone), Impact Distortion Wave(Clone), Impact Sparks(Clone) moving ";
        Assert.Contains(second, output);
        // The output is split at the second effects print, so timeScale 0 may appear only after
        // the player's own hit.
        Assert.DoesNotContain("timeScale 0", output.Substring(0, output.IndexOf(second)));
        Assert.Contains("timeScale 0", output.Substring(output.IndexOf(second)));
    }

    // The bare head takes the weapon's damage times its factor (1.4), where the helmet (the first test) takes the weapon's own.
    // The stun ends after 1 s.
    [Fact]
    public void TheBareHeadTakesTheWeaponsDamageTimesItsFactor()
    {
        Play.Run(Play.LevelOne("300 end"));
        Weapon nailBat = Play.Player().myWeaponSelectionScript.GetCurrentSelectedWeapon();
        ActorReferencesScript head = Play.Rider("Racer2");

        Play.Player().generalCombatScript.AttemptToDamageTarget(head.riderPrefab.GetComponent<RiderAttributesScript>().mainHeadCollider, nailBat);

        // 50 HP less 25 × 1.4 = 35 leaves 15.
        Assert.Equal(15f, head.HealthTrackerPrefab.GetCurrentHP());
        Assert.True(head.HealthTrackerPrefab.GetIfRiderActionsStunned());
        // 60 frames is the 1 s stun.
        Engine.Frames(60);
        Assert.False(head.HealthTrackerPrefab.GetIfRiderActionsStunned());
    }

    // A helmet whose factor is set to 0.8 takes the factored 20 of the nail bat's 25 (wood on a helmet keeps its damage).
    [Fact]
    public void AHelmetTakesTheWeaponsDamageTimesItsFactor()
    {
        Play.Run(Play.LevelOne("300 end"));
        Weapon nailBat = Play.Player().myWeaponSelectionScript.GetCurrentSelectedWeapon();
        ActorReferencesScript racer = Play.Rider("Racer2");
        racer.helmetPrefab.GetComponent<HPColliderScript>().damageAmplifyFactor = 0.8f;

        Play.Player().generalCombatScript.AttemptToDamageTarget(racer.helmetPrefab.collider, nailBat);

        // 50 HP less 25 × 0.8 = 20 leaves 30.
        Assert.Equal(30f, racer.HealthTrackerPrefab.GetCurrentHP());
    }

    // A deflected AI rider loses his weapon 60% of the time: of the same try a frame later or more (when his swing meets the
    // deflect), one disarms him; it flies.
    [Fact]
    public void TheAisSwingAtADeflectingPlayerDoesNoDamageStunsTheAiAndMayDisarmHim()
    {
        // Eight tries, each one frame later than the last. A try counts only if the deflect
        // happened and the AI lost his weapon; the test fails only if none of the eight did.
        for (int k = 0; k < 8; k++)
        {
            string output = Play.Run(Play.LevelOne((310 + k) + " place Racer1 beside Player1 2 60", (340 + k) + " button Deflect (Mouse&KeyboardOnly)", (360 + k) + " end"));
            if (!output.Contains("我们偏转了攻击！！！")) continue;

            Assert.Equal(90f, Play.Player().HealthTrackerPrefab.GetCurrentHP());
            Assert.True(Play.Rider("Racer1").HealthTrackerPrefab.GetIfRiderActionsStunned());
            WeaponSelectionScript ai = Play.Rider("Racer1").myWeaponSelectionScript;
            if (ai.GetCurrentSelectedWeapon() != null) continue;
            Weapon bat = ai.GetComponentInChildren<Weapon>();
            // His first slot is empty, and the bat is unparented, its dropped collider on and
            // thrown upward.
            Assert.Null(ai.weaponInventory[0]);
            Assert.Null(bat.PhysicalWeaponObject.transform.parent);
            Assert.True(bat.PhysicalWeaponDroppedCollider.enabled);
            Assert.True(bat.PhysicalWeaponDroppedRigidbody.velocity.y > 0f);
            return;
        }
        Assert.Fail("no deflected swing disarmed him");
    }

    // Only another player's damage counts toward the 90 that knock a player off; below 5 HP a player's HP comes back.
    [Fact]
    public void APlayerFallsOffAfter90DamageFromPlayersAndRegainsHPBelow5()
    {
        Play.Run("10 ngui PlayButton", "20 ngui TwoPlayerButton", "171 key Return", "280 click 676 590", "300 end");
        ActorReferencesScript[] players = SceneControllerScript.sceneControllerScript.GetPlayerActorsListArray();
        HealthScriptMotoRider byPlayer = players[0].HealthTrackerPrefab, byAi = players[1].HealthTrackerPrefab;
        byPlayer.SetCurrentHP(100f);
        byAi.SetCurrentHP(100f);

        // Two hits of 46 make 92. From the other player that passes 90 and knocks players[0] off,
        // while the same 92 from an AI does not; both are left at 8.
        for (int i = 0; i < 2; i++)
        {
            byPlayer.DamageDealtAttempt(46f, players[1].gameObject, Play.Body(players[0]));
            byAi.DamageDealtAttempt(46f, Play.Rider("Racer1").gameObject, Play.Body(players[1]));
            Engine.Frame();
        }
        Assert.Equal(8f, byPlayer.GetCurrentHP());
        Assert.True(players[0].myBikeScript.bKnockedOffBike);
        Assert.False(players[1].myBikeScript.bKnockedOffBike);

        // From 3 HP, 60 frames bring him to 4 (1 HP in 1 s). The player at 8 is above 5 and gets
        // nothing back.
        byAi.SetCurrentHP(3f);
        Engine.Frames(60);
        Assert.Equal(4f, byAi.GetCurrentHP(), 2);
        Assert.Equal(8f, byPlayer.GetCurrentHP());
    }

    [Fact]
    public void TheLastPlayersDeathShowsGameOver3SecondsLaterAndRestartsTheLevel6SecondsLater()
    {
        Play.Run(Play.LevelOne("300 end"));
        SceneControllerScript level = SceneControllerScript.sceneControllerScript;
        Play.Player().HealthTrackerPrefab.DamageDealtAttempt(200f, Play.Rider("Racer1").gameObject, Play.Body(Play.Player()));
        Assert.False(Play.Player().HealthTrackerPrefab.GetIfAlive());

        // The game over shows at frame 180 or 181 (3 s), and the new scene controller comes at
        // frame 360 or 361 (6 s).
        Engine.Frames(179);
        Assert.DoesNotContain(Engine.ScreenList, r => r.text == "游戏结束");
        Engine.Frames(2);
        Assert.Contains(Engine.ScreenList, r => r.text == "游戏结束");
        Engine.Frames(178);
        Assert.Same(level, SceneControllerScript.sceneControllerScript);
        Engine.Frames(2);
        Assert.NotSame(level, SceneControllerScript.sceneControllerScript);
        Assert.Equal("Alpha-dressRehersal", Application.loadedLevelName);
    }
}
