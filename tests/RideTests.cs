using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

public class RideTests
{
    // How far the player's camera is behind his bike, along the bike's heading.
    static float CameraBehind(ActorReferencesScript player)
    {
        Transform bike = player.myBikeScript.transform;
        // Positive when the camera is behind the bike: a camera 6 m back along the heading,
        // wherever it sits sideways or above, gives 6.
        return -Vector3.Dot(player.myCamera.transform.position - bike.position, bike.forward);
    }

    static float CameraYawFromBike(ActorReferencesScript player)
    {
        // DeltaAngle keeps the result within -180..180, so a bike at 359° and a camera at 1° read
        // as 2°, not -358°.
        return Mathf.DeltaAngle(player.myBikeScript.transform.eulerAngles.y, player.myCamera.transform.eulerAngles.y);
    }

    [Fact]
    public void GasSteerNitroKeyAndHandBrakeDriveTheBikeWithTheCameraBehindIt()
    {
        // Script entries are "frame command". The gas is held from frame 281 until the run ends at
        // 340.
        string output = Play.Run(Play.LevelOne("281 axis Gas (Mouse&KeyboardOnly) 1", "340 end"));

        ActorReferencesScript player = Play.Player();
        BikeScript bike = player.myBikeScript;
        Assert.True(bike.GetForwardSpeed() > 20f);
        Assert.True(bike.transform.position.z > 120f);     // up the road from the start line at z 110
        // The lower bound also fails if the camera has swung in front of the bike, since
        // CameraBehind then goes negative.
        Assert.InRange(CameraBehind(player), 4f, 16f);      // zoomed out (up to 10 m) while bikers are beside us
        Assert.InRange(CameraYawFromBike(player), -1f, 1f);

        Engine.SetAxis("Steer (Mouse&KeyboardOnly)", 1f);
        Engine.Frames(30);
        // eulerAngles.y runs 0..360, so a turn to the left would read near 330 and fail this
        // range.
        Assert.InRange(bike.transform.eulerAngles.y, 30f, 60f);
        Assert.InRange(CameraYawFromBike(player), -3f, 3f);         // a physics step behind the bike's turn

        Engine.SetAxis("Steer (Mouse&KeyboardOnly)", 0f);
        Engine.SetButton("Nitro (Mouse&KeyboardOnly)", true);
        Engine.Frames(30);
        Assert.True(bike.bNitroOn);
        // Nitro is checked right after the 30 frames, before the button is let go, so the spend
        // covers only those frames.
        Assert.InRange(player.myPlayerResourcesObj.GetCurrentNitro(), 24f, 26f);      // 30, less 10 a second
        // The meter's fill is drawn with its texture width cut down as nitro is spent.
        Assert.True(Engine.ScreenList.Single(r => r.text == "NitroMeterFill").texCoords.width < 0.26f);

        Engine.SetButton("Nitro (Mouse&KeyboardOnly)", false);
        Engine.SetAxis("Gas (Mouse&KeyboardOnly)", 0f);
        Engine.SetAxis("HandBrake (Mouse&KeyboardOnly)", 1f);
        // The speed is taken before braking so the 5 m/s drop below is measured from full gas.
        float speed = bike.GetForwardSpeed();
        Engine.Frames(20);
        // The lower bound of 1 shows the bike is still rolling forward after 20 frames and has not
        // yet gone into reverse.
        Assert.InRange(bike.GetForwardSpeed(), 1f, speed - 5f);
        Assert.False(bike.bInReverseGear);
        Engine.Frames(100);
        Assert.True(bike.bInReverseGear);
        // The range allows reverse up to just over 10 m/s backwards.
        Assert.InRange(bike.GetForwardSpeed(), -10.05f, -5f);

        // the AI racers ride up the road too, none spun round
        Assert.All(Object.FindObjectsOfType<BikeScript>().Where(b => b != bike),
            b => Assert.InRange(Mathf.DeltaAngle(0f, b.transform.eulerAngles.y), -45f, 45f));
        Assert.DoesNotContain("[exception]", output);
    }

    [Fact]
    public void CameraPushedBackByNitroZoomedOutForABikerBesideOrbitedAndWarnedOfWhatIsBehindIt()
    {
        // There is no gas, so the bike stands at the start and the camera sits at its resting
        // distance.
        Play.Run(Play.LevelOne("300 end"));

        ActorReferencesScript player = Play.Player();
        Transform bike = player.myBikeScript.transform;
        float behind = CameraBehind(player);
        Assert.InRange(behind, 5f, 7f);

        Engine.SetButton("Nitro (Mouse&KeyboardOnly)", true);
        Engine.Frames(30);
        // Nitro pushes the camera 4 to 5.5 m farther back than at rest.
        Assert.InRange(CameraBehind(player), behind + 4f, behind + 5.5f);
        Assert.Equal(player.myCameraNitroScript.NitroBlurMotionScale, player.myCameraNitroScript.myAmplifyMotionScript.MotionScale);
        Engine.SetButton("Nitro (Mouse&KeyboardOnly)", false);

        // a racer held still 4 m to our right: the camera zooms out about 3 m (his distance less 1)
        ActorReferencesScript racer = Play.Rider("Racer1");
        // Kinematic, so neither physics nor his own riding moves him during the 60 frames.
        racer.rigidbody.isKinematic = true;
        racer.transform.position = bike.position + bike.right * 4f;
        Engine.Frames(60);
        // Example: he is 4 m to the side, so the camera zooms out 4 - 1 = 3 m.
        Assert.InRange(CameraBehind(player), behind + 2f, behind + 3.5f);

        Engine.SetAxis("Camera Horizontal (Mouse&KeyboardOnly)", 1f);
        Engine.Frames(55);
        Assert.True(CameraYawFromBike(player) > 70f);
        // The camera is turned well away, but nothing is there yet, so no warning is shown.
        Assert.DoesNotContain(Engine.ScreenList, r => r.text == "OncomingObstacleWarning");

        // something on the MeleeTarget layer in front of the bike, behind the camera turned right: warned on the left
        GameObject crate = new GameObject("Crate");
        crate.layer = ProjectSettings.MeleeTarget;
        crate.AddComponent<BoxCollider>();
        crate.transform.position = bike.position + bike.forward * 15f + Vector3.up;
        Engine.Frame();
        // With the camera turned right, the obstacle ahead lies to its left, and the warning is
        // drawn at 0.1 of the screen width.
        Assert.Equal(0.1f * Screen.width, Engine.ScreenList.Single(r => r.text == "OncomingObstacleWarning").rect.x);

        // the rear-view mirror (for the weapons that want it): its viewport at the top of ours, its picture mirrored
        player.myWeaponSelectionScript.ToggleWeaponRearViewMirror(true);
        Engine.Frame();
        Camera mirror = player.rearViewMirrorCamera.camera;
        Assert.True(mirror.gameObject.activeInHierarchy && mirror.enabled);
        // Viewport units: x 0.35 + half of 0.3 = 0.5 centres it, and 0.78 + 0.2 puts its top edge
        // at 0.98.
        Assert.Equal(new Rect(0.35f, 0.78f, 0.3f, 0.2f), mirror.rect);
        // The point is behind and to the bike's right. A rear-facing view that is not mirrored
        // would show it in the left half.
        Assert.True(mirror.WorldToViewportPoint(bike.position - bike.forward * 10f + bike.right * 3f).x > 0.5f);
    }

    [Fact]
    public void PadDoubleTapTurnsNitroOnOnlyWhileThereIsNitroAndOnlyNitroDrivesPastTheTopSpeed()
    {
        // The pad is connected at frame 5. "triggers 0 1" sets the left trigger to 0 and the right
        // to 1.
        Play.Run("5 pad 1 connect", "10 ngui PlayButton", "20 ngui OnePlayerButton", "171 key Return", "275 click 520 277", "280 click 676 590",
            "281 pad 1 triggers 0 1", "330 end");

        ActorReferencesScript player = Play.Player();
        BikeScript bike = player.myBikeScript;
        // Pad input only reaches the bike if the player's device is GAMEPAD_1.
        Assert.Equal(InputManagerScript.EnumInputDevice.GAMEPAD_1, player.myInputManager.inputDevice);
        Assert.True(bike.GetForwardSpeed() > 10f);
        Assert.False(bike.bNitroOn);                // the trigger held down is gas, not nitro

        DoubleTap();
        Assert.True(bike.bNitroOn);
        float nitro = player.myPlayerResourcesObj.GetCurrentNitro();
        Assert.True(nitro < 30f);

        // past the top speed of 60 the engine still pushes with nitro, and holds the bike back without it
        bike.rigidbody.velocity = bike.transform.forward * 65f;
        Engine.Frame();
        // The rear-left wheel collider shows the engine torque.
        Assert.True(bike.colliderRL.motorTorque > 0f);
        // All nitro left is taken away, so nitro switches off on the next frame.
        player.myPlayerResourcesObj.SubtractFromNitro(nitro);
        Engine.Frame();
        Assert.False(bike.bNitroOn);
        // It is set again because the bike has slowed while nitro was switched off.
        bike.rigidbody.velocity = bike.transform.forward * 65f;
        Engine.Frames(5);
        // Negative torque means the engine holds the bike back.
        Assert.True(bike.colliderRL.motorTorque < 0f);

        // With no nitro left, the same double tap leaves nitro off.
        DoubleTap();
        Assert.False(bike.bNitroOn);
    }

    // The right trigger let go, pressed, let go and pressed again within half a second (and held).
    static void DoubleTap()
    {
        // Four steps of 5 frames: the tap falls within half a second, and the last value, 1, stays
        // held.
        foreach (float trigger in new float[] { 0f, 1f, 0f, 1f })
        {
            GamePad.HostSetTriggers(PlayerIndex.One, 0f, trigger);
            Engine.Frames(5);
        }
    }

    [Fact]
    public void KeyboardDoubleTapOfTheGasKeepsNitroOnWhileTheGasIsHeld()
    {
        // W, as Unity's input settings map it: the gas axis and the double tap's button
        Play.Run(Play.LevelOne("300 axis Gas (Mouse&KeyboardOnly) 1", "300 buttondown GasForNitroDoubleTap",
            "310 axis Gas (Mouse&KeyboardOnly) 0", "310 buttonup GasForNitroDoubleTap",
            "314 axis Gas (Mouse&KeyboardOnly) 1", "314 buttondown GasForNitroDoubleTap", "374 end"));

        ActorReferencesScript player = Play.Player();
        Assert.True(player.myBikeScript.bNitroOn);
        Assert.InRange(player.myPlayerResourcesObj.GetCurrentNitro(), 19.5f, 21f);      // 30, less 10 a second
        Engine.SetAxis("Gas (Mouse&KeyboardOnly)", 0f);
        Engine.SetButton("GasForNitroDoubleTap", false);
        // Waiting 6 frames makes sure the next analog read sees the gas let go.
        Engine.Frames(6);                           // the analog input is read every 6th physics step
        Assert.False(player.myBikeScript.bNitroOn);
    }

    [Fact]
    public void RidingIntoACarAtSpeedCostsTheCrashHPAndJostlesTheRiderButTheRoadAndARidersBikeDoNot()
    {
        Play.Run(Play.LevelOne("281 axis Gas (Mouse&KeyboardOnly) 1", "340 end"));

        ActorReferencesScript player = Play.Player();
        HealthScriptMotoRider health = player.HealthTrackerPrefab;
        Transform bike = player.myBikeScript.transform;
        Assert.Equal(90f, health.GetCurrentHP());       // up the road at 30 m/s: no crash

        // a racer's bike held still in front: we run into it, unhurt
        ActorReferencesScript racer = Play.Rider("Racer1");
        racer.rigidbody.isKinematic = true;
        racer.transform.position = bike.position + bike.forward * 10f;
        // He runs into the bike and is brought below 5 m/s without losing HP.
        Engine.Frames(30);
        Assert.True(player.myBikeScript.GetForwardSpeed() < 5f);
        Assert.Equal(90f, health.GetCurrentHP());

        // back up to speed, then the Edy's car held still in front: a crash
        racer.transform.position += racer.transform.right * 20f;
        Engine.Frames(60);
        Rigidbody car = Object.FindObjectOfType<EdysVehicleAIControlScript>().rigidbody;
        car.isKinematic = true;
        car.transform.position = bike.position + bike.forward * 10f;
        // Set to the bike's heading, so the bike runs into its rear.
        car.transform.rotation = bike.rotation;
        Engine.Frames(30);
        // The crash costs exactly one HPLossOnCrash, no more.
        Assert.Equal(90f - health.HPLossOnCrash, health.GetCurrentHP());
        Assert.Equal("Jostle", player.riderPrefab.GetComponent<Animator>().GetCurrentAnimationClipState(0)[0].clip.name);
    }

    [Fact]
    public void KnockedOffTheRiderSlidesToAStopUnderTheCrashCameraThenRespawnsOnTheRoad()
    {
        // level 4: he lights his pipe bomb and drops it beside him, standing
        Play.StartLevel(4, "220 button Attack Right (Mouse&KeyboardOnly)", "260 button Attack Right (Mouse&KeyboardOnly)");

        ActorReferencesScript player = Play.Player();
        BikeScript bike = player.myBikeScript;
        Transform riderBody = Play.Body(player).transform;
        Transform pivot = player.myCameraPivot.transform;
        Transform camera = player.myCamera.transform;
        // Recorded before the fuse runs out so the slide can be measured from here.
        Vector3 fallAt = bike.transform.position;
        Engine.Frames(150);                         // the 3 s fuse
        Assert.True(bike.bKnockedOffBike);
        // A rider knocked off is taken out from under his motorcycle.
        Assert.Null(player.riderPrefab.transform.parent);
        Assert.True(player.HealthTrackerPrefab.GetCurrentHP() < 90f);

        Engine.Frames(100);                         // he lies still: so does the crash camera, on him, until he respawns
        // The body ends up less than 40 m from where he fell.
        Assert.True((riderBody.position - fallAt).magnitude < 40f);
        Assert.True(Vector3.Distance(pivot.position, riderBody.position) < 1f);
        Vector3 cameraAt = camera.position;
        Vector3 lookingAlong = camera.forward;
        // For all 65 frames the crash camera must not move more than 1 cm or turn more than 1°.
        for (int i = 0; i < 65; i++)
        {
            Engine.Frame();
            Assert.True(Vector3.Distance(camera.position, cameraAt) < 0.01f && Vector3.Angle(camera.forward, lookingAlong) < 1f);
        }

        Engine.Frames(15);                          // 3 s after the fall
        Assert.False(bike.bKnockedOffBike);
        // On respawn the rider is put back under the motorcycle.
        Assert.Same(player.MotorcyclePrefab.transform, player.riderPrefab.transform.parent);
        List<Vector3> markers = AIGameController.AIGameControllerScript.AIPathingRoadMarkers;
        // He is put back within 1 m of a road marker.
        Assert.True(markers.Min(m => Vector3.Distance(m, bike.transform.position)) < 1f);
        // He faces up the road, within 5°.
        Assert.InRange(Mathf.DeltaAngle(0f, bike.transform.eulerAngles.y), -5f, 5f);
        Engine.Frames(30);                          // the camera has caught up with the bike
        Assert.InRange(CameraBehind(player), 4f, 16f);
        Assert.InRange(CameraYawFromBike(player), -5f, 5f);
    }

    [Fact]
    public void LookOutWarnsOnlyOfMeleeTargetsWhileTheCameraLooksAwayOnTheSideTheyAreOn()
    {
        // The camera is turned left from frame 300 on.
        Play.Run(Play.LevelOne("300 axis Camera Horizontal (Mouse&KeyboardOnly) -1", "340 end"));

        ActorReferencesScript player = Play.Player();
        Transform bike = player.myBikeScript.transform;
        // Each crate sits 15 m ahead and 1 m up. A frame runs so the trigger sees it before the
        // screen list is read.
        System.Func<int, GameObject> crateInFront = layer =>
        {
            GameObject crate = new GameObject("Crate");
            crate.layer = layer;
            crate.AddComponent<BoxCollider>();
            crate.transform.position = bike.position + bike.forward * 15f + Vector3.up;
            Engine.Frame();
            return crate;
        };
        // The camera is turned only 45 to 70° away, not far enough to warn.
        Assert.InRange(CameraYawFromBike(player), -70f, -45f);
        crateInFront(ProjectSettings.MeleeTarget);
        Assert.DoesNotContain(Engine.ScreenList, r => r.text == "OncomingObstacleWarning");     // not looking away enough

        Engine.Frames(20);
        Assert.True(CameraYawFromBike(player) < -70f);
        // Layer 0 is not MeleeTarget, so this crate is ignored.
        crateInFront(0);
        Assert.DoesNotContain(Engine.ScreenList, r => r.text == "OncomingObstacleWarning");     // not a melee target
        GameObject target = crateInFront(ProjectSettings.MeleeTarget);
        // With the camera turned left, the warning is drawn in the right half.
        Assert.True(Engine.ScreenList.Single(r => r.text == "OncomingObstacleWarning").rect.x > 0.5f * Screen.width);

        // it stays a second after the object has left the trigger
        target.transform.position += Vector3.up * 100f;
        // After 50 frames the warning is still shown; by 70 it is gone.
        Engine.Frames(50);
        Assert.Contains(Engine.ScreenList, r => r.text == "OncomingObstacleWarning");
        Engine.Frames(20);
        Assert.DoesNotContain(Engine.ScreenList, r => r.text == "OncomingObstacleWarning");
    }

    // Three players: the third's view is the bottom right quarter of the screen, and his warning is drawn in it.
    [Fact]
    public void ASplitScreenPlayersWarningIsDrawnInHisOwnView()
    {
        Play.Run("10 ngui PlayButton", "20 ngui ThreePlayerButton", "171 key Return", "280 click 676 590",
            "300 axis Camera Horizontal (Mouse&KeyboardOnly) -1", "360 end");

        // Index 2 is the third player.
        ActorReferencesScript third = SceneControllerScript.sceneControllerScript.playerActors[2];
        Transform bike = third.myBikeScript.transform;
        GameObject crate = new GameObject("Crate");
        crate.layer = ProjectSettings.MeleeTarget;
        crate.AddComponent<BoxCollider>();
        crate.transform.position = bike.position + bike.forward * 15f + Vector3.up;
        Engine.Frame();
        Rect view = third.myCamera.pixelRect;
        // An exact match: 0.8 of his view's width in from its left edge, in pixels.
        Assert.Contains(Engine.ScreenList, r => r.text == "OncomingObstacleWarning" && r.rect.x == view.x + 0.8f * view.width);
    }

    [Fact]
    public void AMeleeHitShakesThePlayersCameraForAMomentThenItSettles()
    {
        Play.Run(Play.LevelOne("300 place Player1 beside Racer1 -2 100", "301 button Attack Right (Mouse&KeyboardOnly)", "310 end"));

        // These are the camera's shake offsets over the next 30 frames.
        float[] offsets = Play.CameraShakes(30);
        // Down from 50, so the hit took 25.
        Assert.Equal(25f, Play.Rider("Racer1").HealthTrackerPrefab.GetCurrentHP());
        Assert.InRange(offsets.Max(), 0.05f, 0.0701f);          // the hit's shake strength
        // Three frames after the peak the shake has already fallen below 0.05.
        Assert.True(offsets.Skip(System.Array.IndexOf(offsets, offsets.Max()) + 3).Max() < 0.05f);
        // By the 30th frame the camera is back at rest.
        Assert.Equal(0f, offsets.Last());
    }
}
