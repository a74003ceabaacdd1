using System.Linq;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

// Weapons in level 1's race for one player with pad 1 (example/weapons.txt): play begins at about frame 297; full gas
// rides straight through the pickups 10 m and 20 m ahead of the start line (the Uzi into slot 2, the pipe bomb into
// slot 3), the brake from frame 350 stops the bike at about 135 m. Riders are put where a shot or a blast must meet
// them (as one would in the editor's scene view), since the AI riders' driving is not what these tests are about.
public class WeaponTests
{
    static string[] Stopped(params string[] more)
    {
        // The right trigger is gas from 285, the left trigger brakes from 350, and both are let go
        // at 388.
        return Play.LevelOne(new[] { "0 pad 1 connect", "285 pad 1 triggers 0 1", "350 pad 1 triggers 1 0",
            "388 pad 1 triggers 0 0" }.Concat(more).ToArray());
    }

    // Two players with pads 1 and 2, the screen split: player 2 (the lower half) rides the second lane through the pistol
    // and the grenade launcher pickups (slots 2 and 3) and stops.
    static string SecondPlayerStopped(params string[] more)
    {
        return Play.Run(new[] { "0 pad 1 connect", "0 pad 2 connect", "10 ngui PlayButton", "20 ngui TwoPlayerButton", "280 click 676 590",
            "285 pad 2 triggers 0 1", "350 pad 2 triggers 1 0", "388 pad 2 triggers 0 0" }.Concat(more).ToArray());
    }

    static WeaponSelectionScript Selection()
    {
        return Play.Player().myWeaponSelectionScript;
    }

    static string[] Slots()
    {
        // Unity's bool test also treats a destroyed weapon as an empty slot.
        return Selection().weaponInventory.Select(w => w ? w.weaponName : null).ToArray();
    }

    // The crosshair's line of fire: from the gun's muzzle to the point 100 m down the camera's view.
    static Ray LineOfFire(ActorReferencesScript shooter)
    {
        Vector3 origin = shooter.riderPrefab.GetComponent<RiderAttributesScript>().GunWeaponLineOfFireOrigin.position;
        Transform camera = shooter.myCamera.transform;
        // Ray normalizes its direction, so GetPoint(8) is 8 m from the muzzle.
        return new Ray(origin, camera.position + camera.forward * 100f - origin);
    }

    // Puts a rider's bike, standing, so that his body is at the point.
    static void PutBody(ActorReferencesScript a, Vector3 point)
    {
        // The whole rider moves so his body lands on the point. His velocity is zeroed so he
        // doesn't drift from it.
        a.transform.position += point - Play.Body(a).transform.position;
        a.rigidbody.velocity = Vector3.zero;
    }

    static int Decals(string name, Transform on)
    {
        // Spawned decals carry "(Clone)" and only count when parented to the given transform.
        return Object.FindObjectsOfType<DS_Decals>().Count(d => d.name == name + "(Clone)" && d.transform.parent == on);
    }

    // Holds RB (or another button) for the frames, then lets go for a frame.
    static void Fire(int frames, System.Action eachFrame = null, PlayerIndex pad = PlayerIndex.One, string button = "RightShoulder")
    {
        GamePad.HostSetButton(pad, button, true);
        for (int i = 0; i < frames; i++)
        {
            // This runs before each frame, so a placement is in effect for that frame's shot.
            if (eachFrame != null) eachFrame();
            Engine.Frame();
        }
        // The release and the extra frame make the next Fire a new press, which semi-auto needs.
        GamePad.HostSetButton(pad, button, false);
        Engine.Frame();
    }

    // What the game logs while the action runs.
    static string Log(System.Action action)
    {
        System.Text.StringBuilder log = new System.Text.StringBuilder();
        // The sink stays set after this returns.
        Engine.LogSink = line => log.AppendLine(line);
        action();
        return log.ToString();
    }

    [Fact]
    public void PickupsGoToTheFirstFreeSlotsAndTheDpadSelectsWithItsCombatScriptAndMirror()
    {
        // The inventory is printed at 281, before either pickup.
        string output = Play.Run(Stopped("281 print weapons Player1", "340 show", "390 pad 1 press DPadUp", "392 show",
            "400 pad 1 press DPadRight", "402 end"));

        Assert.Contains("[print] weapons Player1 = Player1 slots 1 Nail Bat (selected), 2 empty, 3 empty;", output);
        Assert.Contains("Label (512,288,200,200) \"Uzi acquired\"", output);
        Assert.Equal(new[] { "Nail Bat", "Uzi", "Pipe Bomb" }, Slots());
        Assert.Equal(6, Object.FindObjectsOfType<WeaponPickupScript>().Length);   // of 8: the two he rode through are gone
        // Everything from the frame-392 screen dump on. Substring throws if the dump is missing.
        string uziScreen = output.Substring(output.IndexOf("--- screen at frame 392"));
        Assert.Contains("\"Uzi Icon Selected\"", uziScreen);
        Assert.Contains("\"Crosshair\"", uziScreen);

        // the pipe bomb: in the right hand, its fuse script on, the gun script off, the rear-view mirror shown
        Weapon bomb = Selection().GetCurrentSelectedWeapon();
        Assert.Equal("Pipe Bomb", bomb.weaponName);
        // The slot index is zero-based: 2 is slot 3.
        Assert.Equal(2, Selection().GetWeaponInventorySlotSelected());
        Assert.Same(Selection().GetRightHandWeaponTransform().parent, bomb.PhysicalWeaponObject.transform.parent);
        Assert.True(bomb.GetComponent<FuseDroppableExpendableCombatScript>().enabled);
        Assert.False(Play.Player().myGunCombatScript.enabled);
        Assert.False(Object.FindObjectsOfType<Weapon>().First(w => w.weaponName == "Uzi").PhysicalWeaponObject.activeSelf);
        Assert.True(Play.Player().rearViewMirrorCamera.gameObject.activeSelf);
        Assert.DoesNotContain(Engine.ScreenList, r => r.text == "Crosshair");
    }

    [Fact]
    public void AnUziBurstAtTheRiderOnTheCrosshairTakesHisHPAndLeavesBulletHolesInHim()
    {
        // the Uzi selected; the right stick aims up 10 frames, level with a rider's chest 8 m ahead
        Play.Run(Stopped("390 pad 1 press DPadUp", "392 pad 1 sticks 0 0 0 1", "402 pad 1 sticks 0 0 0 0", "404 end"));
        ActorReferencesScript racer = Play.Rider("Racer1");

        // The body is put back on the line of fire every frame of the burst.
        Fire(30, () => PutBody(racer, LineOfFire(Play.Player()).GetPoint(8f)));

        Assert.True(racer.HealthTrackerPrefab.GetCurrentHP() < 50f);
        Assert.True(Decals("BulletHoleDecal", Play.Body(racer).transform) > 0);
        Assert.Equal("Bullet Wound", racer.riderPrefab.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.name);
    }

    // Player 2 fires the grenade launcher (d-pad right selects it); a rider rides 3 m beside the grenade as it flies.
    [Fact]
    public void ALaunchersGrenadeExplodesWhereItLandsThrowingRidersOffWithoutAWeaponsDamage()
    {
        SecondPlayerStopped("390 pad 2 press DPadRight", "400 end");
        ActorReferencesScript racer = Play.Rider("Racer1");
        GrenadeScript grenade = null;
        string log = Log(() =>
        {
            Fire(1, null, PlayerIndex.Two);
            grenade = Object.FindObjectOfType<GrenadeScript>();
            // Follows the grenade until it is gone or 60 frames pass. A destroyed object compares
            // equal to null in Unity.
            for (int i = 0; i < 60 && grenade != null; i++, Engine.Frame()) PutBody(racer, grenade.transform.position + new Vector3(3f, 1.5f, 0f));
            Engine.Frames(10);
        });

        Assert.True(grenade == null);
        Assert.True(Object.FindObjectOfType<ExplosionScript>().transform.rotation == Quaternion.identity);
        Assert.DoesNotContain("Exception", log);
        Assert.Contains("Explosion removed hp from", log);
        Assert.True(racer.myBikeScript.bKnockedOffBike);
        Assert.Equal(50f, racer.HealthTrackerPrefab.GetCurrentHP());
    }

    [Fact]
    public void APipeBombLitCountsDownAndDroppedBesideARiderThrowsHimOffAndHurtsHim()
    {
        // the pipe bomb selected; X lights it (a 3 s fuse), X again drops it (at frame 535) and the player rides on
        string output = Play.Run(Stopped("390 pad 1 press DPadRight", "395 pad 1 press X", "396 print bombs", "460 print bombs",
            "470 pad 1 triggers 0 0.6", "520 pad 1 press X", "560 end"));

        // The fuse counts down from 3 to 2 between frames 396 and 460.
        Assert.Contains("[print] bombs = fuses: fuse 3 at", output);
        Assert.Contains("[print] bombs = fuses: fuse 2 at", output);
        GameObject bomb = GameObject.Find("Pipe Bomb Model(Clone)");
        Assert.Null(bomb.transform.parent);
        Assert.False(bomb.rigidbody.isKinematic);

        ActorReferencesScript racer = Play.Rider("Racer1"), outside = Play.Rider("Racer2");
        PutBody(racer, bomb.transform.position + new Vector3(2f, 1.4f, 0f));
        PutBody(outside, bomb.transform.position + new Vector3(-7.5f, 1.4f, 0f));   // his bike's side 7.1 m off, beyond the 6 m radius
        float far = Play.CameraShakes(30).Max();   // the fuse runs out at frame 575, the player 14 m on

        Assert.NotNull(Object.FindObjectOfType<ExplosionScript>());
        Assert.True(racer.myBikeScript.bKnockedOffBike);
        Assert.True(racer.HealthTrackerPrefab.GetCurrentHP() < 50f);
        Assert.False(outside.myBikeScript.bKnockedOffBike);
        Assert.Equal(50f, outside.HealthTrackerPrefab.GetCurrentHP());
        Assert.False(Play.Player().myBikeScript.bKnockedOffBike);
        Assert.Equal(90f, Play.Player().HealthTrackerPrefab.GetCurrentHP());

        // the next bomb (in his hand 1.5 s after the drop) lit and held until it goes off: nearer, his camera shakes more
        Engine.Frames(60);
        Fire(1, null, PlayerIndex.One, "X");
        float near = Play.CameraShakes(190).Max();
        Assert.True(Play.Player().myBikeScript.bKnockedOffBike);
        // The bomb held in his hand goes off nearer to him, so the shake is stronger than the far
        // one.
        Assert.True(far > 0f && near > far, far + " then " + near);
    }

    // Y: a melee weapon's attack on the right; its swing runs from the warm-up's end (0.2 s) to 0.45 s. During it (the bike
    // rolls at 3 m/s at most) the trail lays its sections where its object on the weapon is and keeps them 0.2 s; it is
    // switched off after the swing.
    static void SwingDrawsTrail(WeaponTrailControlScript control)
    {
        WeaponTrail trail = control.myWeaponTrail;
        Assert.True(control.enabled);
        Assert.True(trail.sections.Count > 3);
        Assert.True((trail.sections[0].point - trail.transform.position).magnitude < 0.2f);   // the bike's centre is 1.1 m below
        Assert.True(Time.time - trail.sections.Last().time <= 0.2f + Time.fixedDeltaTime);   // laid at a physics step
        // 40 more frames take it past the swing's end.
        Engine.Frames(40);
        Assert.False(control.enabled);
        Assert.Empty(trail.sections);
    }

    // The nail bat in level 1, then a gun: no trail; the sword in level 2 (a low swing, the left stick down, at Racer1's body:
    // the cut shows on him).
    [Fact]
    public void TheSwingDrawsATrailAtTheWeaponWhileTheAttackRuns()
    {
        Play.Run(Stopped("400 pad 1 press Y", "426 end"));
        SwingDrawsTrail(Selection().GetCurrentSelectedWeapon().GetComponent<WeaponTrailControlScript>());
        // The d-pad up press selects the Uzi.
        Fire(1, null, PlayerIndex.One, "DPadUp");   // the Uzi
        Fire(20);
        Assert.Null(Selection().GetCurrentSelectedWeapon().GetComponentInChildren<WeaponTrail>());
        // true includes inactive trails, so a stale one on a hidden weapon would also fail.
        Assert.All(Play.Player().myCombatObject.GetComponentsInChildren<WeaponTrail>(true), t => Assert.Empty(t.sections));

        // "sticks 0 -1 0 0" pushes the left stick down for the low swing.
        Play.StartLevel(2, "0 pad 1 connect", "250 place Player1 beside Racer1 -2 100", "250 pad 1 sticks 0 -1 0 0", "251 pad 1 press Y", "272 end");
        Assert.Equal("Sword", Selection().GetCurrentSelectedWeapon().weaponName);
        SwingDrawsTrail(Selection().GetCurrentSelectedWeapon().GetComponent<WeaponTrailControlScript>());
        Assert.Equal("Cut", Play.Rider("Racer1").riderPrefab.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.name);
    }

    [Fact]
    public void ANewWeaponGoesToTheFirstFreeSlotAndNotWhenFull()
    {
        Play.Run(Stopped("400 end"));
        // Distinct because pickups can share a weapon.
        Weapon[] pickups = Object.FindObjectsOfType<WeaponPickupScript>().Select(p => p.AssociatedWeapon).Distinct().OrderBy(w => w.weaponName).ToArray();
        Weapon grenadeLauncher = pickups.First(w => w.weaponName == "Grenade Launcher"), pistol = pickups.First(w => w.weaponName == "Pistol"),
            stickyBomb = pickups.First(w => w.weaponName == "Sticky Bomb");
        // Slots 1 and 3 are emptied, slot 2 keeps the Uzi.
        Selection().weaponInventory[0] = Selection().weaponInventory[2] = null;   // as a drop leaves them

        // With false, the acquired message stays the last one, the pipe bomb's.
        Selection().AcquireNewWeapon(pistol, false);
        Assert.Equal(new[] { "Pistol", "Uzi", null }, Slots());
        Assert.Equal("Pipe Bomb acquired", Selection().GetCurrentWeaponAcquiredGUIMessage());
        Selection().AcquireNewWeapon(grenadeLauncher);
        // All three slots are full here, so the sticky bomb is refused and a line is logged.
        string full = Log(() => Selection().AcquireNewWeapon(stickyBomb));

        Assert.Equal(new[] { "Pistol", "Uzi", "Grenade Launcher" }, Slots());
        Assert.Equal("Grenade Launcher acquired", Selection().GetCurrentWeaponAcquiredGUIMessage());
        Assert.Contains("武器物品栏已满", full);
    }

    [Fact]
    public void HoldingASlot09SecondsDropsItsWeaponAndAShorterPressSelectsIt()
    {
        // d-pad up held 0.83 s selects the Uzi; d-pad left held 0.93 s drops the nail bat; d-pad up held 0.93 s the Uzi in hand
        Play.Run(Stopped("390 pad 1 down DPadUp", "440 pad 1 up DPadUp", "450 pad 1 down DPadLeft", "506 pad 1 up DPadLeft",
            "510 end"));
        Weapon uzi = Selection().GetCurrentSelectedWeapon();
        Assert.Equal("Uzi", uzi.weaponName);
        Assert.Equal(new[] { null, "Uzi", "Pipe Bomb" }, Slots());

        GamePad.HostSetButton(PlayerIndex.One, "DPadUp", true);
        // Held as long as the nail bat's drop, past the time that drops rather than selects.
        Engine.Frames(56);
        GamePad.HostSetButton(PlayerIndex.One, "DPadUp", false);
        Engine.Frame();

        Assert.Equal(new[] { null, null, "Pipe Bomb" }, Slots());
        Assert.Null(Selection().GetCurrentSelectedWeapon());
        Assert.False(uzi.PhysicalWeaponObject.activeSelf);
        Assert.DoesNotContain(Engine.ScreenList, r => r.text == "Crosshair");
    }

    [Fact]
    public void FullAutoFiresWhileRBIsHeldSemiAutoOncePerPress()
    {
        // the Uzi's crosshair line meets the road 9 m ahead: every shot leaves a bullet hole there
        Play.Run(Stopped("390 pad 1 press DPadUp", "392 end"));
        Transform road = GameObject.Find("RoadPiece1").transform;
        Weapon uzi = Selection().GetCurrentSelectedWeapon();

        Fire(60);
        Engine.Frames(9);
        Assert.Equal(9, Decals("BulletHoleDecal", road));

        ((ProjectileWeapon)uzi).bFullAuto = false;
        Fire(60);
        Engine.Frames(9);
        Fire(1);
        Assert.Equal(11, Decals("BulletHoleDecal", road));
    }

    // A bullet hole lies where the shot meets the road (the crosshair's line, 9 m ahead; the hole is projected along the
    // camera's view from 0.5 m before it), not where the road is nearest to that point (0.44 m short).
    [Fact]
    public void ABulletHoleLiesWhereTheShotMeetsTheRoad()
    {
        Play.Run(Stopped("390 pad 1 press DPadUp", "392 end"));
        Ray line = LineOfFire(Play.Player());
        RaycastHit hit;
        // The line of fire is cast against the gun's own shootable layers, out to 300 m.
        Physics.Raycast(line.origin, line.direction, out hit, 300f, Play.Player().myGunCombatScript.ShootableLayers);

        Fire(1);

        Vector3 hole = Object.FindObjectsOfType<DS_Decals>().Single(d => d.name == "BulletHoleDecal(Clone)").transform.position;
        Assert.True(Vector3.Distance(hit.point, hole) < 0.1f, hit.point + " " + hole);
    }

    // The rider's body, put beside the crosshair's line 8 m ahead, enters the camera pivot's aim assist trigger (the
    // player's own body, in it too, is kept out): 1.2 m aside is beyond the Uzi's 40 px, 0.4 m to the left within (the
    // crosshair's own line misses him).
    [Fact]
    public void AutoAimTurnsTheShotToATargetWithinItsRadiusOfTheCrosshair()
    {
        Play.Run(Stopped("390 pad 1 press DPadUp", "392 pad 1 sticks 0 0 0 1", "402 pad 1 sticks 0 0 0 0", "404 end"));
        ActorReferencesScript racer = Play.Rider("Racer1");
        PlayerCameraPivotScript pivot = Play.Player().myCameraPivot.GetComponent<PlayerCameraPivotScript>();
        // Positive metres put him to the player's right, negative to the left.
        System.Action<float> aside = metres => PutBody(racer, LineOfFire(Play.Player()).GetPoint(8f) + Play.Player().transform.right * metres);

        Fire(1, () => aside(1.2f));
        Assert.Contains(pivot.potentialAutoAimTargets, t => t == Play.Body(racer).transform);
        Assert.DoesNotContain(pivot.potentialAutoAimTargets, t => t == Play.Body(Play.Player()).transform);
        // The closest target to the crosshair is more than 40 px away, so no shot is turned and
        // his HP stays 50.
        Assert.True(pivot.DetermineClosestTargetToCrossHair() > 40f);
        Assert.Equal(50f, racer.HealthTrackerPrefab.GetCurrentHP());

        // Ten frames pass so the second press is a new one.
        Engine.Frames(10);
        Fire(1, () => aside(-0.4f));
        Assert.True(pivot.DetermineClosestTargetToCrossHair() < 40f);
        Assert.True(racer.HealthTrackerPrefab.GetCurrentHP() < 50f);
    }

    // Three players in level 3, each starting with the sticky bomb: player 3 (the keyboard, the third lane) rides through
    // the Uzi pickup, taken into slot 2, and the sticky bomb's, refused: he holds that weapon already.
    [Fact]
    public void APickupOfAWeaponAlreadyHeldIsRefused()
    {
        string output = Play.Run("0 pad 1 connect", "0 pad 2 connect", "10 ngui PlayButton", "20 ngui ThreePlayerButton", "182 key H",
            "184 key H", "186 key X", "201 axis Gas (Mouse&KeyboardOnly) 1", "290 end");

        Assert.Equal(new[] { "Sticky Bomb", "Uzi", null }, Play.Rider("Player3").myWeaponSelectionScript.weaponInventory.Select(w => w ? w.weaponName : null));
        Assert.Contains("武器已放入物品栏", output);
    }

    // The pipe bomb selected (slot 3), then d-pad right held 0.93 s drops it: its fuse script stops with the mirror; X
    // lights nothing; d-pad left selects the nail bat, whose swing X starts.
    [Fact]
    public void DroppingTheSelectedBombStopsItsScriptAndItsMirror()
    {
        string output = Play.Run(Stopped("390 pad 1 press DPadRight", "394 pad 1 down DPadRight", "450 pad 1 up DPadRight",
            "452 print weapons Player1", "455 pad 1 press X", "480 print bombs", "482 pad 1 press DPadLeft", "490 pad 1 press X", "500 print rider Player1", "501 end"));

        Assert.DoesNotContain("[exception]", output);
        Assert.Contains("holding nothing; combat melee; mirror off", output);
        Assert.Contains("[print] bombs = fuses: none;", output);
        Assert.Contains(" attacking animation Attack ", output);
        // Single: only one fuse script exists, that of the dropped bomb.
        Assert.False(Object.FindObjectsOfType<FuseDroppableExpendableCombatScript>().Single().enabled);
    }

    // Split screen: player 2's pistol (the lower half's crosshair) with Racer1's body 0.4 m beside his line of fire 8 m
    // ahead: the auto-aim turns the shot to him.
    [Fact]
    public void AutoAimEngagesForASplitScreenPlayer()
    {
        string output = SecondPlayerStopped("390 pad 2 press DPadUp", "392 pad 2 sticks 0 0 0 1", "402 pad 2 sticks 0 0 0 0", "404 print rider Player2", "404 end");
        ActorReferencesScript player2 = Play.Rider("Player2"), racer = Play.Rider("Racer1");

        // Minus right puts him 0.4 m to player 2's left.
        Fire(1, () => PutBody(racer, LineOfFire(player2).GetPoint(8f) - player2.transform.right * 0.4f), PlayerIndex.Two);

        Assert.True(racer.HealthTrackerPrefab.GetCurrentHP() < 50f);
        Assert.Contains(" weapons Pistol,Nail Bat,Grenade Launcher", output);   // print rider: the selected first
    }
}
