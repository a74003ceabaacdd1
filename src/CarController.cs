using UnityEngine;

//The controller of a UnityCar traffic vehicle (the type of UnityCarAIControlScript.carControl): it can be suspended while
//the car waits in the pool out of sight, re-enabled and repaired when it is put back on the road.
public class CarController : PimpedMonoBehaviour {
	
	[Hovertip("Every mesh of this vehicle (body, wheels...), e.g. for switching motion blur on them.")]
	public GameObject[] allVehicleMeshes;
	[HideInInspector]
	public bool suspendUpdates;
	
	public void ReEnableVehicle() {
		// filled in issue 11
	}
	
	public void repairVehicle() {
		// filled in issue 11
	}
}
