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
        return -Vector3.Dot(player.myCamera.transform.position - bike.position, bike.forward);
    }

    static float CameraYawFromBike(ActorReferencesScript player)
    {
        return Mathf.DeltaAngle(player.myBikeScript.transform.eulerAngles.y, player.myCamera.transform.eulerAngles.y);
    }

    [Fact]
    public void GasSteerNitroKeyAndHandBrakeDriveTheBikeWithTheCameraBehindIt()
    {
        string output = Play.Run(Play.LevelOne("281 axis Gas (Mouse&KeyboardOnly) 1", "340 end"));

        ActorReferencesScript player = Play.Player();
        BikeScript bike = player.myBikeScript;
        Assert.True(bike.GetForwardSpeed() > 20f);
        Assert.True(bike.transform.position.z > 120f);     // up the road from the start line at z 110
        Assert.InRange(CameraBehind(player), 4f, 16f);      // zoomed out (up to 10 m) while bikers are beside us
        Assert.InRange(CameraYawFromBike(player), -1f, 1f);

        Engine.SetAxis("Steer (Mouse&KeyboardOnly)", 1f);
        Engine.Frames(30);
        Assert.InRange(bike.transform.eulerAngles.y, 30f, 60f);
        Assert.InRange(CameraYawFromBike(player), -3f, 3f);         // a physics step behind the bike's turn

        Engine.SetAxis("Steer (Mouse&KeyboardOnly)", 0f);
        Engine.SetButton("Nitro (Mouse&KeyboardOnly)", true);
        Engine.Frames(30);
        Assert.True(bike.bNitroOn);
        Assert.InRange(player.myPlayerResourcesObj.GetCurrentNitro(), 24f, 26f);      // 30, less 10 a second
        Assert.True(Engine.ScreenList.Single(r => r.text == "NitroMeterFill").texCoords.width < 0.26f);

        Engine.SetButton("Nitro (Mouse&KeyboardOnly)", false);
        Engine.SetAxis("Gas (Mouse&KeyboardOnly)", 0f);
        Engine.SetAxis("HandBrake (Mouse&KeyboardOnly)", 1f);
        float speed = bike.GetForwardSpeed();
        Engine.Frames(20);
        Assert.InRange(bike.GetForwardSpeed(), 1f, speed - 5f);
        Assert.False(bike.bInReverseGear);
        Engine.Frames(100);
        Assert.True(bike.bInReverseGear);
        Assert.InRange(bike.GetForwardSpeed(), -10.05f, -5f);

        // the AI racers ride up the road too, none spun round
        Assert.All(Object.FindObjectsOfType<BikeScript>().Where(b => b != bike),
            b => Assert.InRange(Mathf.DeltaAngle(0f, b.transform.eulerAngles.y), -45f, 45f));
        Assert.DoesNotContain("[exception]", output);
    }

    [Fact]
    public void CameraPushedBackByNitroZoomedOutForABikerBesideOrbitedAndWarnedOfWhatIsBehindIt()
    {
        Play.Run(Play.LevelOne("300 end"));

        ActorReferencesScript player = Play.Player();
        Transform bike = player.myBikeScript.transform;
        float behind = CameraBehind(player);
        Assert.InRange(behind, 5f, 7f);

        Engine.SetButton("Nitro (Mouse&KeyboardOnly)", true);
        Engine.Frames(30);
        Assert.InRange(CameraBehind(player), behind + 4f, behind + 5.5f);
        Assert.Equal(player.myCameraNitroScript.NitroBlurMotionScale, player.myCameraNitroScript.myAmplifyMotionScript.MotionScale);
        Engine.SetButton("Nitro (Mouse&KeyboardOnly)", false);

        // a racer held still 4 m to our right: the camera zooms out about 3 m (his distance less 1)
        ActorReferencesScript racer = Play.Rider("Racer1");
        racer.rigidbody.isKinematic = true;
        racer.transform.position = bike.position + bike.right * 4f;
        Engine.Frames(60);
        Assert.InRange(CameraBehind(player), behind + 2f, behind + 3.5f);

        Engine.SetAxis("Camera Horizontal (Mouse&KeyboardOnly)", 1f);
        Engine.Frames(55);
        Assert.True(CameraYawFromBike(player) > 70f);
        Assert.DoesNotContain(Engine.ScreenList, r => r.text == "OncomingObstacleWarning");

        // something on the MeleeTarget layer in front of the bike, behind the camera turned right: warned on the left
        GameObject crate = new GameObject("Crate");
        crate.layer = ProjectSettings.MeleeTarget;
        crate.AddComponent<BoxCollider>();
        crate.transform.position = bike.position + bike.forward * 15f + Vector3.up;
        Engine.Frame();
        Assert.Equal(0.1f * Screen.width, Engine.ScreenList.Single(r => r.text == "OncomingObstacleWarning").rect.x);

        // the rear-view mirror (for the weapons that want it): its viewport at the top of ours, its picture mirrored
        player.myWeaponSelectionScript.ToggleWeaponRearViewMirror(true);
        Engine.Frame();
        Camera mirror = player.rearViewMirrorCamera.camera;
        Assert.True(mirror.gameObject.activeInHierarchy && mirror.enabled);
        Assert.Equal(new Rect(0.35f, 0.78f, 0.3f, 0.2f), mirror.rect);
        Assert.True(mirror.WorldToViewportPoint(bike.position - bike.forward * 10f + bike.right * 3f).x > 0.5f);
    }

    [Fact]
    public void PadDoubleTapTurnsNitroOnOnlyWhileThereIsNitroAndOnlyNitroDrivesPastTheTopSpeed()
    {
        Play.Run("5 pad 1 connect", "10 ngui PlayButton", "20 ngui OnePlayerButton", "171 key Return", "275 click 520 277", "280 click 676 590",
            "281 pad 1 triggers 0 1", "330 end");

        ActorReferencesScript player = Play.Player();
        BikeScript bike = player.myBikeScript;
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
        Assert.True(bike.colliderRL.motorTorque > 0f);
        player.myPlayerResourcesObj.SubtractFromNitro(-nitro);
        Engine.Frame();
        Assert.False(bike.bNitroOn);
        bike.rigidbody.velocity = bike.transform.forward * 65f;
        Engine.Frames(5);
        Assert.True(bike.colliderRL.motorTorque < 0f);

        DoubleTap();
        Assert.False(bike.bNitroOn);
    }

    // The right trigger let go, pressed, let go and pressed again within half a second (and held).
    static void DoubleTap()
    {
        foreach (float trigger in new float[] { 0f, 1f, 0f, 1f })
        {
            GamePad.HostSetTriggers(PlayerIndex.One, 0f, trigger);
            Engine.Frames(5);
        }
    }

    [Fact]
    public void KnockedOffTheRiderSlidesToAStopUnderTheCrashCameraThenRespawnsOnTheRoad()
    {
        Play.Run(Play.LevelOne("281 axis Gas (Mouse&KeyboardOnly) 1", "340 end"));

        ActorReferencesScript player = Play.Player();
        BikeScript bike = player.myBikeScript;
        Transform riderBody = Play.Body(player).transform;
        Transform pivot = player.myCameraPivot.transform;
        Vector3 fallAt = bike.transform.position;
        bike.StartCoroutine(bike.FallOffBikeFromBeatDown());
        Engine.Frames(60);
        Assert.True(bike.bKnockedOffBike && player.riderPrefab.GetComponent<RagDollControlScript>().GetIfRagDollActive());
        Assert.True((riderBody.position - fallAt).magnitude < 40f);
        Assert.True(Vector3.Distance(pivot.position, riderBody.position) < 1f);

        Engine.Frames(130);                         // 3 s after the fall
        Assert.False(bike.bKnockedOffBike);
        Assert.Same(player.MotorcyclePrefab.transform, player.riderPrefab.transform.parent);
        List<Vector3> markers = AIGameController.AIGameControllerScript.AIPathingRoadMarkers;
        Assert.True(markers.Min(m => Vector3.Distance(m, bike.transform.position)) < 1f);
        Assert.InRange(Mathf.DeltaAngle(0f, bike.transform.eulerAngles.y), -5f, 5f);
        Engine.Frames(30);                          // the camera has caught up with the bike
        Assert.InRange(CameraBehind(player), 4f, 16f);
        Assert.InRange(CameraYawFromBike(player), -5f, 5f);
    }

    [Fact]
    public void LookOutWarnsOnlyOfMeleeTargetsWhileTheCameraLooksAwayOnTheSideTheyAreOn()
    {
        Assert.True(LookOut(-90f, ProjectSettings.MeleeTarget).GetWarningSideOfScreen());      // camera turned left: on the right
        Assert.False(LookOut(90f, ProjectSettings.MeleeTarget).GetWarningSideOfScreen());      // turned right: on the left
        Assert.False(LookOut(60f, ProjectSettings.MeleeTarget).GetWarningStatus());
        Assert.False(LookOut(-90f, 0).GetWarningStatus());

        // the warning stays a second after the object has left the trigger
        LookOutTriggerScript lookOut = LookOut(90f, ProjectSettings.MeleeTarget);
        lookOut.gameObject.SendMessage("OnTriggerExit", Object.FindObjectOfType<BoxCollider>());
        Engine.Frames(50);
        Assert.True(lookOut.GetWarningStatus());
        Engine.Frames(20);
        Assert.False(lookOut.GetWarningStatus());
    }

    // A bike heading 350 degrees whose camera looks cameraYaw degrees away from it; an object on the layer enters the
    // bike's look-out trigger.
    static LookOutTriggerScript LookOut(float cameraYaw, int layer)
    {
        Game.Prepare();
        LookOutTriggerScript lookOut = new GameObject("LookOutTrigger").AddComponent<LookOutTriggerScript>();
        lookOut.PlayerBike = new GameObject("Bike").transform;
        lookOut.PlayerBike.rotation = Quaternion.Euler(0f, 350f, 0f);
        lookOut.PlayerCameraPivot = new GameObject("CameraPivot").transform;
        lookOut.PlayerCameraPivot.rotation = Quaternion.Euler(0f, 350f + cameraYaw, 0f);
        GameObject thing = new GameObject("Thing");
        thing.layer = layer;
        lookOut.gameObject.SendMessage("OnTriggerEnter", thing.AddComponent<BoxCollider>());
        return lookOut;
    }

    // Where the camera is when it renders (the scripts after the shake script on the camera get OnPreRender after it).
    class RenderedAt : MonoBehaviour
    {
        public List<Vector3> positions = new List<Vector3>();

        void OnPreRender()
        {
            positions.Add(transform.localPosition);
        }
    }

    [Fact]
    public void ShakeMovesTheCameraOnlyForItsRenderAlongTheGivenAxesEachShakeWeakerThenStops()
    {
        Game.Prepare();
        GameObject camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        CameraShakeScriptNoCoroutines shake = camera.AddComponent<CameraShakeScriptNoCoroutines>();
        RenderedAt rendered = camera.AddComponent<RenderedAt>();
        Vector3 place = new Vector3(1f, 2f, 3f);
        camera.transform.localPosition = place;
        Engine.Frame();

        shake.DoShakeSimple(5, Vector3.one, 0.5f, 67.3f, 0.4f);
        Engine.Frames(30);
        float[] offsets = rendered.positions.Select(p => (p - place).magnitude).ToArray();
        Assert.InRange(offsets.Max(), 0.4f, 0.5001f);
        Assert.True(offsets.Skip(System.Array.IndexOf(offsets, offsets.Max()) + 3).Max() < 0.35f);
        Assert.True(offsets.Last() < 1e-5f);
        Assert.True((camera.transform.localPosition - place).magnitude < 1e-5f);       // put back after the render

        rendered.positions.Clear();
        shake.DoShakeSimple(1, new Vector3(0f, 1f, 0f), 0.02f, 67.3f, 0.8f);       // a gunshot's kick: up or down only
        Engine.Frames(5);
        Assert.Contains(rendered.positions, p => Mathf.Abs(p.y - place.y) > 0.01f);
        Assert.All(rendered.positions, p => Assert.True(Mathf.Abs(p.x - place.x) + Mathf.Abs(p.z - place.z) < 1e-5f));
    }
}
