using UnityEngine;

//The controller of a UnityCar traffic vehicle (the type of UnityCarAIControlScript.carControl): it turns the throttle, brake
//and steering its driver gives it into the wheel colliders' torques and steer angles, and keeps the car rolling where its
//wheels point.  It can be suspended while the car waits in the pool out of sight, re-enabled when it is put back on the
//road, and repaired (panels back on, wheels, engine and steering working again) when it is taken off.
public class CarController : PimpedMonoBehaviour {
	
	[Tooltip("Every mesh of this vehicle (body, wheels...), e.g. for switching motion blur on them.")]
	public GameObject[] allVehicleMeshes;
	[Tooltip("The front wheels: they steer and brake.")]
	public WheelCollider[] frontWheels;
	[Tooltip("The rear wheels: the engine drives them, and they brake.")]
	public WheelCollider[] rearWheels;
	[Tooltip("The engine's torque on each rear wheel at full throttle.")]
	public float maxMotorTorque = 1000.0f;
	[Tooltip("The brake torque on each wheel at full brake.")]
	public float maxBrakeTorque = 1500.0f;
	[Tooltip("How far (degrees) the front wheels turn at full lock.")]
	public float maxSteerAngle = 30.0f;
	[Tooltip("How quickly the suspension sets the car back on its wheels when it lands tilted.")]
	public float levelingStrength = 4.0f;
	
	[HideInInspector]
	public bool suspendUpdates;
	
	//what the driver (UnityCarAIControlScript) asks for: throttle and brake 0 to 1, steer -1 (left) to 1 (right)
	[HideInInspector]
	public float throttleInput;
	[HideInInspector]
	public float brakeInput;
	[HideInInspector]
	public float steerInput;
	
	//what explosions did to it (Car sets these)
	[HideInInspector]
	public bool steeringDisabled;
	[HideInInspector]
	public float engineDisabledUntil;
	
	Transform carTransform;
	Rigidbody carRigidbody;
	float wheelBase;
	
	HealthScriptCarPart[] carParts;
	//where each part's damaged mesh sits on the car, so that a repair can put back the ones that fell off
	Transform[] damagedMeshParents;
	Vector3[] damagedMeshPositions;
	Quaternion[] damagedMeshRotations;
	int[] damagedMeshLayers;
	
	void Awake() {
		carTransform = transform;
		carRigidbody = rigidbody;
		
		//the distance between the front and the rear axle, which sets how sharply the car turns
		wheelBase = averageLocalZ(frontWheels) - averageLocalZ(rearWheels);
		// This fallback covers no wheels, or front wheels not ahead of the rear ones. It also
		// keeps the yaw division below from dividing by zero or flipping sign.
		if (wheelBase <= 0.0f) {
			wheelBase = 2.5f;
		}
		
		carParts = GetComponentsInChildren<HealthScriptCarPart>();
		damagedMeshParents = new Transform[carParts.Length];
		damagedMeshPositions = new Vector3[carParts.Length];
		damagedMeshRotations = new Quaternion[carParts.Length];
		damagedMeshLayers = new int[carParts.Length];
		for (int i = 0; i < carParts.Length; i++) {
			// Parts without a damaged mesh keep a null parent entry, which repairVehicle reads as
			// "nothing to put back".
			if (carParts[i].damagedMesh != null) {
				Transform damagedMeshTransform = carParts[i].damagedMesh.transform;
				damagedMeshParents[i] = damagedMeshTransform.parent;
				damagedMeshPositions[i] = damagedMeshTransform.localPosition;
				damagedMeshRotations[i] = damagedMeshTransform.localRotation;
				damagedMeshLayers[i] = carParts[i].damagedMesh.layer;
			}
		}
	}
	
	float averageLocalZ(WheelCollider[] wheels) {
		// An empty array counts as 0. With both arrays empty the wheel base is 0 and takes the
		// fallback.
		if (wheels.Length == 0) {
			return 0.0f;
		}
		float sum = 0.0f;
		foreach (WheelCollider wheel in wheels) {
			sum += carTransform.InverseTransformPoint(wheel.transform.position).z;
		}
		return sum / wheels.Length;
	}
	
	void FixedUpdate() {
		// While suspended or kinematic nothing is written, so the wheels keep their last torques
		// and steer angles.
		if (suspendUpdates || carRigidbody.isKinematic) {
			return;
		}
		
		float brakeTorque = Mathf.Clamp01(brakeInput) * maxBrakeTorque;
		float motorTorque = 0.0f;
		// With the engine cut, throttle gives no torque, but the brakes still work.
		if (Time.time >= engineDisabledUntil) {
			motorTorque = Mathf.Clamp01(throttleInput) * maxMotorTorque;
		}
		
		foreach (WheelCollider wheel in frontWheels) {
			// With steering disabled, the front wheels keep the steer angle they last had.
			if (!steeringDisabled) {
				wheel.steerAngle = Mathf.Clamp(steerInput, -1.0f, 1.0f) * maxSteerAngle;
			}
			wheel.brakeTorque = brakeTorque;
		}
		foreach (WheelCollider wheel in rearWheels) {
			wheel.motorTorque = motorTorque;
			wheel.brakeTorque = brakeTorque;
		}
		
		//the tyres' grip: on the ground the car turns with its front wheels and rolls where it points, without sliding sideways
		if (isOnItsWheels()) {
			Vector3 localVelocity = carTransform.InverseTransformDirection(carRigidbody.velocity);
			float steerAngle = frontWheels.Length > 0 ? frontWheels[0].steerAngle : 0.0f;
			// Bicycle model: yaw rate = forward speed × tan(steer) / wheel base. For example, 10
			// m/s at 30° on 2.5 m gives about 2.3 rad/s. Reversing (negative z) turns the other
			// way.
			float yawSpeed = localVelocity.z * Mathf.Tan(steerAngle * Mathf.Deg2Rad) / wheelBase;
			// This replaces the angular velocity outright. The cross product is an axis tipping
			// the car back toward upright, and it is zero when level.
			carRigidbody.angularVelocity = carTransform.up * yawSpeed + Vector3.Cross(carTransform.up, Vector3.up) * levelingStrength;
			// Dropping the sideways component is what stops the car sliding.
			localVelocity.x = 0.0f;
			carRigidbody.velocity = carTransform.TransformDirection(localVelocity);
		}
	}
	
	//Upright, with a wheel on something (the wheels of a car on its side or roof touch nothing worth asking about)
	bool isOnItsWheels() {
		// A dot below 0.5 means tilted more than 60 degrees from upright.
		if (Vector3.Dot(carTransform.up, Vector3.up) < 0.5f) {
			return false;
		}
		foreach (WheelCollider wheel in frontWheels) {
			// Disabled wheels (popped tyres) don't count, so a car with all its wheels off never
			// gets the grip.
			if (wheel.enabled && wheel.isGrounded) {
				return true;
			}
		}
		foreach (WheelCollider wheel in rearWheels) {
			if (wheel.enabled && wheel.isGrounded) {
				return true;
			}
		}
		return false;
	}
	
	//Back on the road after waiting in the pool: start from rest, with nothing pressed (the next FixedUpdate sets the
	//wheels from these before the car moves again)
	public void ReEnableVehicle() {
		throttleInput = 0.0f;
		brakeInput = 0.0f;
		steerInput = 0.0f;
	}
	
	//Undoes the damage before the car goes back to the pool: panels back on, wheels, engine and steering working again
	public void repairVehicle() {
		for (int i = 0; i < carParts.Length; i++) {
			carParts[i].resetHealthScript();
			// A null parent means this part had no damaged mesh when Awake ran.
			if (damagedMeshParents[i] != null) {
				Transform damagedMeshTransform = carParts[i].damagedMesh.transform;
				damagedMeshTransform.parent = damagedMeshParents[i];
				damagedMeshTransform.localPosition = damagedMeshPositions[i];
				damagedMeshTransform.localRotation = damagedMeshRotations[i];
				carParts[i].damagedMesh.layer = damagedMeshLayers[i];
			}
			//what a fallen panel revealed (the driver...) is hidden again behind it
			foreach (GameObject revealed in carParts[i].gameObjectsToActivateWhenMeshFallsOff) {
				revealed.SetActive(false);
			}
		}
		
		foreach (WheelCollider wheel in frontWheels) {
			wheel.enabled = true;
		}
		foreach (WheelCollider wheel in rearWheels) {
			wheel.enabled = true;
		}
		steeringDisabled = false;
		engineDisabledUntil = 0.0f;
		
		// This also undoes an explosion's lifted speed limit. It expects a Car on this same
		// object.
		GetComponent<Car>().limitYVelocity = true;
	}
}
