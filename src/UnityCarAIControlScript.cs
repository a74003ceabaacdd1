using UnityEngine;
using System.Collections;
using Pathfinding;

//The AI driver of a traffic car (a UnityCar vehicle, driven through its CarController): like EdysVehicleAIControlScript
//it keeps to its lane between the road nodes behind and in front of it.  TrafficControllerScript2 puts it on and takes
//it off the track.
public class UnityCarAIControlScript : PimpedMonoBehaviour {
	
	[Tooltip("The car's controller, which this script drives.")]
	public CarController carControl;
	[Tooltip("The car's root transform.")]
	public Transform carTransform;
	[Tooltip("The car's rigidbody.")]
	public Rigidbody carRigidbody;
	
	[HideInInspector]
	public bool isOnTrack;
	[HideInInspector]
	public bool driveCourseBackwards;
	[HideInInspector]
	public bool shouldDriveOnRightSideOfRoad;
	[HideInInspector]
	public bool amIDrivingInMyLane;
	
	[HideInInspector]
	public float laneDistanceFromRoadCenter;
	[HideInInspector]
	public float absoluteValueOfLaneDistanceFromRoadCenter;
	[HideInInspector]
	public float distanceFromCenterOfRoad;
	
	[HideInInspector]
	public int roadNodeBehindBikeIndex;
	[HideInInspector]
	public int roadNodeInFrontOfBikeIndex;
	[HideInInspector]
	public Vector3 roadNodeBehindBike;
	[HideInInspector]
	public Vector3 roadNodeInFrontOfBike;
	
	roadNodeDistances[] roadNodeInfo;
	Vector3 currentPosition;
	Vector3 directionToRoadCenter;
	int currentLookAheadIndex;
	float turnAmountDriveOnPath;
	
	void Awake() {
		// AIGameController must have its node array by the time this Awake runs.
		roadNodeInfo = AIGameController.AIGameControllerScript.roadNodeInfoForAIPathing;
	}
	
	//Finds the road nodes directly behind and in front of the car (in front: the way it is heading).  Unless searchAllNodes,
	//only the nodes around the ones found last time are looked at.
	public void findRoadNodesBetweenBikeAIPathfinding(bool searchAllNodes) {
		currentPosition = carTransform.position;
		
		int lastIndex = roadNodeInfo.Length - 1;
		int searchStartIndex = 0;
		int searchEndIndex = lastIndex;
		if (!searchAllNodes) {
			// The search window is four nodes either side of the last pair, clamped to the road.
			// For example, last nodes 10 and 11 search nodes 6 to 15.
			searchStartIndex = Mathf.Clamp(Mathf.Min(roadNodeBehindBikeIndex, roadNodeInFrontOfBikeIndex) - 4, 0, lastIndex);
			searchEndIndex = Mathf.Clamp(Mathf.Max(roadNodeBehindBikeIndex, roadNodeInFrontOfBikeIndex) + 4, 0, lastIndex);
		}
		
		for (int i = searchStartIndex; i <= searchEndIndex; i++) {
			// Only distances inside the window are refreshed, so the closest-node search gets the
			// same range.
			roadNodeInfo[i].roadNodeDistanceToBike = (currentPosition - roadNodeInfo[i].roadNodeLocation).sqrMagnitude;
		}
		// The end passed is one past the last node updated above.
		roadNodeDistances[] closestNodes = RRStaticFunctions.getClosestRoadNodes(roadNodeInfo, 4, searchStartIndex, searchEndIndex + 1);
		
		//the nearest node ahead of the car, and the nearest one behind it
		bool foundNodeInFront = false;
		bool foundNodeBehind = false;
		foreach (roadNodeDistances node in closestNodes) {
			// More than 90 degrees from the car's heading counts as behind.
			if (Vector3.Angle(carTransform.forward, node.roadNodeLocation - currentPosition) > 90.0f) {
				if (!foundNodeBehind) {
					roadNodeBehindBikeIndex = node.NodeIndex;
					foundNodeBehind = true;
				}
			}
			else if (!foundNodeInFront) {
				roadNodeInFrontOfBikeIndex = node.NodeIndex;
				foundNodeInFront = true;
			}
		}
		
		//all of them on one side (the car is across the road, or at its end): take the neighbour of the one found
		if (!foundNodeInFront) {
			roadNodeInFrontOfBikeIndex = neighbourNodeAlongHeading(roadNodeBehindBikeIndex, 1);
		}
		if (!foundNodeBehind) {
			roadNodeBehindBikeIndex = neighbourNodeAlongHeading(roadNodeInFrontOfBikeIndex, -1);
		}
		
		roadNodeInFrontOfBike = roadNodeInfo[roadNodeInFrontOfBikeIndex].roadNodeLocation;
		roadNodeBehindBike = roadNodeInfo[roadNodeBehindBikeIndex].roadNodeLocation;
	}
	
	//The node next to nodeIndex along the road, the way the car heads (sign 1) or the other way (sign -1)
	int neighbourNodeAlongHeading(int nodeIndex, int sign) {
		int lastIndex = roadNodeInfo.Length - 1;
		// Clamping to at least 1 keeps nextIndex - 1 valid, so the road needs at least two nodes.
		// At the last node the last segment is used.
		int nextIndex = Mathf.Clamp(nodeIndex + 1, 1, lastIndex);
		Vector3 roadDirection = roadNodeInfo[nextIndex].roadNodeLocation - roadNodeInfo[nextIndex - 1].roadNodeLocation;
		int step = (Vector3.Dot(carTransform.forward, roadDirection) * sign >= 0.0f) ? 1 : -1;
		// At either end of the road the clamp can return the node itself, so front and behind may
		// coincide.
		return Mathf.Clamp(nodeIndex + step, 0, lastIndex);
	}
	
	//One look at the road: steer along the lane, hold the traffic's speed, slow down behind a slower car in the lane;
	//then again a moment later, for as long as the car is on the track
	public IEnumerator VehicleUpdate() {
		// A random 12.5 to 25 ms wait spreads the cars' updates over frames.
		yield return new WaitForSeconds(Random.Range(0.0125f, 0.025f));
		
		//taken off the track: the car waits in the pool
		if (!isOnTrack) {
			// The check runs after the wait, so a car taken off stops at its next update and
			// starts no follow-up.
			yield break;
		}
		
		findRoadNodesBetweenBikeAIPathfinding(false);
		distanceFromCenterOfRoad = Mathfx.getDistanceFromRoadCenter(roadNodeBehindBike, roadNodeInFrontOfBike, currentPosition, out directionToRoadCenter);
		absoluteValueOfLaneDistanceFromRoadCenter = Mathf.Abs(laneDistanceFromRoadCenter);
		amIDrivingInMyLane = checkIfDrivingInMyLane();
		
		float forwardSpeed = carTransform.InverseTransformDirection(carRigidbody.velocity).z;
		carControl.brakeInput = 0.0f;
		carControl.throttleInput = 1.0f;
		// Above the traffic speed only the throttle is cut, so the car coasts down instead of
		// braking.
		if (forwardSpeed > TrafficControllerScript2.trafficControllerScript2.trafficMaxSpeed) {
			carControl.throttleInput = 0.0f;
		}
		
		driveOnPath();
		carControl.steerInput = turnAmountDriveOnPath;
		
		//a slower car ahead in my lane (another traffic car, or an Edy's car): let go of the throttle and brake
		RaycastHit[] hitInfoArray = Physics.SphereCastAll(currentPosition, 2.0f, carTransform.forward, 95.0f, TagAndLayerHolder.LayerVehicleColliders);
		foreach (RaycastHit hitInfo in hitInfoArray) {
			if (hitInfo.transform != carTransform && isDrivingInMyLane(hitInfo.transform)) {
				if (Vector3.Dot(hitInfo.rigidbody.velocity, carTransform.forward) < forwardSpeed) {
					carControl.throttleInput = 0.0f;
					carControl.brakeInput = 0.5f;
				}
			}
		}
		
		// Each run starts exactly one follow-up run. The chain ends only when the car is off the
		// track.
		StartCoroutine(VehicleUpdate());
	}
	
	//Another traffic car, or an Edy's car, that keeps the lane I keep
	bool isDrivingInMyLane(Transform vehicle) {
		Car car = vehicle.GetComponent<Car>();
		if (car != null) {
			// Exact float equality: lanes match only when both cars were given the same lane
			// value.
			return car.carAIScript.laneDistanceFromRoadCenter == laneDistanceFromRoadCenter;
		}
		EdysVehicleAIControlScript edysCar = vehicle.GetComponent<EdysVehicleAIControlScript>();
		return edysCar != null && edysCar.laneDistanceFromRoadCenter == laneDistanceFromRoadCenter;
	}
	
	//The road's direction at the car, from the lower road node to the higher one (the way the race goes)
	Vector3 courseDirection() {
		// This runs from lower index to higher whatever way the car faces.
		if (roadNodeInFrontOfBikeIndex > roadNodeBehindBikeIndex) {
			return roadNodeInFrontOfBike - roadNodeBehindBike;
		}
		return roadNodeBehindBike - roadNodeInFrontOfBike;
	}
	
	//In my lane: near its middle (lanes right of the road's center are positive, as the race goes), heading the way it goes
	bool checkIfDrivingInMyLane() {
		Vector3 raceDirection = courseDirection();
		Vector3 rightOfRoadCenter = Vector3.Cross(Vector3.up, raceDirection);
		float distanceRightOfRoadCenter = distanceFromCenterOfRoad;
		// Mathfx gives an unsigned distance. If the centre lies to the right, the car is left of
		// it and the distance becomes negative.
		if (Vector3.Dot(directionToRoadCenter, rightOfRoadCenter) > 0.0f) {
			distanceRightOfRoadCenter = -distanceFromCenterOfRoad;
		}
		
		Vector3 laneDirection = driveCourseBackwards ? -raceDirection : raceDirection;
		Vector3 heading = carTransform.forward;
		heading.y = 0.0f;
		laneDirection.y = 0.0f;
		
		// Example: lane 3.5 with the car at 2.0 is 1.5 off, which is within the 2 allowed. The
		// heading must also be within 45 degrees of the lane's way, which is reversed when driving
		// backwards.
		return Mathf.Abs(distanceRightOfRoadCenter - laneDistanceFromRoadCenter) < 2.0f && Vector3.Angle(heading, laneDirection) < 45.0f;
	}
	
	//Steers towards a point further down the road, offset to the car's lane (or at the nearest player, when the cars are after him)
	void driveOnPath() {
		calculateCurrentLookAheadIndexUsingRoadMarkers();
		
		int nextIndex = Mathf.Clamp(currentLookAheadIndex + 1, 1, roadNodeInfo.Length - 1);
		Vector3 raceDirection = roadNodeInfo[nextIndex].roadNodeLocation - roadNodeInfo[nextIndex - 1].roadNodeLocation;
		// In Unity's axes, Cross(up, forward) points right, so positive lane distances sit right
		// of the race direction.
		Vector3 laneOffsetDirection = Vector3.Cross(Vector3.up, raceDirection).normalized;
		Vector3 targetPosition = roadNodeInfo[currentLookAheadIndex].roadNodeLocation + laneOffsetDirection * laneDistanceFromRoadCenter;
		
		//the level sets the cars after the players: they steer at the nearest player's bike instead
		if (TrafficControllerScript2.trafficControllerScript2.doVehiclesTargetThePlayer) {
			float nearestSqrDistance = float.MaxValue;
			foreach (Transform playerTransform in AIGameController.AIGameControllerScript.playerTransforms) {
				// With no players the target stays on the road.
				if ((playerTransform.position - currentPosition).sqrMagnitude < nearestSqrDistance) {
					nearestSqrDistance = (playerTransform.position - currentPosition).sqrMagnitude;
					targetPosition = playerTransform.position;
				}
			}
		}
		
		Vector3 localDirectionToTarget = carTransform.InverseTransformDirection(targetPosition - currentPosition).normalized;
		// The x of the normalized direction is the sine of the angle to the target. Example: a
		// target 30° right gives 0.5, which is 15° at a 30° full lock.
		turnAmountDriveOnPath = localDirectionToTarget.x;
	}
	
	//Moves the look ahead index along the road (backwards if we drive the course backwards) until it is at least 30 units
	//away from the car
	void calculateCurrentLookAheadIndexUsingRoadMarkers() {
		int lastIndex = roadNodeInfo.Length - 1;
		int step = driveCourseBackwards ? -1 : 1;
		
		currentLookAheadIndex = roadNodeInFrontOfBikeIndex;
		// 900 is 30 squared. At the road's end the index stops at the last node even if that node
		// is closer than 30.
		while ((currentPosition - roadNodeInfo[currentLookAheadIndex].roadNodeLocation).sqrMagnitude < 900.0f) {
			if (currentLookAheadIndex + step < 0 || currentLookAheadIndex + step > lastIndex) {
				return;
			}
			currentLookAheadIndex += step;
		}
	}
}
