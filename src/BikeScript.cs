using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//The motorcycle controller, for players and AI alike (BikeScriptAI is its AI half): it drives the bike's rigidbody from
//its input script and keeps, each physics step, what the AI, the camera and the HUD read about the bike.
public class BikeScript : PimpedMonoBehaviour {
	
	#region references
	[Tooltip("The actor this bike belongs to.")]
	public ActorReferencesScript actorReferences;
	[Tooltip("The input script of this actor: gas, brake, steering and nitro come from here (for AI actors, the AI writes into it).")]
	public InputManagerScript inputScript;
	[HideInInspector]
	public Transform thisBikeTransform;
	[HideInInspector]
	public Rigidbody thisBikeRigidbody;
	[Tooltip("The front wheel collider.  It steers.")]
	public WheelCollider colliderFL;
	[Tooltip("The rear wheel collider.  The engine drives it.")]
	public WheelCollider colliderRL;
	
	private PlayerResourcesScript playerResources;				//our nitro
	private CameraScript cameraNitroScript;						//players only: blurs and pushes back the camera while nitro is on
	private PlayerCameraPivotScript cameraPivotScript;			//players only: catches the camera up with us when we respawn
	private BikeScriptAI bikeScriptAI;							//AI actors only
	private RagDollControlScript ragDollControlScript;
	private PlayerRiderAnimScript riderAnimScript;
	private ParticleSystem offRoadParticleSystem;
	private Transform bikeModel;								//the motorcycle prefab instance: it leans, the bike's rigidbody doesn't
	private Quaternion bikeModelUprightLocalRotation;
	private bool bikeIsSetup;
	
	private bool bWheelsOnGround;
	private float momentWheelsWereLastOnGround;
	private float momentWeWereLastOnRoad;
	private float momentOfLastKick = -9999f;
	private float momentOfLastKickLean = -9999f;
	private float kickLeanGoal;
	private float momentOfLastCrash = -9999f;
	private bool nitroHeldByGas;								//nitro came on from a double tap of the gas: holding the gas keeps it on
	#endregion
	
	#region riding attributes
	[Tooltip("The top speed (units per second) the engine can push the bike to.")]
	public float TopSpeed = 60f;
	[Tooltip("The top speed while nitro is on.")]
	public float NitroTopSpeed = 85f;
	[Tooltip("The rear wheel's motor torque at full gas, from standstill.  It falls off, down to what holds the bike against its rigidbody's drag at the top speed (and brakes past it).")]
	public float MaxMotorTorque = 3000f;
	[Tooltip("The brake torque on each wheel at full brake.")]
	public float MaxBrakeTorque = 1000f;
	[Tooltip("The top speed backwards, in reverse gear.")]
	public float ReverseTopSpeed = 10f;
	[Tooltip("Below this forward speed, holding the brake (and no gas) puts the bike in reverse gear.")]
	public float ReverseGearEngageSpeed = 1f;
	[Tooltip("How far the front wheel turns at full steer.  Only for looks: the bike turns at TurnSpeed.")]
	public float MaxSteerAngle = 30f;
	[Tooltip("How fast the bike turns (degrees per second) at full steer, once it goes MinForwardSpeedForFullTurn; the rigidbody's angular drag takes some of it away each physics step.")]
	public float TurnSpeed = 90f;
	[Tooltip("Below this speed the bike turns slower, and not at all standing still.")]
	public float MinForwardSpeedForFullTurn = 15f;
	[Tooltip("How much of the bike's sideways sliding the tires take away each physics step (0 = on ice, 1 = on rails).")]
	public float TireGrip = 0.2f;
	[Tooltip("How far the bike model leans over (degrees) in a full turn.")]
	public float MaxCosmeticLean = 30f;
	[Tooltip("How quickly the bike model moves to its new lean.")]
	public float CosmeticLeanLerp = 6f;
	[Tooltip("How much nitro a second of nitro uses up.")]
	public float NitroUsePerSecond = 10f;
	[Tooltip("The sideways speed a kick from another rider gives our bike.")]
	public float KickedSpeed = 6f;
	[Tooltip("How long (seconds) a kicked bike can't be steered.")]
	public float KickedDuration = 0.5f;
	[Tooltip("How far the bike model leans into one of our kicks, or away from a kick we take.")]
	public float KickLean = 20f;
	[Tooltip("How fast an explosion throws the rider up off his bike.")]
	public float ExplosionRiderThrowSpeed = 8f;
	[Tooltip("How much of its speed (units per second) the bike must lose running into a car or something solid for it to be a crash: the rider loses HPLossOnCrash and is jostled in his seat.")]
	public float CrashSpeed = 10f;
	[Tooltip("How long (seconds) after falling off the bike the rider respawns on the road.")]
	public float RespawnDelay = 3f;
	[Tooltip("How long (seconds) both wheels must be off the ground before the bike counts as in the air.")]
	public float InAirTimeThreshold = 0.5f;
	[Tooltip("How long (seconds) we must drive off road before the 'get back on track' sign shows.")]
	public float OffRoadTimeBeforeGUI = 2f;
	[Tooltip("How far ahead of the bike something counts as directly in front of it.")]
	public float ObjectInFrontCheckDistance = 3f;
	#endregion
	
	#region state the other scripts read
	[HideInInspector]
	public Vector3 thisBikePosition;
	[HideInInspector]
	public Vector3 thisBikeTransformForward;
	[HideInInspector]
	public Vector3 thisBikeTransformRight;
	[HideInInspector]
	public Vector3 thisBikeLocalVelocity;
	[HideInInspector]
	public float horizontalSpeedInFixedUpdate;
	[HideInInspector]
	public Vector3 localNormal;									//the ground's normal under the bike, in the bike's space
	[HideInInspector]
	public float currentCosmeticBikeLean;
	
	[HideInInspector]
	public bool bKnockedOffBike;
	[HideInInspector]
	public bool bKicked;
	[HideInInspector]
	public bool bNitroOn;
	[HideInInspector]
	public bool bInReverseGear;
	[HideInInspector]
	public bool bWheelsOffGroundForAwhile;
	[HideInInspector]
	public bool bDrivingOnTerrain;
	[HideInInspector]
	public bool showOffRoadGUI;
	[HideInInspector]
	public bool isObjectDirectlyInFrontOfBike;
	
	[HideInInspector]
	public float nearestPlayerSqrDistance;
	[HideInInspector]
	public bool isWithin200UnitsOfPlayer;
	[HideInInspector]
	public bool isInViewOfCamera;
	[HideInInspector]
	public List<Transform> bikeTransformsWeAreCurrentlyCollidingWith = new List<Transform>();
	#endregion
	
	void Awake() {
		thisBikeTransform = transform;
		thisBikeRigidbody = rigidbody;
		
		//the AI reads where we are before our first physics step:
		ReadBikeState();
	}
	
	#region setup (called by ActorReferencesScript)
	//the actor's prefabs (camera, health tracker...) are instantiated by now: find the scripts we talk to
	public void SetupBikeScript() {
		playerResources = actorReferences.myPlayerResourcesObj;
		bikeScriptAI = GetComponent<BikeScriptAI>();
		
		// Only human players get the camera scripts. For AI both stay null, which is why nitro and
		// respawn test them before use.
		if (inputScript.inputDevice != InputManagerScript.EnumInputDevice.AI) {
			cameraNitroScript = actorReferences.myCameraNitroScript;
			cameraPivotScript = actorReferences.myCameraPivot.GetComponent<PlayerCameraPivotScript>();
		}
	}
	
	//the motorcycle model: it's the thing that leans when we turn
	public void SetupBikePrefabInstance(BikeAttributesScript bikeAttributes) {
		bikeModel = bikeAttributes.transform;
		bikeModelUprightLocalRotation = bikeModel.localRotation;
		
		bikeIsSetup = true;
	}
	
	public void SetRagDollControlScript(RagDollControlScript ragDollControl) {
		ragDollControlScript = ragDollControl;
		riderAnimScript = ragDollControl.GetComponent<PlayerRiderAnimScript>();
	}
	
	//particles below our back tire, shown while we drive off road
	public void SetOffRoadParticleSystem(ParticleSystem offRoadParticles) {
		offRoadParticleSystem = offRoadParticles;
	}
	#endregion
	
	#region riding
	void FixedUpdate() {
		ReadBikeState();
		ReadGroundState();
		
		// The state above is read even before setup, so readers always see a current position.
		// What follows leans bikeModel, which exists only after SetupBikePrefabInstance.
		if (!bikeIsSetup) {
			return;
		}
		
		isInViewOfCamera = CheckIfInViewOfAPlayerCamera();
		
		// The shove lasts KickedDuration. Until it ends, DriveFromInput neither turns the bike nor
		// takes away its sideways slide.
		if (bKicked && Time.time > momentOfLastKick + KickedDuration) {
			bKicked = false;
		}
		
		//the AI drives AI bikes (through the same wheels and rigidbody); players drive with their input
		if (inputScript.inputDevice == InputManagerScript.EnumInputDevice.AI) {
			//looking ahead from the top of the front wheel (only the AI's motor reads it)
			RaycastHit hitInFront;
			isObjectDirectlyInFrontOfBike = RaycastIgnoringOurBike(colliderFL.transform.position + thisBikeTransform.up * colliderFL.radius * 2f, thisBikeTransformForward, ObjectInFrontCheckDistance, out hitInFront);
			bikeScriptAI.checkIfBikeScriptAIisReady();
			bikeScriptAI.getNearestPlayer();
			bikeScriptAI.bikeBehaviorAISupplement();
			bikeScriptAI.checkIfWeShouldShowNitroGraphics();
		}
		else if (!bKnockedOffBike) {
			DriveFromInput();
		}
		
		UpdateNitro();
		LeanBikeModel();
	}
	
	public float GetForwardSpeed() {
		return thisBikeLocalVelocity.z;
	}
	
	public bool GetIfBikeInAirForAwhile() {
		return bWheelsOffGroundForAwhile;
	}
	
	//what the AI, the camera and the HUD read about the bike this physics step
	void ReadBikeState() {
		thisBikePosition = thisBikeTransform.position;
		thisBikeTransformForward = thisBikeTransform.forward;
		thisBikeTransformRight = thisBikeTransform.right;
		thisBikeLocalVelocity = thisBikeTransform.InverseTransformDirection(thisBikeRigidbody.velocity);
		horizontalSpeedInFixedUpdate = thisBikeLocalVelocity.x;
	}
	
	//are we on the ground, on what, and is something right in front of us?
	void ReadGroundState() {
		// Either wheel touching counts. The in-air flag needs InAirTimeThreshold with neither, and
		// since the last-grounded moment starts at 0 it can't be raised in the first
		// InAirTimeThreshold seconds.
		bWheelsOnGround = colliderFL.isGrounded || colliderRL.isGrounded;
		if (bWheelsOnGround) {
			momentWheelsWereLastOnGround = Time.time;
		}
		bWheelsOffGroundForAwhile = Time.time > momentWheelsWereLastOnGround + InAirTimeThreshold;
		
		RaycastHit groundHit;
		// The ray reaches just past the rear wheel at full suspension. With nothing hit, the
		// ground is taken as flat and not terrain.
		if (RaycastIgnoringOurBike(colliderRL.transform.position, -thisBikeTransform.up, colliderRL.radius + colliderRL.suspensionDistance, out groundHit)) {
			localNormal = thisBikeTransform.InverseTransformDirection(groundHit.normal);
			bDrivingOnTerrain = groundHit.collider.gameObject.layer == LayerMask.NameToLayer("Terrain");
		}
		else {
			localNormal = Vector3.up;
			bDrivingOnTerrain = false;
		}
		
		//too long off the road: the HUD tells the player to get back on track
		if (!bDrivingOnTerrain) {
			// The clock only runs while on the "Terrain" layer, so the sign needs
			// OffRoadTimeBeforeGUI seconds of unbroken off-road driving.
			momentWeWereLastOnRoad = Time.time;
		}
		showOffRoadGUI = Time.time > momentWeWereLastOnRoad + OffRoadTimeBeforeGUI;
		
		//dust flies from the back tire while we drive off road
		if (offRoadParticleSystem) {
			// Dust needs more than 1 unit per second either way, so a bike standing on terrain
			// doesn't spray.
			bool kickUpDust = bDrivingOnTerrain && Mathf.Abs(thisBikeLocalVelocity.z) > 1f;
			if (kickUpDust && !offRoadParticleSystem.isPlaying) {
				offRoadParticleSystem.Play();
			}
			else if (!kickUpDust && offRoadParticleSystem.isPlaying) {
				offRoadParticleSystem.Stop();
			}
		}
	}
	
	//the nearest solid thing along the ray that isn't part of our own bike (or our rider)
	bool RaycastIgnoringOurBike(Vector3 origin, Vector3 direction, float distance, out RaycastHit nearestHit) {
		nearestHit = new RaycastHit();
		bool found = false;
		// RaycastAll returns hits in no set order, so the nearest is picked here. Triggers such as
		// camera and mission zones never block.
		foreach (RaycastHit hit in Physics.RaycastAll(origin, direction, distance)) {
			if (hit.collider.isTrigger || hit.collider.transform.IsChildOf(thisBikeTransform)) {
				continue;
			}
			if (!found || hit.distance < nearestHit.distance) {
				nearestHit = hit;
				found = true;
			}
		}
		return found;
	}
	
	//is the bike on screen in any player's camera?
	bool CheckIfInViewOfAPlayerCamera() {
		foreach (ActorReferencesScript player in SceneControllerScript.sceneControllerScript.playerActors) {
			Camera playerCamera = player.myCamera;
			if (!playerCamera.enabled) {
				continue;
			}
			Vector3 viewportPosition = playerCamera.WorldToViewportPoint(thisBikePosition);
			// Only the bike's centre point is tested. z is the depth in front of the camera, and x
			// and y must fall within the 0 to 1 viewport.
			if (viewportPosition.z > 0f && viewportPosition.z < playerCamera.farClipPlane &&
			    viewportPosition.x >= 0f && viewportPosition.x <= 1f && viewportPosition.y >= 0f && viewportPosition.y <= 1f) {
				return true;
			}
		}
		return false;
	}
	
	//gas drives the rear wheel, brake brakes both and, once we've stopped, backs us up; steering turns the bike
	void DriveFromInput() {
		float gas = inputScript.gasPedal;
		float brake = inputScript.brakePedal;
		float steer = inputScript.horizontal;
		// With controls disabled the rest still runs, so torques go back to zero rather than
		// keeping their last values.
		if (!inputScript.GetIfBikeControlsEnabled()) {
			gas = 0f;
			brake = 0f;
			steer = 0f;
		}
		float forwardSpeed = GetForwardSpeed();
		
		// Gas always leaves reverse, while brake only enters it below ReverseGearEngageSpeed.
		// Reverse then holds, with the pedals released, until gas is pressed.
		if (gas > 0.05f) {
			bInReverseGear = false;
		}
		else if (brake > 0.05f && forwardSpeed < ReverseGearEngageSpeed) {
			bInReverseGear = true;
		}
		
		if (bInReverseGear) {
			// In reverse the brake pedal is the throttle and neither wheel brakes. The Max stops
			// the engine pushing forward once ReverseTopSpeed is passed.
			colliderRL.motorTorque = -brake * Mathf.Max(EngineTorque(-forwardSpeed, ReverseTopSpeed), 0f);
			colliderFL.brakeTorque = 0f;
			colliderRL.brakeTorque = 0f;
		}
		else {
			float topSpeed = bNitroOn ? NitroTopSpeed : TopSpeed;
			colliderRL.motorTorque = gas * EngineTorque(forwardSpeed, topSpeed);
			colliderFL.brakeTorque = brake * MaxBrakeTorque;
			// Gas and brake can act together in forward gear.
			colliderRL.brakeTorque = brake * MaxBrakeTorque;
		}
		colliderFL.steerAngle = steer * MaxSteerAngle;
		
		//a kicked bike slides where it was shoved; in the air, the tires have nothing to grip
		if (!bKicked && bWheelsOnGround) {
			TurnBike(steer, forwardSpeed);
			
			Vector3 localVelocity = thisBikeLocalVelocity;
			// Grip scales only the sideways part: at 0.2, a slide of 5 units per second becomes 4
			// after one step and 3.2 after two.
			localVelocity.x *= 1f - TireGrip;
			thisBikeRigidbody.velocity = thisBikeTransform.TransformDirection(localVelocity);
		}
	}
	
	//the engine's torque at full gas at this speed (along the gear's direction): it falls off from MaxMotorTorque to what
	//holds the bike against its rigidbody's drag at the top speed; past the top speed (after nitro), it holds us back.
	//The drag takes drag * fixedDeltaTime of the velocity each physics step, what the engine adds in that step included.
	float EngineTorque(float speed, float topSpeed) {
		// With MaxMotorTorque 3000 and a top speed of 60: at 30 the falloff is 0.5 (1500 plus the
		// drag term). At 90, as after nitro ends, it is -0.5, so -1500 brakes; from 120 up it
		// stays at -3000.
		float falloff = Mathf.Clamp(1f - speed / topSpeed, -1f, 1f);
		if (speed >= topSpeed) {
			return MaxMotorTorque * falloff;
		}
		float drag = thisBikeRigidbody.drag;
		return (MaxMotorTorque * falloff + drag * thisBikeRigidbody.mass * Mathf.Max(speed, 0f) * colliderRL.radius) / (1f - drag * Time.fixedDeltaTime);
	}
	
	//the bike turns about its up axis, slower at low speed, and the other way round when it goes backwards
	void TurnBike(float steer, float forwardSpeed) {
		// Full steer at 7.5 forward gives half of TurnSpeed, 45 degrees per second. Negative
		// forward speed turns the other way, and standing still gives no turn.
		float turnRate = steer * TurnSpeed * Mathf.Deg2Rad * Mathf.Clamp(forwardSpeed / MinForwardSpeedForFullTurn, -1f, 1f);
		Vector3 up = thisBikeTransform.up;
		Vector3 angularVelocity = thisBikeRigidbody.angularVelocity;
		// Only the spin about the bike's up axis is replaced; pitch and roll spin from the physics
		// are kept.
		thisBikeRigidbody.angularVelocity = angularVelocity - up * Vector3.Dot(angularVelocity, up) + up * turnRate;
	}
	
	//nitro comes on with a double tap of the gas (nitroPressed) or, on the keyboard, with the nitro key, and stays on
	//while nitro (or, after the double tap, the gas) is held and there's nitro left.  It raises our top speed, and the player's
	//camera blurs and pulls back.
	void UpdateNitro() {
		bool nitroWasOn = bNitroOn;
		
		if (bKnockedOffBike || playerResources.GetCurrentNitro() <= 0f) {
			bNitroOn = false;
		}
		else if (inputScript.nitroPressed || inputScript.nitro && inputScript.inputDevice == InputManagerScript.EnumInputDevice.MOUSE_KEYBOARD) {
			bNitroOn = true;
			nitroHeldByGas |= inputScript.nitroPressed;
		}
		else if (!inputScript.nitro && !(nitroHeldByGas && inputScript.gasPedal > 0.05f)) {
			bNitroOn = false;
		}
		// Cleared whenever nitro is off, so a later gas hold alone can't keep a key-started nitro
		// on.
		nitroHeldByGas &= bNitroOn;
		
		if (bNitroOn) {
			// Inside FixedUpdate, Time.deltaTime is the fixed step, so use is per second of play
			// whatever the step length.
			playerResources.SubtractFromNitro(NitroUsePerSecond * Time.deltaTime);
		}
		
		// The camera is told only on a change, not every step.
		if (bNitroOn != nitroWasOn && cameraNitroScript) {
			cameraNitroScript.ToggleNitroBlur(bNitroOn);
		}
	}
	
	//the bike model leans into turns (and kicks); the bike's rigidbody stays upright
	void LeanBikeModel() {
		float goalLean;
		if (bKnockedOffBike) {
			goalLean = 0f;
		}
		else if (Time.time < momentOfLastKickLean + KickedDuration) {
			goalLean = kickLeanGoal;
		}
		else {
			// The lean's sign is opposite the steer: full positive steer at
			// MinForwardSpeedForFullTurn or more gives -MaxCosmeticLean, the side a right kick
			// leans.
			goalLean = -inputScript.horizontal * MaxCosmeticLean * Mathf.Clamp01(Mathf.Abs(GetForwardSpeed()) / MinForwardSpeedForFullTurn);
		}
		
		// Each step closes CosmeticLeanLerp * deltaTime of the gap; with 6 and a 0.02 second step,
		// that is 12 percent.
		currentCosmeticBikeLean = Mathf.Lerp(currentCosmeticBikeLean, goalLean, CosmeticLeanLerp * Time.deltaTime);
		// Built from the stored upright rotation every step, so leans never pile up.
		bikeModel.localRotation = bikeModelUprightLocalRotation * Quaternion.Euler(0f, 0f, currentCosmeticBikeLean);
	}
	
	//leaning right is a negative roll about the bike's forward axis
	void StartKickLean(MeleeCombatScript.AttackSide side) {
		kickLeanGoal = side == MeleeCombatScript.AttackSide.RIGHT ? -KickLean : KickLean;
		momentOfLastKickLean = Time.time;
	}
	#endregion
	
	#region kicks
	//another rider kicked us toward kickSide: we're shoved that way, lean with it, and can't steer for a moment
	public void BikeKicked(Vector3 kickedDirection, MeleeCombatScript.AttackSide kickSide) {
		bKicked = true;
		momentOfLastKick = Time.time;
		// VelocityChange ignores mass and the direction is normalized, so every bike gets exactly
		// KickedSpeed along it.
		thisBikeRigidbody.AddForce(kickedDirection.normalized * KickedSpeed, ForceMode.VelocityChange);
		
		StartKickLean(kickSide);
	}
	
	//we kick toward kickSide: lean into it
	public void StartNewKickAttackBikeLean(MeleeCombatScript.AttackSide kickSide) {
		StartKickLean(kickSide);
	}
	#endregion
	
	#region falling off and respawning
	public IEnumerator FallOffBikeFromBeatDown() {
		yield return StartCoroutine(FallOffBikeAndRespawn(Vector3.zero));
	}
	
	//the explosion's force throws the bike; the rider is thrown up off it
	public IEnumerator FlyOffBikeFromExplosion() {
		yield return StartCoroutine(FallOffBikeAndRespawn(Vector3.up * ExplosionRiderThrowSpeed));
	}
	
	//runs on this bike (not on whatever knocked us off), so the respawn happens even if that's gone by then
	IEnumerator FallOffBikeAndRespawn(Vector3 riderPushVelocity) {
		// A second knock while already down is ignored, so one fall gives one respawn.
		if (bKnockedOffBike) {
			yield break;
		}
		
		//the rider goes limp and leaves the bike, which skids to a stop
		bKnockedOffBike = true;
		colliderFL.motorTorque = 0f;
		colliderRL.motorTorque = 0f;
		// The full brakes stay on because DriveFromInput is skipped while knocked off;
		// RespawnOnRoad releases them.
		colliderFL.brakeTorque = MaxBrakeTorque;
		colliderRL.brakeTorque = MaxBrakeTorque;
		ragDollControlScript.ActivateRagDoll(riderPushVelocity);
		
		yield return new WaitForSeconds(RespawnDelay);
		
		//a dead rider stays down
		if (actorReferences.HealthTrackerPrefab.GetIfAlive()) {
			RespawnOnRoad();
		}
	}
	
	//back on the bike, standing still on the road marker nearest to where we fell, facing along the road
	void RespawnOnRoad() {
		List<Vector3> roadMarkers = AIGameController.AIGameControllerScript.AIPathingRoadMarkers;
		int nearestMarkerIndex;
		Vector3 respawnPosition = AIGameController.AIGameControllerScript.GetClosestMarkerPosition(thisBikePosition, out nearestMarkerIndex);
		Vector3 roadDirection;
		// Faces the next marker; at the last marker, faces away from the one before it.
		if (nearestMarkerIndex + 1 < roadMarkers.Count) {
			roadDirection = roadMarkers[nearestMarkerIndex + 1] - respawnPosition;
		}
		else {
			roadDirection = respawnPosition - roadMarkers[nearestMarkerIndex - 1];
		}
		// Flattened so the bike respawns upright even on a slope.
		roadDirection.y = 0f;
		
		thisBikeTransform.position = respawnPosition;
		thisBikeTransform.rotation = Quaternion.LookRotation(roadDirection);
		thisBikeRigidbody.velocity = Vector3.zero;
		thisBikeRigidbody.angularVelocity = Vector3.zero;
		colliderFL.brakeTorque = 0f;
		colliderRL.brakeTorque = 0f;
		bInReverseGear = false;
		bKnockedOffBike = false;
		// Re-read at once so the AI and camera see the new spot before the next physics step.
		ReadBikeState();
		
		ragDollControlScript.DeactivateRagDoll();
		riderAnimScript.Respawn();
		if (cameraPivotScript) {
			cameraPivotScript.ActorRespawned();
		}
	}
	#endregion
	
	#region bikes we touch
	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.GetComponent<BikeScript>() && !bikeTransformsWeAreCurrentlyCollidingWith.Contains(collision.transform)) {
			// Only bikes go in, each transform once; OnCollisionExit takes it out again.
			bikeTransformsWeAreCurrentlyCollidingWith.Add(collision.transform);
		}
		
		//a crash: into a traffic car, or into something solid that isn't the ground and that no rigidbody carries (a rider's
		//bike, body and weapon all have one), losing CrashSpeed or more of our velocity (read before this physics step)
		int layer = collision.collider.gameObject.layer;
		// With a rigidbody, only the vehicle layers count (layer 5 tests bit 32 of the mask);
		// without one, anything but road and terrain counts.
		bool solid = collision.rigidbody ? (TagAndLayerHolder.LayerVehicleColliders & 1 << layer) != 0 : layer != LayerMask.NameToLayer("road") && layer != LayerMask.NameToLayer("Terrain");
		// Going 30 and bouncing straight back to 18 loses 12, a crash at CrashSpeed 10. Glancing
		// off at 28 loses 2 plus the sideways change.
		if (solid && !bKnockedOffBike && Time.time > momentOfLastCrash && (thisBikeRigidbody.velocity - thisBikeTransform.TransformDirection(thisBikeLocalVelocity)).magnitude >= CrashSpeed) {
			momentOfLastCrash = Time.time;		//one crash however many of its colliders we hit
			actorReferences.HealthTrackerPrefab.RemoveBikeCrashedHP();
			riderAnimScript.JostleInSeat();
		}
	}
	
	void OnCollisionExit(Collision collision) {
		bikeTransformsWeAreCurrentlyCollidingWith.Remove(collision.transform);
	}
	#endregion
}
