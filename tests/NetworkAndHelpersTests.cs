// Issue 10: the uLink network prototype in the level, the streaming test scene, and the scene helpers placed in the
// example's scenes (the streamed level's ObjectActivator, the explosions' fading flash).
using System.Linq;
using UnityEngine;
using Xunit;

public class NetworkAndHelpersTests
{
    /// <summary>
    /// The main menu's two buttons, pressed at frames 10 and 20 to start one player.
    /// </summary>
    const string Menu1 = "10 ngui PlayButton", Menu2 = "20 ngui OnePlayerButton";

    [Fact]
    public void ConnectingClientsGetPadsAtTheNextSpawnPointsAndThePadsButtonSendsAnRpc()
    {
        Play.Run(Menu1, Menu2, "200 connect", "201 connect", "202 click 70 25", "203 end");

        GameObject[] points = SceneControllerScript.sceneControllerScript.bikeOnlineSpawnPoints;
        InputSender[] pads = Object.FindObjectsOfType<InputSender>();
        // Pads are placed at the spawn points in the order their clients connected.
        Assert.Equal(new[] { points[0].transform.position, points[1].transform.position }, pads.Select(p => p.transform.position));
        uLink.NetworkView.RpcCall call = Assert.Single(pads[0].networkView.rpcCalls);
        Assert.Equal("AddForceX", call.name);
        Assert.Equal(new object[] { 500 }, call.args);
        // Emulation is set only for an online level, so bandwidth stays 0.
        Assert.Equal(0f, uLink.Network.emulation.maxBandwidth);   // the level's online flag is off
    }

    [Fact]
    public void TheSecondOfThreeClientsDisconnectsHisPadGoesTheOthersStayAndTheServerCountsOneLess()
    {
        // then a disconnect of a client who never connected, and of the one who already left: no one else is counted off
        Play.Run(Menu1, Menu2, "200 connect", "201 connect", "202 connect", "203 disconnect 2", "204 disconnect 9", "205 disconnect 2", "206 connect", "207 end");

        Vector3[] points = SceneControllerScript.sceneControllerScript.bikeOnlineSpawnPoints.Select(g => g.transform.position).ToArray();
        // Client 2's pad is gone. The later connect, with two clients counted, takes point 2
        // again, where client 3's pad already stands.
        Assert.Equal(new[] { points[0], points[2], points[2] }, Object.FindObjectsOfType<InputSender>().Select(p => p.transform.position));
    }

    [Fact]
    public void ALevelWhoseSceneControllerIsOnlineSetsTheNetworkEmulation()
    {
        Play.Run("0 set SceneControllerScript.isOnlineGame true", Menu1, Menu2, "170 end");   // ticked in the inspector

        uLink.NetworkEmulation e = uLink.Network.emulation;
        // Bandwidth, loss chance, duplicate chance, minimum latency, maximum latency.
        Assert.Equal(new[] { 56f, 0.01f, 0.01f, 0.2f, 0.4f }, new[] { e.maxBandwidth, e.chanceOfLoss, e.chanceOfDuplicates, e.minLatency, e.maxLatency });
    }

    // The helpers where level 1 uses them: the road's path markers go at start (the AI has read them), the trigger
    // zones' marker meshes hide, the AI state text (the scene controller's debug box ticked) turns to where player 1's
    // camera is mounted, and the Edy's coupe is made from its prefab where its spawn object stands.
    [Fact]
    public void TheLevelsHelpersTakeTheMarkersHideTheZonesTurnTheAiTextAndMakeTheCoupe()
    {
        Play.Run("0 set SceneControllerScript.showAIStatesDEBUG true", Menu1, Menu2, "200 end");

        Assert.Equal(0, GameObject.Find("Markers").transform.childCount);
        // The AI keeps every marker, in order, after the objects themselves are gone.
        Assert.Equal(Road.MarkerCount, AIGameController.AIGameControllerScript.orderedMarkerArray.Length);
        Assert.False(GameObject.Find("FinishLine").renderer.enabled);
        Vector3 camera = Play.Player().cameraLocation.position;   // where his camera is mounted
        LookAtCamera[] texts = Object.FindObjectsOfType<LookAtCamera>();
        Assert.NotEmpty(texts);
        // Each text faces the camera's mount within 1 degree.
        Assert.All(texts, t => Assert.InRange(Vector3.Angle(t.transform.forward, camera - t.transform.position), 0f, 1f));
        Transform coupe = Object.FindObjectOfType<EdysVehicleAIControlScript>().transform, spawn = GameObject.Find("EdysCoupeSpawn").transform;
        Assert.True(Vector3.Distance(coupe.position, spawn.position) < 2f && Vector3.Angle(coupe.forward, spawn.forward) < 1f);
    }

    [Fact]
    public void LStreamsTheLevelIn5SecondsLaterAndItsActivatorSwitchesItsPartsOn2SecondsApart()
    {
        // L at frame 10. Nothing is streamed in by 309, the scenery is in by 310, Building1 turns
        // on at 431 and Building2 at 551. Building3 is still off when the run ends.
        string output = Play.Run("0 load StreamTest", "10 key L", "309 print object StreamedScenery", "310 print object StreamedScenery",
            "430 print object StreamedScenery", "431 print object StreamedScenery", "551 print object StreamedScenery", "552 end");

        Assert.Equal(new[]
        {
            "none",
            "StreamedScenery on: Building1 off Building2 off Building3 off",
            "StreamedScenery on: Building1 off Building2 off Building3 off",
            "StreamedScenery on: Building1 on Building2 off Building3 off",
            "StreamedScenery on: Building1 on Building2 on Building3 off",
        }, output.Split('\n').Where(l => l.StartsWith("[print]")).Select(l => l.Substring(l.IndexOf(" = ") + 3).TrimEnd()));
        Assert.Equal("StreamTest", Application.loadedLevelName);   // added to the scene, not loaded instead of it
    }

    // Level 4's pipe bomb: the explosion's flash light fades to 0 and stays there, its lens flare fades out too.
    [Fact]
    public void AnExplosionsLightAndLensFlareFadeOut()
    {
        // Three H presses raise level 1 to 4 and X loads it. Return dismisses its prompt, and the
        // attack at 200 sets off the pipe bomb.
        Play.Run(Menu1, Menu2, "171 key Return", "180 key H", "182 key H", "184 key H", "186 key X", "187 key Return", "200 button Attack Right (Mouse&KeyboardOnly)", "460 end");

        LightFadeScript flash = Assert.Single(Object.FindObjectsOfType<LightFadeScript>());
        Assert.Equal("Pipe Bomb Explosion(Clone)", flash.transform.root.name);
        // Checked 260 frames after the attack, long after the fade, to show it stays at 0.
        Assert.Equal(0f, flash.light.intensity);
        Assert.True(flash.GetComponent<LensFlare>().brightness <= 0f);
    }
}
