using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
    static RROverseerScript Overseer { get { return RROverseerScript.rrOverseerScript; } }
    /// <summary>
    /// Fails the test unless the overseer's current mission is a T, and returns it as a T.
    /// </summary>
    static T Mission<T>() where T : MissionScript { return Assert.IsType<T>(Overseer.currentMissionPlaying); }

    // A rider's bike put in a trigger zone (a finish line, an escape zone): the zone's trigger reports it.
    static void RideInto(ActorReferencesScript rider, Component zone)
    {
        // The bike is put 2 units below the zone's own position, then given two frames for the
        // zone's trigger to report it.
        rider.transform.position = zone.transform.position - new Vector3(0f, 2f, 0f);
        Engine.Frames(2);
    }

    static void Kill(ActorReferencesScript target)
    {
        // The 100 damage comes from the player's object, so the kill is his.
        target.HealthTrackerPrefab.DamageDealtAttempt(100f, Play.Player().gameObject, target.collider);
    }

    /// <summary>
    /// Matches the whole text of anything drawn this frame, not part of it.
    /// </summary>
    static bool Shows(string text) { return Engine.ScreenList.Any(r => r.text == text); }

    [Fact]
    public void RaceWinnerGetsMoneyHisPlaceAndLevelTwoLoadsSixSecondsLater()
    {
        Play.StartLevel(1);
        RaceMissionScript race = Mission<RaceMissionScript>();
        Assert.Equal(6, race.ActorsInTheRace.Count);

        RideInto(Play.Player(), race.raceFinishLineZone);
        // Backing out 20 units and riding in again leaves the money at 400, so the finish is not
        // paid twice.
        Play.Player().transform.position -= new Vector3(0f, 0f, 20f);
        Engine.Frames(2);
        RideInto(Play.Player(), race.raceFinishLineZone);   // the line reports a racer once

        Assert.Equal(400, Play.Player().myPlayerResourcesObj.currentMoney);
        Assert.True(Shows("你排名于1st") && Shows("恭喜！你可以前往下一关卡！"));
        Assert.Equal(2, Overseer.alphaBuildLevel);
        Assert.Equal(0, Overseer.activePlayers);
        Engine.SetButton("Attack Right (Mouse&KeyboardOnly)", true);     // his input is off once he has finished
        Engine.Frame();
        Engine.SetButton("Attack Right (Mouse&KeyboardOnly)", false);
        Engine.Frames(3);
        Assert.False(Play.Player().myCombatObject.GetComponent<MeleeCombatScript>().currentlyExecutingAMove);
        // That makes 350 frames after the finish with the race's scene still loaded; 15 frames
        // later level 2's scene is loaded.
        Engine.Frames(346);
        Assert.Equal("Alpha-dressRehersal", Application.loadedLevelName);
        Engine.Frames(15);
        Assert.Equal("WinterLevelTesting_02", Application.loadedLevelName);
        Assert.IsType<RaceMissionScript>(Overseer.currentMissionPlaying);
    }

    // The scene controller orders the racers by their place on the road (every 5 frames); the HUD shows the player's
    // place, the last place's image too.
    [Fact]
    public void PlaceImageShowsEveryPlaceUpToTheLast()
    {
        // Gas is held from frame 200 to frame 495.
        Play.StartLevel(1, "200 axis Gas (Mouse&KeyboardOnly) 1", "495 axis Gas (Mouse&KeyboardOnly) 0");
        RaceMissionScript race = Mission<RaceMissionScript>();
        AIBikeController player = Play.Player().myAIbikeControlScript;
        AIBikeController[] byPlace = race.ActorsInTheRace.OrderBy(a => a.currentRacePosition).ToArray();
        // Places are 1 to 6 with no gaps or ties, and each racer is on the same road node as the
        // one behind him or further on.
        Assert.Equal(Enumerable.Range(1, 6), byPlace.Select(a => a.currentRacePosition));
        Assert.True(byPlace.Zip(byPlace.Skip(1), (a, b) => a.roadNodeBehindBikeIndex >= b.roadNodeBehindBikeIndex).All(x => x));
        Engine.Frame();
        Assert.True(Shows("RacePosition" + player.currentRacePosition));

        // Locked so the scene controller's reordering every 5 frames cannot overwrite the place
        // set next.
        player.lockRacerPosition = true;
        // The place equals the number of place images, so the last one is shown: "RacePosition9".
        player.currentRacePosition = race.racePositionTextures.Length;
        Engine.Frame();
        Assert.True(Shows("RacePosition9"));
    }

    // Finishing 2nd still advances the level; 3rd does not: the same level loads again.
    [Fact]
    public void SecondPlaceAdvancesThirdPlaceReplaysTheLevel()
    {
        Play.StartLevel(1);
        RaceMissionScript race = Mission<RaceMissionScript>();
        RideInto(Play.Rider("Racer1"), race.raceFinishLineZone);
        RideInto(Play.Player(), race.raceFinishLineZone);
        Assert.True(Shows("你排名于2nd") && Shows("恭喜！你赢得第二！\r\n可以前往下一关卡。"));
        Assert.Equal(2, Overseer.alphaBuildLevel);

        Play.StartLevel(1);
        race = Mission<RaceMissionScript>();
        RideInto(Play.Rider("Racer1"), race.raceFinishLineZone);
        RideInto(Play.Rider("Racer2"), race.raceFinishLineZone);
        RideInto(Play.Player(), race.raceFinishLineZone);
        Assert.True(Shows("你排名于3rd") && Shows("哇哦，连第二都没排上。\r\n下次加油，不要输得这么惨。"));
        // Third place is paid the same 400 as first.
        Assert.Equal(400, Play.Player().myPlayerResourcesObj.currentMoney);
        Assert.Equal(1, Overseer.alphaBuildLevel);
        MissionScript replaced = race;
        // The same 365 frames a win waits before its next level loads.
        Engine.Frames(365);
        Assert.Equal("Alpha-dressRehersal", Application.loadedLevelName);
        // Unity's == reports a destroyed object as null: the reload destroyed the old mission, and
        // a new race took its place.
        Assert.True(replaced == null);
        Assert.IsType<RaceMissionScript>(Overseer.currentMissionPlaying);
    }

    // Level 3: kill two of the three targets before they reach the escape zone.
    [Fact]
    public void KillingTheRequiredTargetsWinsAndTheNextLevelLoads()
    {
        Play.StartLevel(3);
        KillSpecificEnemiesBeforeEscapeZoneMission mission = Mission<KillSpecificEnemiesBeforeEscapeZoneMission>();
        Engine.Frame();
        // The kills still needed: two of the three targets.
        Assert.True(Shows("Number2"));

        Kill(Play.Rider("Target1"));
        Engine.Frames(50);
        Assert.True(Shows("Number1"));
        Kill(Play.Rider("Target3"));
        Engine.Frames(50);
        // The count reaches 0 at once, but the win message waits; it shows within the next 120
        // frames.
        Assert.True(Shows("Number0") && !Shows("任务完成！"));
        Engine.Frames(120);
        Assert.True(Shows("任务完成！"));
        Assert.Equal(4, Overseer.alphaBuildLevel);
        Engine.Frames(360);
        Assert.Equal("WinterLevelTesting_02", Application.loadedLevelName);
    }

    // A target at the escape zone escapes (he is taken off the road); with 3 targets and 2 kills needed, the second escape
    // fails the mission.
    [Fact]
    public void TheSecondTargetToEscapeFailsTheMission()
    {
        Play.StartLevel(3);
        KillSpecificEnemiesBeforeEscapeZoneMission mission = Mission<KillSpecificEnemiesBeforeEscapeZoneMission>();
        ActorReferencesScript target1 = Play.Rider("Target1");

        // The player in the zone is not counted as an escape, or Target1's escape would already be
        // the second.
        RideInto(Play.Player(), mission.enemyEscapeZone);
        RideInto(target1, mission.enemyEscapeZone);
        Assert.True(target1 == null);
        Assert.False(Shows("他们逃跑了。任务失败！"));

        RideInto(Play.Rider("Target2"), mission.enemyEscapeZone);
        Assert.True(Shows("他们逃跑了。任务失败！"));
        // A failed mission keeps the level where it is.
        Assert.Equal(3, Overseer.alphaBuildLevel);
    }

    // Level 6: kill the three targets while the clock runs; when it runs out first, the mission fails.
    [Fact]
    public void KillBeforeTheClockWinsOrFailsWhenItRunsOut()
    {
        Play.StartLevel(6);
        KillSpecificEnemiesBeforeTimeMission mission = Mission<KillSpecificEnemiesBeforeTimeMission>();
        Engine.Frames(30);
        // The clock counts down and is parsed as the invariant culture writes it; 30 frames in, it
        // is below 90.
        Assert.True(Shows(mission.timeClockGUIString.text) && float.Parse(mission.timeClockGUIString.text, System.Globalization.CultureInfo.InvariantCulture) < 90f);
        foreach (string target in new[] { "Target1", "Target2", "Target3" }) Kill(Play.Rider(target));
        Engine.Frames(170);
        Assert.True(Shows("任务完成！"));
        Assert.Equal(7, Overseer.alphaBuildLevel);

        // Frame 0 sets the field before the level's scene starts, so 30 frames are enough for the
        // clock to run out.
        Play.StartLevel(6, "0 set KillSpecificEnemiesBeforeTimeMission.MissionDuration 0.3");   // in the inspector
        Engine.Frames(30);
        Assert.True(Shows("0.0") && Shows("时间到了。任务失败！"));
        Assert.Equal(6, Overseer.alphaBuildLevel);
    }

    // Level 7: the car storm. The overseer's setup for it: the pipe, 40 HP, very hard AI, crazy traffic with car rain;
    // the spawner hides the ambush's riders until it is told to show them; reaching the escape zone wins.
    [Fact]
    public void SurvivorReachingTheEscapeZoneWinsLevelSeven()
    {
        Play.StartLevel(7);
        SurvivalMissionScript mission = Mission<SurvivalMissionScript>();
        Engine.Frames(2);
        Assert.Equal(40f, Play.Player().HealthTrackerPrefab.GetCurrentHP());
        Assert.Equal("Pipe", Play.Player().myWeaponSelectionScript.GetCurrentSelectedWeapon().weaponName);
        Assert.Equal(AIBikeController.AIDifficulty.VeryHard, AIGameController.AIGameControllerScript.bikeDifficulty);
        Assert.Equal(TrafficControllerScript2.TrafficDirection.CrazyMode, TrafficControllerScript2.trafficControllerScript2.trafficDirection);
        Assert.Equal("难度：极难\n\r交通流量：下雨\n\r交通密度：最大", GUIScript.guiScript.difficultyString.text);

        // A chaser reaching the escape zone does not win for the player.
        RideInto(Play.Rider("Chaser1"), mission.playerEscapeZone);
        Assert.False(Shows("你活下来了！"));
        RideInto(Play.Player(), mission.playerEscapeZone);
        Assert.True(Shows("你活下来了！"));
        Assert.Equal(8, Overseer.alphaBuildLevel);
    }

    // The spawner hides the ambush's riders after the start; an AI rider entering its box leaves them hidden, the
    // player's bike brings them back, riding.
    [Fact]
    public void SpawnerHidesItsRidersAndThePlayerNotAnAiRidingIntoItsBoxShowsThemAgain()
    {
        Play.StartLevel(7);
        SpawnerScript spawner = Object.FindObjectOfType<SpawnerScript>();
        Assert.Equal(new[] { "Ambusher1", "Ambusher2" }, spawner.objectsToSpawn.Select(o => o.name));
        Assert.All(spawner.objectsToSpawn, o => Assert.False(o.activeSelf));

        RideInto(Play.Rider("Chaser1"), spawner);
        Assert.All(spawner.objectsToSpawn, o => Assert.False(o.activeSelf));
        RideInto(Play.Player(), spawner);
        Engine.Frames(60);
        // Shown again and already riding faster than 1 unit per second after 60 frames.
        Assert.All(spawner.objectsToSpawn, o => Assert.True(o.activeSelf && o.GetComponent<ActorReferencesScript>().myBikeScript.GetForwardSpeed() > 1f));
    }

    // Level 8's time trial: the finish zone reached in time wins, and the level after 8 is 1; when the clock runs out
    // first, the mission fails and level 8 plays again.
    [Fact]
    public void TimeTrialWonAtTheFinishZoneOrLostWhenTheClockRunsOut()
    {
        Play.StartLevel(8);
        TimeTrialMissionScript mission = Mission<TimeTrialMissionScript>();
        FinishZoneScript finish = Object.FindObjectOfType<FinishZoneScript>();
        Engine.Frames(30);
        Assert.True(Shows(mission.timeClockGUIString.text) && float.Parse(mission.timeClockGUIString.text, System.Globalization.CultureInfo.InvariantCulture) < 75f);
        RideInto(Play.Player(), finish);
        Assert.True(Shows("你及时赶到了！"));
        // Level 8 is the last: a win there wraps to level 1.
        Assert.Equal(1, Overseer.alphaBuildLevel);
        Engine.Frames(365);
        Assert.Equal("Alpha-dressRehersal", Application.loadedLevelName);

        Play.StartLevel(8, "0 set TimeTrialMissionScript.MissionDuration 0.2");   // in the inspector
        Engine.Frames(20);
        Assert.True(Shows("0.0") && Shows("时间到了。任务失败！"));
        // Once the clock has run out, reaching the finish does not win.
        RideInto(Play.Player(), Object.FindObjectOfType<FinishZoneScript>());
        Assert.False(Shows("你及时赶到了！"));
        Assert.Equal(8, Overseer.alphaBuildLevel);
    }
}
