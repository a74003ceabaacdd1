using System.Linq;
using UnityEngine;
using Xunit;

public class AiTests
{
    const float Bend = 30f;                      // level 1's road (Road.Centre)
    const float RoadHalfWidth = Road.Width / 2f;

    // Level 1 for one player, play begun, the player riding up his lane.
    static ActorReferencesScript StartRiding()
    {
        // Full gas from frame 290, a 0.3 steer from 300 to 315, then straight; the run stops at
        // 320, so these tests begin about 23 frames into play.
        Play.Run(Play.LevelOne("290 axis Gas (Mouse&KeyboardOnly) 1", "300 axis Steer (Mouse&KeyboardOnly) 0.3",
            "315 axis Steer (Mouse&KeyboardOnly) 0", "320 end"));
        return SceneControllerScript.sceneControllerScript.playerActors[0];
    }

    static AIBikeController Racer(string name)
    {
        // First throws when no AI script's bike has this name.
        return AIGameController.AIGameControllerScript.AllAIScripts.First(a => a.bikeScript.name == name);
    }

    /// <summary>
    /// Also zeroes rotation and both velocities, so nothing from before the move carries over. The
    /// offset is added along world x.
    /// </summary>
    static void Place(ActorReferencesScript rider, float alongRoad, float rightOfCentre)
    {
        rider.transform.position = Road.Centre(alongRoad, Bend) + new Vector3(rightOfCentre, 0f, 0f);
        rider.transform.rotation = Quaternion.identity;
        rider.rigidbody.velocity = Vector3.zero;
        rider.rigidbody.angularVelocity = Vector3.zero;
    }

    static bool Swinging(AIBikeController ai)
    {
        return ai.CombatObject.GetComponent<MeleeCombatScript>().currentlyExecutingAMove;
    }

    // Level 1's race, the player riding: the AI racers ride their path (its nodes on the road) up the road without
    // leaving it, and one closes in beside the player and swings at him.
    [Fact]
    public void AiRidersRaceUpTheRoadAndOneClosesInBesideThePlayerAndSwings()
    {
        ActorReferencesScript player = StartRiding();
        // AllAIScripts also holds the players' own AI scripts, which are left out here.
        AIBikeController[] racers = AIGameController.AIGameControllerScript.AllAIScripts.Where(a => !a.isPlayer).ToArray();
        Assert.Equal(5, racers.Length);
        // All path nodes must be at height 1.35, to three decimals.
        Assert.All(AIGameController.AIGameControllerScript.AIPathingRoadMarkers, node => Assert.Equal(1.35f, node.y, 3));   // on the road
        // Kept so the end of the test can require each racer to be more than 5 nodes past where he
        // began.
        int[] startNodes = racers.Select(r => r.roadNodeInFrontOfBikeIndex).ToArray();

        AIBikeController attacker = null;
        // At most 360 frames (6 s at 60 fps). The loop stops on the first frame an AI swings at
        // the player.
        for (int frame = 0; frame < 360 && attacker == null; frame++)
        {
            Engine.Frame();
            // Checked every frame, so a single frame off the road fails the test.
            Assert.All(racers, r => Assert.True(r.distanceFromCenterOfRoad < RoadHalfWidth, r.bikeScript.name + " left the road"));
            attacker = racers.FirstOrDefault(r => Swinging(r) && r.targetOfMeleeCombat == player.transform);
        }

        Assert.NotNull(attacker);
        // The attacker in the player's own frame: x is to the side, z ahead or behind. He must be
        // 0.5 to 4.5 m to either side and within 6 m ahead or behind.
        Vector3 beside = player.transform.InverseTransformPoint(attacker.bikeScript.transform.position);
        Assert.InRange(Mathf.Abs(beside.x), 0.5f, 4.5f);
        Assert.InRange(beside.z, -6f, 6f);
        Assert.All(racers.Zip(startNodes), r => Assert.True(r.First.roadNodeInFrontOfBikeIndex > r.Second + 5, r.First.bikeScript.name + " stayed behind"));
    }

    // Rubber-banding: an AI with the player ahead of him gives more than full gas, with the player behind him less.
    [Fact]
    public void RubberBandingSpeedsAnAiUpBehindThePlayerAndSlowsHimAhead()
    {
        ActorReferencesScript player = StartRiding();
        AIBikeController racer = Racer("Racer5");
        racer.separateFromOtherAIs = false;
        // The player's gas is released, so he stays near where he is put and the 45 m lead or lag
        // holds for the 20 frames.
        Engine.SetAxis("Gas (Mouse&KeyboardOnly)", 0f);

        Place(player, racer.bikeScript.transform.position.z + 45f, 0f);
        Engine.Frames(20);
        // Above 1.5 is beyond full gas (1). With the player 45 m behind, the gas must drop below
        // 1.
        Assert.True(racer.inputController.gasPedal > 1.5f, "gas " + racer.inputController.gasPedal);

        Place(player, racer.bikeScript.transform.position.z - 45f, 0f);
        Engine.Frames(20);
        Assert.True(racer.inputController.gasPedal < 1f, "gas " + racer.inputController.gasPedal);
    }

    // An AI put beside the road finds on which side of the road's centre he is, and rides back onto the road.
    [Fact]
    public void AnAiOffTheRoadSteersBackOntoIt()
    {
        StartRiding();
        AIBikeController racer = Racer("Racer5");
        // 6 m past the road's right edge, at his current place along the road.
        Place(racer.bikeScript.GetComponent<ActorReferencesScript>(), racer.bikeScript.transform.position.z, RoadHalfWidth + 6f);
        Engine.Frames(20);
        Assert.True(racer.toRightOfRoad && racer.distanceFromCenterOfRoad > RoadHalfWidth, "fromCentre " + racer.distanceFromCenterOfRoad);

        // Another 260 frames (about 4.3 s) to get back inside the edge.
        Engine.Frames(260);
        Assert.True(racer.distanceFromCenterOfRoad < RoadHalfWidth, "fromCentre " + racer.distanceFromCenterOfRoad);
    }

    // A car standing in an AI's way, seen down the road in time at his speed: he rides round it without slowing (far
    // ahead of the player, the rubber band eases him from 48 m/s toward 39).
    [Fact]
    public void AnAiRidesRoundACarInHisWay()
    {
        StartRiding();
        AIBikeController racer = Racer("Racer5");
        Transform bike = racer.bikeScript.transform;
        Car car = Object.FindObjectOfType<Car>();
        // The car is 60 m ahead on the bike's heading, facing the same way and standing still.
        car.transform.position = bike.position + bike.forward * 60f;
        car.transform.rotation = bike.rotation;
        car.rigidbody.velocity = Vector3.zero;

        float slowest = racer.bikeScript.GetForwardSpeed();
        for (int frame = 0; frame < 110; frame++)
        {
            Engine.Frame();
            slowest = Mathf.Min(slowest, racer.bikeScript.GetForwardSpeed());
        }
        Assert.True(bike.position.z > car.transform.position.z + 10f, "stuck at " + bike.position.z);
        // 38 leaves 1 m/s below the 39 the rubber band eases him toward.
        Assert.True(slowest > 38f, "slowed to " + slowest);
    }

    // An AI who has made the player his magnet target lets him go once the player is over 70 m away, so that the AI the
    // player then rides up behind can close in on him in turn.
    [Fact]
    public void AMagnetTargetFarAwayIsLetGoAndAnotherAiClosesInOnThePlayer()
    {
        ActorReferencesScript player = StartRiding();
        AIBikeController first = Racer("Racer1"), next = Racer("Racer5");
        Assert.Equal(player.transform, first.targetTransformWeAreMagneting);

        // Racer1 ends up 110 m behind Racer5 and the player 10 m behind him, so Racer1 is 100 m
        // from the player (over 70). The run then goes on for 60 frames.
        Place(first.bikeScript.GetComponent<ActorReferencesScript>(), next.bikeScript.transform.position.z - 110f, -4f);
        Place(player, next.bikeScript.transform.position.z - 10f, 0f);
        Engine.Frames(60);
        Assert.Null(first.targetTransformWeAreMagneting);
        Assert.Equal(player.transform, next.targetTransformWeAreMagneting);
    }

    // An AI beyond the road's drivable middle, the player further out beside him: he does not go for him there.
    [Fact]
    public void AnAiBeyondTheDrivableRoadDoesNotStrafeOutAtThePlayerBeyondHim()
    {
        ActorReferencesScript player = StartRiding();
        AIBikeController racer = Racer("Racer1");
        Engine.SetAxis("Gas (Mouse&KeyboardOnly)", 0f);
        // Both are put back every frame for 30 frames, so neither drifts. The racer is 8 m right
        // of centre and the player 14 m, 6 m further out.
        for (int frame = 0; frame < 30; frame++)
        {
            Place(player, 600f, 14f);
            Place(racer.bikeScript.GetComponent<ActorReferencesScript>(), 600f, 8f);
            Engine.Frame();
        }
        Assert.True(racer.toRightOfRoad && racer.distanceFromCenterOfRoad > racer.maxDriveableRoadRadius, "fromCentre " + racer.distanceFromCenterOfRoad);
        Assert.False(racer.isInMeleeCombat, racer.currentSteeringAlgorithm);
    }

    // An AI in melee 3 m from the player, sliding sideways at 6 m/s: his sideways speed is held to 2.5 m/s there.
    [Fact]
    public void AnAiInMeleeSlidingSidewaysNearThePlayerIsSlowedTo2Point5()
    {
        ActorReferencesScript player = StartRiding();
        AIBikeController racer = Racer("Racer1");
        ActorReferencesScript racerActor = racer.bikeScript.GetComponent<ActorReferencesScript>();
        Engine.SetAxis("Gas (Mouse&KeyboardOnly)", 0f);
        // The player is 4 m left of centre and the racer 1 m left, 3 m apart, both held for 30
        // frames.
        for (int frame = 0; frame < 30; frame++)
        {
            Place(player, 600f, -4f);
            Place(racerActor, 600f, -1f);
            Engine.Frame();
        }
        Assert.True(racer.isInMeleeCombat, racer.currentSteeringAlgorithm);
        // 6 m/s to the left, toward the player. One frame later his x speed must be between -3 and
        // 0.
        racerActor.rigidbody.velocity = new Vector3(-6f, 0f, 0f);
        Engine.Frame();
        Assert.InRange(racerActor.rigidbody.velocity.x, -3f, 0f);
    }

    // Held beside the player, an attacking AI swings at him when he rides for another team, never when he is a team mate.
    [Fact]
    public void AnAiSwingsAtARiderOfAnotherTeamBesideHimButNotAtATeamMate()
    {
        ActorReferencesScript player = StartRiding();
        AIBikeController racer = Racer("Racer1");
        Engine.SetAxis("Gas (Mouse&KeyboardOnly)", 0f);

        // The second half needs Racer1's team to be other than 0.
        player.AIBikeControllerScript.AITeam = racer.AITeam;
        Assert.False(SwingsBeside(player, racer, 150));
        player.AIBikeControllerScript.AITeam = 0;
        Assert.True(SwingsBeside(player, racer, 150));
    }

    /// <summary>
    /// The racer is first sent 300 m ahead for a frame, so each call starts with him away from the
    /// player. Then both are held 2 m apart, and the helper returns on the first frame he swings.
    /// </summary>
    static bool SwingsBeside(ActorReferencesScript player, AIBikeController racer, int frames)
    {
        ActorReferencesScript racerActor = racer.bikeScript.GetComponent<ActorReferencesScript>();
        Place(racerActor, 900f, 0f);
        Engine.Frame();
        for (int frame = 0; frame < frames; frame++)
        {
            Place(player, 600f, -4f);
            Place(racerActor, 600f, -2f);
            Engine.Frame();
            if (Swinging(racer)) return true;
        }
        return false;
    }
}
