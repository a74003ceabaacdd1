using UnityEngine;
using System.Collections;

//The AI driver of a traffic car (a UnityCar vehicle, driven through its CarController): like EdysVehicleAIControlScript
//it keeps to its lane between the road nodes behind and in front of it.  TrafficControllerScript2 puts it on and takes
//it off the track.
public class UnityCarAIControlScript : PimpedMonoBehaviour {
	
	[Hovertip("The car's controller, which this script drives.")]
	public CarController carControl;
	[Hovertip("The car's root transform.")]
	public Transform carTransform;
	[Hovertip("The car's rigidbody.")]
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
	
	//Finds the road nodes directly behind and in front of the car
	public void findRoadNodesBetweenBikeAIPathfinding(bool searchAllNodes) {
		// filled in issue 11
	}
	
	public IEnumerator VehicleUpdate() {
		yield break; // filled in issue 11
	}
}
