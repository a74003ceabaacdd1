/*
 * Each test drives the game through a timed script passed to Play.Run, in which each step reads as
 * a frame number and then a command, and afterwards checks the state the run left behind. The
 * checks cover the loaded level, the mission picked, the players' cameras and viewports, the level
 * counter that H and X move, and how a rider is assembled from his model and the template.
 * OnePlayerToLevel is the shared opening from the main menu into the one-player game, and Then
 * appends a test's own steps to it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelStartTests
{
    // From the menu into level 1: the load is at about frame 170; on the first run the control selection opens by
    // itself 1.5 s later (paused), and its start button begins play.
    static readonly string[] OnePlayerToLevel = { "10 ngui PlayButton", "20 ngui OnePlayerButton" };

    /// <summary>
    /// Concat plus ToArray builds a new array, so the shared OnePlayerToLevel is never changed and
    /// every test can start from it.
    /// </summary>
    static string[] Then(string[] start, params string[] more)
    {
        return start.Concat(more).ToArray();
    }

    [Fact]
    public void OnePlayerStartsLevelOnesRaceWithHisRidersCameraAndHud()
    {
        // The click at frame 280 comes after the control selection has opened, about 1.5 s after
        // the load near frame 170, and it starts play before the run ends at 330.
        string output = Play.Run(Then(OnePlayerToLevel, "280 click 676 590", "330 end"));

        SceneControllerScript scene = SceneControllerScript.sceneControllerScript;
        RROverseerScript overseer = Object.FindObjectOfType<RROverseerScript>();
        Assert.Equal("Alpha-dressRehersal", Application.loadedLevelName);
        // The scene's first mission is the one played, and every other mission object is left
        // inactive.
        Assert.Same(scene.AllMissionsInScene[0], overseer.currentMissionPlaying);
        Assert.IsType<RaceMissionScript>(overseer.currentMissionPlaying);
        Assert.All(scene.AllMissionsInScene.Skip(1), m => Assert.False(m.gameObject.activeSelf));

        // Assert.Single fails unless there is exactly one player actor, and it returns that actor.
        ActorReferencesScript player = Assert.Single(scene.playerActors);
        // One player gets the whole viewport, while two players get the halves checked in the
        // split-screen test.
        Assert.Equal(new Rect(0f, 0f, 1f, 1f), player.myCamera.rect);
        Assert.True(player.myCamera.enabled);
        // Five actors are driven by the AI input device, which is the same count of racers as the
        // AI tests expect.
        Assert.Equal(5, Object.FindObjectsOfType<ActorReferencesScript>().Count(a => a.myInputManager.inputDevice == InputManagerScript.EnumInputDevice.AI));
        Assert.All(Object.FindObjectsOfType<ActorReferencesScript>(), a => Assert.Same(a.MotorcyclePrefab.transform, a.riderPrefab.transform.parent));

        Assert.True(scene.isGameFinishedLoading && scene.playHasStarted && !scene.isGamePaused);
        // An alpha of 0 means the camera fade has fully cleared once play has begun.
        Assert.Equal(0f, CameraFade.HostCurrentColor.a);
        Assert.Contains(Engine.ScreenList, r => r.text == "HealthMeterFill");
        Assert.DoesNotContain("[exception]", output);
    }

    // The main menu loaded again, no scene controller in it: the overseer reports that and sets up no mission.
    [Fact]
    public void ASceneWithoutASceneControllerIsReportedNotSetUp()
    {
        string output = Play.Run("30 load Demo1_Down", "31 end");

        // The overseer's log text is matched exactly, so any change to that message breaks this
        // test.
        Assert.Contains("目前场景中未找到场景控制器对象！！！！", output);
        Assert.DoesNotContain("[exception]", output);
    }

    [Fact]
    public void TwoPlayersSplitTheScreenTopAndBottom()
    {
        Play.Run("10 ngui PlayButton", "20 ngui TwoPlayerButton", "200 end");

        ActorReferencesScript[] players = SceneControllerScript.sceneControllerScript.GetPlayerActorsListArray();
        Assert.Equal(2, players.Length);
        // Viewport rects start at the bottom left, so y 0.5 gives player one the top half and y 0
        // gives player two the bottom half.
        Assert.Equal(new Rect(0f, 0.5f, 1f, 0.5f), players[0].myCamera.rect);
        Assert.Equal(new Rect(0f, 0f, 1f, 0.5f), players[1].myCamera.rect);
        Assert.True(players[0].myCamera.enabled && players[1].myCamera.enabled);
    }

    [Fact]
    public void HAdvancesTheLevelWhichXThenLoadsAndEightGoesBackToOne()
    {
        // H at 200 takes the level from 1 to 2, and the six presses from 220 to 230 take it to 8.
        // The press at 232 wraps it back to 1.
        string output = Play.Run(Then(OnePlayerToLevel, "200 key H", "201 print mission", "202 key X", "210 print level",
            "220 key H", "222 key H", "224 key H", "226 key H", "228 key H", "230 key H", "231 print mission", "232 key H", "233 end"));

        Assert.Contains("[print] mission = alphaBuildLevel 2,", output);
        Assert.Contains("[print] level = WinterLevelTesting_02 (2)", output);
        Assert.Contains("[print] mission = alphaBuildLevel 8,", output);
        RROverseerScript overseer = Object.FindObjectOfType<RROverseerScript>();
        Assert.Equal(1, overseer.alphaBuildLevel);

        // Calling beatTheLevel directly shows the same wrap, so 8 becomes 1 and then 1 becomes 2.
        overseer.alphaBuildLevel = 8;
        overseer.beatTheLevel();
        Assert.Equal(1, overseer.alphaBuildLevel);
        overseer.beatTheLevel();
        Assert.Equal(2, overseer.alphaBuildLevel);
    }

    [Fact]
    public void TheRiderIsMadeFromHisModelWithTheTemplatesPartsAndHisBikeIsHisOwn()
    {
        Play.Run(Then(OnePlayerToLevel, "200 end"));

        ActorReferencesScript player = SceneControllerScript.sceneControllerScript.playerActors[0];
        GameObject rider = player.riderPrefab;
        RiderAttributesScript attributes = rider.GetComponent<RiderAttributesScript>();
        Assert.Equal("Biker_Hero(Clone)", rider.name);
        // No template clone is left in the scene once the rider has been made from it.
        Assert.Null(GameObject.Find("RiderTemplate(Clone)"));
        Assert.True(attributes.HelmetAttach.IsChildOf(rider.transform) && attributes.mainBodyCollider.transform.IsChildOf(rider.transform));
        Assert.Same(rider.GetComponent<Animator>(), rider.GetComponent<PlayerRiderAnimScript>().myAnimator);
        // Every joint and ragdoll body must lie under the rider himself, not under the template
        // that built him.
        Assert.All(rider.GetComponentsInChildren<CharacterJoint>(), j => Assert.True(j.connectedBody.transform.IsChildOf(rider.transform)));
        Assert.All(rider.GetComponent<RagDollControlScript>().ragDollRigidbodies, b => Assert.True(b.isKinematic && b.transform.IsChildOf(rider.transform)));
        Assert.Same(player.helmetPrefab.transform.parent, attributes.HelmetAttach);

        Collider bike = player.collider;
        // The bike's collider is counted among the combat object's own colliders.
        Assert.Contains(bike, player.myCombatObject.GetComponent<DontHurtYourselfScript>().selfColliders);
        Assert.NotNull(bike.GetComponent<TAGBike>());
        Assert.Same(player.gameObject, bike.GetComponent<GameObjectReferenceScript>().myObject);
    }

    // A rider template whose array's first slot is left empty in the inspector still makes the rider, its other slots his own.
    [Fact]
    public void ATemplateArrayWithItsFirstSlotEmptyIsMadeTheNewRidersToo()
    {
        Play.Run("1 end");
        ActorPrefabs p = null;
        Engine.Build(() => p = ActorPrefabs.Build("DustStorm"));
        GameObject maker = Object.Instantiate(p.riderTemplate) as GameObject;
        // The first ragdoll slot is emptied as an empty inspector slot would be, so the assertion
        // below checks only the slots after it.
        maker.GetComponent<RagDollControlScript>().ragDollRigidbodies[0] = null;

        GameObject rider = maker.GetComponent<RiderMakerScript>().MakeNewRider(p.playerRiderModel);
        Assert.All(rider.GetComponent<RagDollControlScript>().ragDollRigidbodies.Skip(1), b => Assert.True(b.transform.IsChildOf(rider.transform)));
    }
}
