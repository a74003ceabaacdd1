using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Traffic and breakable cars: the traffic manager's pool of 9 cars (example/TrafficCars.cs), its lanes 3 m and 9 m right
// of the road's centre (left lanes mirrored), and the level's settings from the overseer. Play begins at about frame 297;
// the manager's first cars come about 3.5 s later (its lane picks follow the stand-in's seeded Random).
public class TrafficTests
{
    static TrafficControllerScript2 Traffic { get { return TrafficControllerScript2.trafficControllerScript2; } }

    static List<UnityCarAIControlScript> Cars()
    {
        // The list also holds the pool's cars parked below the ground, so all 9 come back.
        return Traffic.listOfAllActiveVehicles.Select(v => v.GetComponent<Car>().carAIScript).ToList();
    }

    static HealthScriptCarPart Panel(UnityCarAIControlScript car, string name)
    {
        // Panels are found by their parent's name. First throws if the car has none.
        return car.GetComponentsInChildren<HealthScriptCarPart>().First(p => p.transform.parent.name == name);
    }

    // How far right (negative: left) of the road's centre line, at the road node, a point is.
    static float RightOfCentre(Vector3 p, int node)
    {
        List<Vector3> path = AIGameController.AIGameControllerScript.AIPathingRoadMarkers;
        // node + 1 must exist, so the last marker cannot be used as the node.
        Vector3 along = path[node + 1] - path[node];
        Vector3 offset = p - path[node];
        // Flattened, so height differences between the road and the point don't count.
        along.y = offset.y = 0f;
        // Cross(up, along) points to the road's right. Example: along +z gives +x, so a point 3 m
        // to +x reads 3.
        return Vector3.Dot(offset, Vector3.Cross(Vector3.up, along.normalized));
    }

    static float RightOfCentre(UnityCarAIControlScript car)
    {
        // The lower index is always the node behind the car, whichever way it drives, so node + 1
        // lies ahead.
        return RightOfCentre(car.carTransform.position, Mathf.Min(car.roadNodeBehindBikeIndex, car.roadNodeInFrontOfBikeIndex));
    }

    // A lane the manager measured from the lane markers: 3 or 9 m, on the side its sign says.
    static void AssertInALane(float lane)
    {
        // The tolerance is 0.1 m: |lane| must be within it of 3 or of 9.
        Assert.True(Mathf.Abs(Mathf.Abs(lane) - 3f) < 0.1f || Mathf.Abs(Mathf.Abs(lane) - 9f) < 0.1f, "lane " + lane);
    }

    [Fact]
    public void Level1PutsPooledCarsInTheRightLanesAheadOfAndBehindThePlayerDrivingTheRaceDirection()
    {
        Play.Run(Play.LevelOne("290 axis Gas (Mouse&KeyboardOnly) 1", "560 end"));

        Assert.Equal(TrafficControllerScript2.TrafficDirection.RightLaneOnly, Traffic.trafficDirection);
        List<UnityCarAIControlScript> cars = Cars();
        Assert.Equal(9, cars.Count);
        List<UnityCarAIControlScript> onRoad = cars.Where(c => c.isOnTrack).ToList();
        int playerNode = SceneControllerScript.sceneControllerScript.playerActors[0].AIBikeControllerScript.roadNodeInFrontOfBikeIndex;
        // At least one car is more than 40 nodes ahead of the player and one behind him.
        Assert.Contains(onRoad, c => c.roadNodeInFrontOfBikeIndex > playerNode + 40);
        Assert.Contains(onRoad, c => c.roadNodeInFrontOfBikeIndex < playerNode);
        foreach (UnityCarAIControlScript car in onRoad)
        {
            AssertInALane(car.laneDistanceFromRoadCenter);
            Assert.True(car.laneDistanceFromRoadCenter > 0f && !car.driveCourseBackwards);
            // The car is within 1 m of its lane's offset.
            Assert.InRange(RightOfCentre(car) - car.laneDistanceFromRoadCenter, -1f, 1f);
            // Its velocity in the car's own frame is forward, so it is not reversing.
            Assert.True(car.carTransform.InverseTransformDirection(car.carRigidbody.velocity).z > 1f);
            Assert.True(car.roadNodeInFrontOfBikeIndex > car.roadNodeBehindBikeIndex);   // heading up the road
        }
        foreach (UnityCarAIControlScript car in cars.Where(c => !c.isOnTrack))
        {
            // Cars off the road wait kinematic far below the ground.
            Assert.True(car.carRigidbody.isKinematic && car.carTransform.position.y < -7000f);
        }

        // the Edy's coupe, on its own, drives the first right lane (its AI, through Edy's CarControl)
        EdysVehicleAIControlScript edys = Object.FindObjectOfType<EdysVehicleAIControlScript>();
        Assert.InRange(edys.transform.InverseTransformDirection(edys.rigidbody.velocity).z, 20f, 26f);
        // 2 to 4 m right of the centre is the 3 m lane.
        Assert.InRange(RightOfCentre(edys.transform.position, edys.roadNodeBehindBikeIndex), 2f, 4f);
    }

    [Fact]
    public void TwoBatHitsOnADrivingCarsDoorMakeItFallOffWithTheCarsVelocityAndShowTheDriverUntilTheCarIsRepaired()
    {
        // The player is placed at frame 521, and the bat swings at 522 and 570.
        Play.Run(Play.LevelOne("290 axis Gas (Mouse&KeyboardOnly) 1", "521 place Player1 beside car0 -2.2 80",
            "522 button Attack Right (Mouse&KeyboardOnly)", "570 button Attack Right (Mouse&KeyboardOnly)", "590 axis Gas (Mouse&KeyboardOnly) 0", "590 end"));

        UnityCarAIControlScript car = Cars()[0];
        HealthScriptCarPart door = Panel(car, "LeftDoor");
        GameObject debris = door.damagedMesh;
        // The two hits took all 40 HP, the door's repaired value below.
        Assert.Equal(0f, door.GetCurrentHP());
        Assert.Null(debris.transform.parent);
        Assert.True(!debris.rigidbody.isKinematic && debris.collider.enabled && debris.renderer.enabled);
        Assert.False(door.transform.parent.renderer.enabled);   // the whole door is gone
        // along the car it keeps the car's speed; the push off the car is sideways and up
        Vector3 forward = car.carTransform.forward;
        Assert.True(Vector3.Dot(car.carRigidbody.velocity, forward) > 5f);
        Assert.InRange(Vector3.Dot(debris.rigidbody.velocity - car.carRigidbody.velocity, forward), -1f, 1f);
        Assert.True(car.carTransform.Find("Driver").gameObject.activeSelf);
        // The debris is kept in activeCarMeshList, the list trimmed at a spawn.
        Assert.Contains(debris, Traffic.activeCarMeshList);
        // The hood was not hit and keeps 60.
        Assert.Equal(60f, Panel(car, "Hood").GetCurrentHP());

        // the player stops; past the nodes the cars are kept between the car is taken off the road, repaired, and put back
        for (int i = 0; i < 1500 && door.GetCurrentHP() == 0f; i++) Engine.Frame();
        for (int i = 0; i < 300 && !car.isOnTrack; i++) Engine.Frame();
        Assert.True(car.isOnTrack && door.GetCurrentHP() == 40f);
        Assert.False(car.carTransform.Find("Driver").gameObject.activeSelf);
    }

    // A driving car that a bump has left 5 cm above the road (its wheels still within their suspension's reach) keeps its
    // weight and settles back onto the road.
    [Fact]
    public void ACarBumpedOffTheRoadSettlesBackOnIt()
    {
        Play.Run(Play.LevelOne("290 axis Gas (Mouse&KeyboardOnly) 1", "560 end"));
        Transform car = Cars().First(c => c.isOnTrack).carTransform;
        // A 5 cm lift is within the suspension's reach.
        car.position += new Vector3(0f, 0.05f, 0f);
        Engine.Frames(30);
        // The road lies at y 0, and the car comes back to within 5 mm of it.
        Assert.InRange(car.position.y, -0.005f, 0.005f);
    }

    static Vector3 Flat(Vector3 v)
    {
        // v is a copy, since Vector3 is a struct, so the caller's vector is unchanged.
        v.y = 0f;
        return v;
    }

    // Level 8 sets the cars after the players: they steer at the nearest player's bike, the cars in the race direction
    // turning round (level 1's keep their lanes: the first test). The player stands at the start.
    [Fact]
    public void Level8sCarsTurnToThePlayerAndCloseInOnHim()
    {
        Play.StartLevel(8, "700 end");
        Vector3 bike = Play.Player().myBikeScript.transform.position;
        // These are the cars whose flat heading is within 5° of the direction to the bike.
        List<UnityCarAIControlScript> chasing = Cars().Where(c => c.isOnTrack
            && Vector3.Angle(Flat(c.carTransform.forward), Flat(bike - c.carTransform.position)) < 5f).ToList();
        // At least one drives the race direction, so it had to turn round.
        Assert.Contains(chasing, c => !c.driveCourseBackwards);
        float[] before = chasing.Select(c => Vector3.Distance(c.carTransform.position, bike)).ToArray();
        Engine.Frames(100);
        // Each chasing car gets more than 20 m closer in 100 frames.
        Assert.All(chasing.Select((c, i) => before[i] - Vector3.Distance(c.carTransform.position, bike)), closer => Assert.True(closer > 20f));
    }

    // Before play the pool's cars wait below the ground; the rule is tried on two of them, as if they were on the road.
    [Fact]
    public void CarsOutsideTheNodesAroundThePlayersGoBackToThePoolRepaired()
    {
        Play.Run("10 ngui PlayButton", "20 ngui OnePlayerButton", "200 end");
        UnityCarAIControlScript car = Cars()[0];
        HealthScriptCarPart door = Panel(car, "LeftDoor");
        Transform doorPlace = door.damagedMesh.transform.parent;
        door.SubtractFromCurrentHP(-100f);
        // The door's piece is now loose.
        Assert.Null(door.damagedMesh.transform.parent);
        // Cars are kept only from node 50 to node 150, both ends included.
        TrafficControllerScript2.earliestAllowedVehicleIndex = 50;
        TrafficControllerScript2.furthestAllowedVehicleIndex = 150;
        car.isOnTrack = true;
        // These flags are set as they are for a car on the road.
        car.carControl.suspendUpdates = false;
        car.carRigidbody.isKinematic = false;

        car.roadNodeInFrontOfBikeIndex = 50;
        // Node 50 is kept and node 49 is removed, so the lower bound is inclusive.
        Assert.False(Traffic.checkIfVehicleNeedsToBeRemoved(car));
        car.roadNodeInFrontOfBikeIndex = 49;
        Assert.True(Traffic.checkIfVehicleNeedsToBeRemoved(car));

        Assert.False(car.isOnTrack);
        Assert.True(car.carRigidbody.isKinematic && car.carControl.suspendUpdates);
        // -8000 is where the pool's cars wait.
        Assert.Equal(-8000f, car.carTransform.position.y);
        Assert.Equal(40f, door.GetCurrentHP());
        // Repair puts the piece back in its place on the car, hidden and kinematic.
        Assert.Same(doorPlace, door.damagedMesh.transform.parent);
        Assert.True(door.damagedMesh.rigidbody.isKinematic && !door.damagedMesh.renderer.enabled);
        Assert.True(door.collider.enabled && door.transform.parent.renderer.enabled);

        UnityCarAIControlScript ahead = Cars()[1];
        ahead.isOnTrack = true;
        ahead.roadNodeInFrontOfBikeIndex = 150;
        Assert.False(Traffic.checkIfVehicleNeedsToBeRemoved(ahead));
        // Node 150 is kept and node 151 is removed.
        ahead.roadNodeInFrontOfBikeIndex = 151;
        Assert.True(Traffic.checkIfVehicleNeedsToBeRemoved(ahead));
        Assert.False(ahead.isOnTrack);
    }

    // Level 7's car storm: the cars fall from 75 m into all four lanes; a left lane is the mirror of the right one.
    [Fact]
    public void Level7RainsCarsFromTheCloudIntoTheLanesTheLeftOnesMirroringTheRight()
    {
        Play.StartLevel(7);
        Engine.Frames(96);   // on to frame 300

        Assert.True(Traffic.isCarRainModeOn && Traffic.CarStormCloudEffect.gameObject.activeInHierarchy);
        Assert.True(Traffic.CarStormCloudEffect.transform.position.y > 40f);
        List<UnityCarAIControlScript> onRoad = Cars().Where(c => c.isOnTrack).ToList();
        Assert.Contains(onRoad, c => !c.shouldDriveOnRightSideOfRoad);
        Assert.Contains(onRoad, c => c.shouldDriveOnRightSideOfRoad);
        // At least one car is still falling from the cloud.
        Assert.Contains(onRoad, c => c.carTransform.position.y > 40f);
        foreach (UnityCarAIControlScript car in onRoad)
        {
            AssertInALane(car.laneDistanceFromRoadCenter);
            Assert.Equal(car.shouldDriveOnRightSideOfRoad, car.laneDistanceFromRoadCenter > 0f);
            // A 3 m tolerance, looser than level 1's, for cars still landing.
            Assert.InRange(RightOfCentre(car) - car.laneDistanceFromRoadCenter, -3f, 3f);
        }
    }

    [Fact]
    public void AtEachSpawnTheLooseDebrisBeyond15IsSwitchedOffOldestFirst()
    {
        Play.Run(Play.LevelOne("300 end"));
        List<GameObject> knockedOff = new List<GameObject>();
        foreach (UnityCarAIControlScript car in Cars())
        {
            foreach (string door in new[] { "LeftDoor", "RightDoor" })
            {
                // 9 cars with 2 doors each gives the 18 below.
                Panel(car, door).SubtractFromCurrentHP(-100f);
                knockedOff.Add(Panel(car, door).damagedMesh);
            }
        }
        Assert.Equal(18, Traffic.activeCarMeshList.Count);

        Engine.Frames(220);   // the manager's first spawn, at about frame 500

        // The spawn switches off pieces beyond 15, so 18 - 15 = 3 go.
        Assert.Equal(15, Traffic.activeCarMeshList.Count);
        // The first pieces knocked off are the first switched off.
        Assert.All(knockedOff.Take(3), d => Assert.False(d.activeSelf));
        Assert.All(knockedOff.Skip(3), d => Assert.True(d.activeSelf));
    }
}
