/*
 * Each test plays a scene from a script of frame-numbered commands given to Play.Run, then steps
 * it further with Engine and asserts on the GUI records drawn (Engine.ScreenList), the scene
 * controller, Time.timeScale, PlayerPrefs and QualitySettings. The pause menu, HUD meters, weapon
 * messages, start prompts, graphics presets and each player's input device are covered. The
 * helpers below set input, advance exactly one frame so the game reacts, and release it, so later
 * frames see the key or button up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PauseAndHudTests
{
    /// <summary>
    /// The key is down for one frame only; the release is seen on whatever frame the caller
    /// advances next.
    /// </summary>
    static void Press(KeyCode key)
    {
        Engine.SetKey(key, true);
        Engine.Frame();
        Engine.SetKey(key, false);
    }

    static void Press(string button)
    {
        Engine.SetButton(button, true);
        Engine.Frame();
        Engine.SetButton(button, false);
    }

    /// <summary>
    /// The frame after the click is what lets the GUI act on it before the test asserts.
    /// </summary>
    static void Click(float x, float y)
    {
        Engine.Click(x, y);
        Engine.Frame();
    }

    /// <summary>
    /// Takes the last record with exactly this text, so a text drawn twice in one frame yields the
    /// later one; null when nothing with that text was drawn.
    /// </summary>
    static GuiRecord Drawn(string text)
    {
        return Engine.ScreenList.LastOrDefault(r => r.text == text);
    }

    [Fact]
    public void EscapePausesIntoTheMenuWhoseButtonsSetGraphicsDeviceResumeAndRestart()
    {
        // Escape at frame 320 opens the pause menu; the clicks on row y 555 pick the Low preset
        // and the first gamepad, which the asserts below check.
        string output = Play.Run(Play.LevelOne("300 pad 1 connect", "320 key Escape", "350 click 214 555", "360 click 735 555", "361 end"));

        SceneControllerScript scene = SceneControllerScript.sceneControllerScript;
        ActorReferencesScript player = scene.playerActors[0];
        Assert.True(scene.isGamePaused && Screen.showCursor);
        // While paused the game stands still and the screen is dimmed to 0.7 alpha.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0.7f, CameraFade.HostCurrentColor.a, 3);
        Assert.NotNull(Drawn("退出阿尔法"));
        Assert.NotNull(Drawn("重新开始本关"));
        Assert.True(Drawn("Low").selected);
        Assert.Equal("Low", PlayerPrefs.GetString("Graphics"));
        Assert.Equal(700f, player.myCamera.farClipPlane);
        Assert.True(Drawn("游戏手柄 1").selected);
        Assert.Equal("游戏手柄 1", PlayerPrefs.GetString("P1_controls"));
        Assert.Equal(InputManagerScript.EnumInputDevice.GAMEPAD_1, player.myInputManager.inputDevice);
        Assert.NotNull(Drawn("GamepadControls"));

        // A second Escape closes the menu, but the time scale returns to 1 only once the fade back
        // has called back.
        Press(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);           // until the fade back (0.25 s) calls back
        Engine.Frames(16);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(scene.isGamePaused || Screen.showCursor);
        Assert.NotNull(Drawn("HealthMeterFill"));

        Press(KeyCode.Escape);
        Engine.Frames(5);
        // On the bottom row, (114, 658) asks to quit and (267, 658) restarts the level, which
        // makes a new scene controller and sets the time scale back to 1.
        Click(114, 658);
        Assert.True(Engine.QuitRequested);
        Click(267, 658);
        Assert.NotSame(scene, SceneControllerScript.sceneControllerScript);
        Assert.Equal("Alpha-dressRehersal", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        // Any exception logged during the run would show in the output as this tag.
        Assert.DoesNotContain("[exception]", output);
    }

    [Fact]
    public void TheHudShowsHpNitroMoneyWeaponsMessagesPopupsAndEnemyMarkers()
    {
        Play.Run(Play.LevelOne("300 end"));
        ActorReferencesScript player = Play.Player();
        // The fill's crop and width track HP: after the 30 damage below they go from 0.9 and 270
        // to 0.6 and 180, so each HP point is 0.01 of crop and 3 pixels.
        GuiRecord hp = Drawn("HealthMeterFill");
        Assert.Equal(0.9f, hp.texCoords.width, 3);
        Assert.Equal(270f, hp.rect.width, 3);
        Assert.Equal(0.3f, Drawn("NitroMeterFill").texCoords.width, 3);
        Assert.NotNull(Drawn("0.00"));
        Assert.NotNull(Drawn("Nail Bat Icon Selected"));

        ActorReferencesScript racer = Play.Rider("Racer1"), far = Play.Rider("Racer5");
        Renderer marker = far.GetComponentInChildren<EnemyIndicatorScript>().indicator.GetComponent<Renderer>();
        Assert.True(marker.enabled);
        player.HealthTrackerPrefab.DamageDealtAttempt(30f, racer.gameObject, Play.Body(player));
        // The player claims the kill first, so the 60 damage that follows shows the defeat message
        // with Racer5's nickname and turns his marker off.
        far.HealthTrackerPrefab.ClaimCreditForKill(player.gameObject, 5f);
        far.HealthTrackerPrefab.DamageDealtAttempt(60f, player.gameObject, Play.Body(far));
        // The first projectile weapon in the list is acquired and then selected with the weapon 2
        // button, so the bat icon loses its Selected form and a crosshair is drawn.
        Weapon launcher = Object.FindObjectOfType<WeaponListScript>().possibleMeleeWeaponsToEquip.First(w => w is ProjectileWeapon);
        player.myWeaponSelectionScript.AcquireNewWeapon(launcher);
        Press("Select Weapon 2 (Mouse&KeyboardOnly)");
        Engine.Frames(30);

        hp = Drawn("HealthMeterFill");
        Assert.Equal(0.6f, hp.texCoords.width, 3);
        Assert.Equal(180f, hp.rect.width, 3);
        Assert.NotNull(Drawn("你打败" + far.nickNameForGUI));
        Assert.NotNull(Drawn(launcher.weaponName + " acquired"));
        Assert.NotNull(Drawn("Nail Bat Icon"));
        Assert.NotNull(Drawn(launcher.weaponName + " Icon Selected"));
        Assert.NotNull(Drawn("Crosshair"));
        Assert.False(marker.enabled);

        PopupIndicatorScript popup = Object.FindObjectOfType<PopupIndicatorScript>();
        Assert.Equal("60", popup.GetComponent<TextMesh>().text);
        Assert.Same(player.myCameraPivot.transform, popup.transform.parent);
        // Over the next 10 frames the damage popup must rise and fade.
        float y = popup.transform.localPosition.y, alpha = popup.renderer.material.color.a;
        Engine.Frames(10);
        Assert.True(popup.transform.localPosition.y > y && popup.renderer.material.color.a < alpha);

        // 3 added and then 2 taken leave 1, and the money shown must reach "1.00".
        player.myPlayerResourcesObj.AddToMoney(3);
        Engine.Frames(10);
        player.myPlayerResourcesObj.AddToMoney(-2);     // paid out: the money shown counts down too
        Engine.Frames(10);
        Assert.NotNull(Drawn("1.00"));
    }

    [Fact]
    public void AKeyboardPlayersStartPromptHoldsTheGameUntilReturnAndThePadPromptIsNotShownToHim()
    {
        // With no pad connected, the first prompt holds the game at time scale 0 until Return is
        // pressed.
        Play.Run("10 ngui PlayButton", "20 ngui OnePlayerButton", "200 end");
        TutorialScript tutorial = SceneControllerScript.sceneControllerScript.GetComponent<TutorialScript>();
        string prompt = tutorial.builtInTutorialMessages[0].tutorialText;
        Assert.NotNull(Drawn(prompt));
        Assert.Equal(0f, Time.timeScale);

        Press(KeyCode.Return);
        Assert.Null(Drawn(prompt));
        Assert.Equal(1f, Time.timeScale);
        Engine.Frames(100);
        Click(676, 590);    // the first run's control selection
        Engine.Frames(200);
        // The pad prompt is never shown to a keyboard player, and the tutorial ends disabled.
        Assert.Null(Drawn(tutorial.builtInTutorialMessages[1].tutorialText));
        Assert.False(tutorial.enabled);
    }

    [Fact]
    public void EachGraphicsPresetSetsItsQualityFarClipFogAndEffectsAndTheNextLevelStartsWithTheSavedOne()
    {
        // In each row the first number is the toolbar cell's x on row 555. The ints and the fog
        // and blur flags (as 1 or 0) are compared as one float array.
        Play.Run(Play.LevelOne("320 key Escape", "340 end"));
        Camera camera = Play.Player().myCamera;
        // toolbar cell x: quality level, shadow distance, anti-aliasing, far clip, fog, motion blur
        foreach (float[] p in new[] { new[] { 314f, 3, 100, 2, 1000, 1, 1 }, new[] { 414f, 5, 250, 4, 2000, 0, 1 }, new[] { 114f, 0, 50, 0, 500, 1, 0 } })
        {
            Click(p[0], 555);
            Assert.Equal(new[] { p[1], p[2], p[3], p[4], p[5], p[6] }, new[] { QualitySettings.GetQualityLevel(), QualitySettings.shadowDistance,
                QualitySettings.antiAliasing, camera.farClipPlane, camera.GetComponent<GlobalFog>().enabled ? 1 : 0, camera.GetComponent<AmplifyMotionEffect>().enabled ? 1 : 0 });
        }
        // VeryLow is the last preset clicked, and it is saved.
        Assert.Equal("VeryLow", PlayerPrefs.GetString("Graphics"));

        // The restarted level reads the saved preset: far clip 500 and quality level 0.
        Click(267, 658);
        Engine.Frame();
        Assert.Equal(500f, Play.Player().myCamera.farClipPlane);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void APadsStartPausesAndTheDeviceGridSwitchesThatPlayersInputWhichTheNextLevelKeeps()
    {
        // Four pads and two players; pad 1's Start at frame 320 pauses the game.
        Play.Run("0 pad 1 connect", "0 pad 2 connect", "0 pad 3 connect", "0 pad 4 connect", "10 ngui PlayButton", "20 ngui TwoPlayerButton",
            "280 click 676 590", "320 pad 1 press Start", "321 end");
        Assert.True(SceneControllerScript.sceneControllerScript.isGamePaused);

        Click(850, 650);    // player 2's column, fourth row: "游戏手柄4 "
        ActorReferencesScript player2 = SceneControllerScript.sceneControllerScript.playerActors[1];
        Assert.Equal(InputManagerScript.EnumInputDevice.GAMEPAD_4, player2.myInputManager.inputDevice);
        // The saved name keeps its trailing space as drawn.
        Assert.Equal("游戏手柄4 ", PlayerPrefs.GetString("P2_controls"));
        Assert.Equal(InputManagerScript.EnumInputDevice.GAMEPAD_1, Play.Player().myInputManager.inputDevice);

        // After the restart player 2 is still on the fourth pad.
        Click(267, 658);
        Engine.Frame();
        Assert.Equal(InputManagerScript.EnumInputDevice.GAMEPAD_4, SceneControllerScript.sceneControllerScript.playerActors[1].myInputManager.inputDevice);
    }

    [Fact]
    public void WithTheRearViewMirrorOutTheMetersShrinkAndKeepTheirCrop()
    {
        Play.Run(Play.LevelOne("300 end"));
        Play.Player().myWeaponSelectionScript.ToggleWeaponRearViewMirror(true);
        Engine.Frame();
        GuiRecord hp = Drawn("HealthMeterFill"), nitro = Drawn("NitroMeterFill");
        // With the mirror out the meters are 0.7 of their size: the full width is 210 rather than
        // 300, so HP is 0.9 × 210 = 189 and nitro is 0.3 × 210 = 63, with the crop unchanged.
        Assert.Equal(189f, hp.rect.width, 3);
        Assert.Equal(21f, hp.rect.height, 3);
        Assert.Equal(0.9f, hp.texCoords.width, 3);
        Assert.Equal(63f, nitro.rect.width, 3);
        Assert.Equal(210f, Drawn("HealthMeterBackdrop").rect.width, 3);
    }

    [Fact]
    public void ANewWeaponMessageIsNotCutShortByTheTimerOfTheOneBefore()
    {
        Play.Run(Play.LevelOne("300 end"));
        WeaponSelectionScript weapons = Play.Player().myWeaponSelectionScript;
        // The second message is set 120 frames after the first; it must outlast the first one's
        // timer and then go on its own.
        weapons.SetWeaponAcquiredGUIMessageToDisplay("Pipe");
        Engine.Frames(120);
        weapons.SetWeaponAcquiredGUIMessageToDisplay("Sword");
        Engine.Frames(150);    // the first message's 4 s are over
        Assert.NotNull(Drawn("Sword acquired"));
        Engine.Frames(100);
        Assert.Null(Drawn("Sword acquired"));
    }

    [Fact]
    public void WithPlayerOneOnAPadTheKeyboardPromptIsSkippedAndThePadPromptShowsOnEveryViewAfterItsDelayUntilA()
    {
        // With player one on pad 1 the keyboard prompt is skipped and the game runs at once.
        Play.Run("0 pad 1 connect", "10 ngui PlayButton", "20 ngui TwoPlayerButton", "200 end");
        TutorialScript tutorial = SceneControllerScript.sceneControllerScript.GetComponent<TutorialScript>();
        string prompt = tutorial.builtInTutorialMessages[1].tutorialText;
        Assert.Null(Drawn(tutorial.builtInTutorialMessages[0].tutorialText));
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Drawn(prompt));

        Engine.Frames(79);
        Click(676, 590);    // the first run's control selection
        Engine.Frames(110); // 3 s of play after the start
        // The pad prompt is drawn once for each player's view, at y 216 and 576.
        Assert.Equal(new[] { 216f, 576f }, Engine.ScreenList.Where(r => r.text == prompt).Select(r => r.rect.y));

        // Pressing A on the first pad hides it.
        XInputDotNetPure.GamePad.HostSetButton(XInputDotNetPure.PlayerIndex.One, "A", true);
        Engine.Frame();
        Assert.Null(Drawn(prompt));
    }
}
