using UnityEngine;
using System.Collections.Generic;

//THIS is the script that determines the rotation of our camera.  Attach this to the camera pivot object.
//Checks our input rotation and rotates our camera around our player accordingly.
public class PlayerCameraPivotScript : PimpedMonoBehaviour {
	//------------------------------------------------DEBUG:-------------------------------------------------------
	bool boolDEBUG = false;
	float floatDEBUG1, floatDEBUG2;
	Texture2D textureDEBUG1;
	//-----------------------------------------------------------------------------------------------------------
	
	
							
	//  ***********************************************CAMERA PIVOT OBJECT PUBLIC VARs*************************************************
	public Transform associatedBike;										//this is the motorcycle that corresponds to this Player Camera
	private BikeScript bikeScript;
	private Transform playerCamera;
	[TooltipAttribute("Gets all the inputs associated with this character.  Also contains the variable that determines whetherthis character is AI-controlled.")]
	private InputManagerScript inputScript;									//we can get our inputs out of this guy
	[TooltipAttribute("This reference will get us access to the GunCombatScript")]
	public GameObject playerCombatObject;										//we get our weapon selection script from this object
	[TooltipAttribute("The script in charge of the depth of field effect.  We need a reference so we can shift the focus to the ragdoll, when we crash.")]
	public DepthOfFieldScatter depthOfFieldScript;								
	private WeaponSelectionScript myWeaponSelectScript;
	[TooltipAttribute("Should the global X and Z position (in world space) of this pivot object have a little lag rather than being rigid with the bike?")]
	public bool xAndzAxisPositionDelay = false;							//used in SettingPosition
	
	
	//aiming
	private float aimingRotationY;
	private float currentHorizontalAimingSensitivity;			//aiming sensitivity determines how quickly the crosshair needs to travel from one rotation to the next.  This way, the crosshair can be snappy when shooting nearby objects, and can be slow so the crosshair lands perfectly on the desired targets when shooting at objects at further distances.
	public float HorizontalAimingSensitivityStandard;
	
	private float aimingRotationX;
	private float currentVerticalAimingSensitivity;				//vertical sensitivity adjustment when in auto-aim mode
	public float VerticalAimingSensitivityStandard;
	
	
	public bool bAimConformToBikeRotationDelayDEBUG;
	
	[TooltipAttribute("When the player isn't holding a gun, should the camera always try to face the front of the bike?")]
	public bool bRecenterAimIfNoGunToggleDEBUG;
	[TooltipAttribute("When the player is not using a gun, and we want the camera auto-recenter to the bike's front, this value determines how strongly we snap forward")]
	public float NoGunAimRecenterLerp;
	
	private float currentConformToBikeRotationY;					//gets passed into lerps to make this camera piovot object conform a little with our bike rotations.
	private float currentConformToBikeRotationX;					//gets passed into lerps to make this camera piovot object conform a little with our bike rotations.
	
	
	
	private bool bCameraPaused;
	
	private Collider[] selfColliders;							//ignore these, because they're part of the player's body, player's bike, etc.
	private float MaxAutoAimCrossHairDist;				//when adjusting aim sensitivity based on how close our crosshair is to the nearest auto-aim target, this is the max distance that we can be from the auto aim target closed to our crosshair.
	public List<Transform> potentialAutoAimTargets = new List<Transform>();		//This list contains all of our autoaim triggers in our scene.  If our crosshairs are within 
																					//  a certain distance of one of these targets, we lower our sensitivity, etc.  This script has
																					//  no trigger overhead because we're already checking for triggers for our GUI.			
	private Transform closestAutoAimTarget;						//the auto-aim target that was closest to our crosshair the last time we checked
	[TooltipAttribute("How many pixels a potential target has to be from the screen position of our crosshair, before we stop autoaiming. This is the standard because it assumes a viewport width of 1280 for this camera")]
	public float MaxAutoAimCrossHairDistStandard = 200;			//same as max auto Aim, except this assumes our viewport width is 1280.  The actual max auto crosshair dist
																	//will be determined in SetupCameraPivotObject(), since the viewport width variable can only be gotten at runtime
	private Vector2 crossHairScreenPosition;					//this is the screen position of our crosshair, at the center of our camera's viewport
	[TooltipAttribute("Aim assist makes the camera rotation slow down when your crosshair is near a target.  This value can enhance that slowdown.")]
	public float AimAssistMultiplier = 1f;								//how much closeness to an auto targetadditional lowers your aiming sensitivity.  The close
																	//  crossHairDistPercent, which measures how close your crosshairs are to the closest target, gets divided by it.
	
	
	
	//falling/crashing/respawning behavior
	private Transform riderToFollowWhenCrashed;			//non-alive camera will drift to this guy (pelvis) when he's not alive.
	[TooltipAttribute("When our bike is in the air, we want to lower the pitch so we're pointing at the horizon.  The higher this number is, the stronger the pull will be.")]
	public float InAirRecenterPitchLerp = 0.05f;
	
	//bike is currently respawning: we should reposition our camera so it's behind our bike:
	private float MaxDistanceFromActorForRespawnLerp = 0.5f;		//this camera object should only reposition to the position it's ideally set in once away from its actor by a certain amount.  Otherwise, we could have constant jitters, which isn't good for the camera.				
	private float PositionLerpWhenRespawningFromCrash = 0.2f;			//using a world function to lerp our camera object to where it wants to be in tight lerps, we should be able to smoothly reposition our camera to where it needs to be after a crash
	private float RotationLerpWhenRespawningFromCrash = 0.1f;			//as above, for reposition the rotation
	
	//used to determine whether or not we should lerp to the position and angle of player when the bike respawns:
	private bool currentlyRepositioningCameraOnRespawn;		//if the bike respawns, this bool is true until the camera is close enough to its goal
	
	
	//our camera object is tightly lerping to its goalPos in world coordinates in lockstep with the bike
	private float currentYPosRelativeToBike;
	private float currentXPosRelativeToBike;
	private float currentZPosRelativeToBike;
	[TooltipAttribute("Should the vertical position of this pivot object have a little lag behind changing its value, rather than being rigid with the bike?")]
	public bool yAxisPositionDelay = true;
	[TooltipAttribute("The idea is that the vertical position of the camera pivot (which also dictates the line of sight of our guns) has a little bit of a delay rather than staying in perfect lockstep with the bike's position.  This means that the camera isn't constantly being jerked aroudn when the bike bounces on the ground or on its own suspension.")]
	public float pivotYaxisPosLerp = 0.05f;
	[TooltipAttribute("The idea is that the horizontal position of the camera pivot (which also dictates the line of sight of our guns) has a little bit of a delay rather than staying in perfect lockstep with the bike's position.  This means that the camera isn't constantly being jerked aroudn when the bike ")]
	public float pivotXandZaxisPosLerp = 0.05f;
	[TooltipAttribute("How tightly our camera will stick to our bike when it's crashed and (presumably) flying through the air.")]
	public float PositionLerpWhenCrashed = 0.8f;					//if our bike is knocked from its wheels, hovering in the air, in between wait periods as our riders are getting ready to exit the bike, what lerp speed should the camera use to track it's goalPos (which corresponds to the current rider's pelvis.
	[TooltipAttribute("How tightly our camera will attempt to rotate so that it's looking at the bike, when the bike is crashed (riderless).")]
	public float RotationLerpWhenCrashed = 0.5f;					//if our bike is knocked from its wheels, hovering in the air, in between wait periods as our riders are getting ready to exit the bike, we need a rotation lerp speed for our camera
	[TooltipAttribute("How quickly our camera pivot object responds to changes in the bike's horizontal rotation.  Higher number means that it will try respond to changes in the bike's rotation faster.")]
	public float BikeYawConformLerp = 2.6f;							//tells us how quickly our camera object responds to changes in our motorcycle's yaw
	[TooltipAttribute("How quickly our camera pivot object responds to changes in the bike's vertical rotation.  Higher number means that it will try respond to changes in the bike's rotation faster.")]
	public float BikePitchConformLerp = 2f;							//tells us how quickly our camera object responds to changes in our motorcycle's pitch
	//variable will determine how far above the bike our camera should hover:
	float GoalDistanceAboveActor = 0.9f;
	
	
	
	
	public void SetRiderReference(Transform myRiderToFollowWhenCrashed) {
		riderToFollowWhenCrashed = myRiderToFollowWhenCrashed;
	}
	
	public void SetSelfColliders(Collider[] playerSelfColliders) {
		selfColliders = playerSelfColliders;
	}
	
	
	
	
	
	
	/// <summary>
	/// SetPlayerCamera and the inspector references must be in place first, since this reads
	/// playerCamera, associatedBike and playerCombatObject.
	/// </summary>
	public void SetupCameraPivotObject() {
		
		SetupReferences();
		
		
		
		
		
		//set our current crosshair according to the width of our viewport, so we stay consistent across different screen resolutions:
		MaxAutoAimCrossHairDist = MaxAutoAimCrossHairDistStandard * (playerCamera.camera.pixelWidth / 1280f);
		
		
		// The auto-aim radius above scales with viewport width. Example: the 200 standard becomes
		// 300 at 1920 pixels and 100 at 640. Both it and the crosshair position are computed once,
		// so a later resize does not update them.
		DetermineCrossHairScreenPos();								//needs player camera to run, so must be run after ititting player camera via SetPlayerCamera function.
		
		// After this the pivot no longer inherits the bike's transform. FixedUpdate moves it
		// instead.
		Deparent();
		
		//ALways start ouR pivot object rotated towards our motorcycle:
		this.transform.rotation = Quaternion.Euler(associatedBike.rotation.eulerAngles.x, associatedBike.rotation.eulerAngles.y, 0);
		// Roll is dropped. The conform angles start equal to the bike's, so the first lerps do not
		// swing.
		currentConformToBikeRotationX = this.transform.rotation.eulerAngles.x;
		currentConformToBikeRotationY = this.transform.rotation.eulerAngles.y;
		
		
		if (!yAxisPositionDelay) {
			Debug.Log("WARNING!!! The verticle displacement delay on object " + this.gameObject.name + " is off!!! Are you sure you want this??", this.gameObject);
		}
	}
	
	/// <summary>
	/// associatedBike must carry both BikeScript and InputManagerScript.
	/// </summary>
	private void SetupReferences() {
		bikeScript = associatedBike.GetComponent<BikeScript>();
		
		inputScript = associatedBike.gameObject.GetComponent<InputManagerScript>();
		myWeaponSelectScript = playerCombatObject.GetComponent<WeaponSelectionScript>();
	}
	
	//converts our 2D position on the viewport to a normal 2D position on our screen
	public void DetermineCrossHairScreenPos() {
		Camera activeCamera = playerCamera.camera;
		// pixelRect has a bottom-left origin. y is flipped with Screen.height, matching the flip
		// applied to targets in DetermineClosestTargetToCrossHair. Example: a full 1280x720 camera
		// gives (640, 360).
		crossHairScreenPosition = new Vector2(activeCamera.pixelRect.x + (activeCamera.pixelWidth / 2), Screen.height - activeCamera.pixelRect.y - (activeCamera.pixelHeight / 2));
	}
	
	//the camera pivot object starts out as a child of its associated bike in the hierarchy.
	//Detach it, and prefix its name with the bike's name.
	private void Deparent() {
		// Renames only when there is a parent, so a second call does not add the prefix twice.
		if (this.transform.parent) {
			this.gameObject.name = this.transform.parent.gameObject.name + "-" + this.gameObject.name;
			this.transform.parent = null;
		}
	}
	
	public void SnapCameraPivotObjectToGoalPos() {
		
		// Jumps straight to the goal, skipping the Y and XZ position delays.
		this.transform.position = new Vector3(associatedBike.position.x, associatedBike.position.y + GoalDistanceAboveActor, associatedBike.position.z);
		
		// aimingRotationX/Y are not reset, so the next FixedUpdate adds the player's aim offset
		// back on top of this rotation.
		this.transform.rotation = Quaternion.Euler(associatedBike.rotation.eulerAngles.x, associatedBike.rotation.eulerAngles.y, 0);
		currentConformToBikeRotationX = this.transform.rotation.eulerAngles.x;
		currentConformToBikeRotationY = this.transform.rotation.eulerAngles.y;
	}
	
	
	
	
	
	
	void Update() {
		
		//depth of field effect switches focus depending on whether we're crashed:
		if (!bikeScript.bKnockedOffBike) {
			// riderToFollowWhenCrashed must have been set through SetRiderReference before the
			// bike is knocked off.
			depthOfFieldScript.focalTransform = associatedBike;
		}
		else {
			depthOfFieldScript.focalTransform = riderToFollowWhenCrashed;
		}
		
		
		
		if (currentlyRepositioningCameraOnRespawn) {
			// Only clears the flag. The catch-up movement itself runs in FixedUpdate.
			CheckIfCameraPivotObjCaughtUpAfterRespawn();
		}
		
		
		// Runs every frame, so FixedUpdate uses the latest sensitivities.
		AimAssistSensitivityAdjust();
	}
	
	
	
	//camera behind the actor starts repositioning when he respawns.  We lerp it until we're close enough to 
	//the player that we can just stop repositioning it with the lerps:
	private void CheckIfCameraPivotObjCaughtUpAfterRespawn() {
		// The goal point is the same as in SnapCameraPivotObjectToGoalPos. With the defaults,
		// catch-up ends within 0.5 units of the point 0.9 above the bike.
		if (Vector3.Distance(transform.position, (associatedBike.position + new Vector3(0, GoalDistanceAboveActor, 0))) < MaxDistanceFromActorForRespawnLerp) {
			currentlyRepositioningCameraOnRespawn = false;
		}
	}
	
	
	
	void FixedUpdate() {
		
		//if we're KO-ed, we cross-fade from our normal camera position to one circling the ragdoll of our actor:
		if (bikeScript.bKnockedOffBike) {
			SetCameraPivotObjectPositionBikeCrashed();
			SetCameraPivotObjectRotationBikeCrashed();
		}
		//our bike just respawned, so we catch our camera up with it:
		else if (currentlyRepositioningCameraOnRespawn) {
			// Position lerps toward the bike while rotation takes the normal riding path.
			SetCameraPivotObjectPositionAndRotationBikeRespawning();
			SetCameraPivotObjectRotationBikeNotCrashed();
		}
		//our player is alive and well, which means the motorcycle is on its wheels. we're representing camera goal rotation every frame:
		else {
			SetCameraPivotObjectPositionBikeNotCrashed();
			SetCameraPivotObjectRotationBikeNotCrashed();
		}
	}
	
	
	//aiming sensitivity is determined first by how close our crosshair is to an "auto-lock" target, and then by how hard the player is clicking on the analog stick.  Hard
	//input rotations should yield in faster rotations anyway, so we want to have the sensitivity based on mouse movement be less than when aiming to an auto-lock target.
	private void AimAssistSensitivityAdjust() {
		
		//if our selected weapon is not a projectile weapon	OR there are no auto-lock targets nearby, use the standard horizontal and vertical sensitivity:
		//current sensitivities dictate the speed of the crosshair when we use a weapon.
		if (!(myWeaponSelectScript.GetCurrentSelectedWeapon() is ProjectileWeapon) || potentialAutoAimTargets.Count == 0) {
			// This branch also covers an empty target list, so DetermineClosestTargetToCrossHair
			// is only called when targets exist.
			currentHorizontalAimingSensitivity = HorizontalAimingSensitivityStandard;
			currentVerticalAimingSensitivity = VerticalAimingSensitivityStandard;
		}
		//if our selected weapon is a projectile weapon AND there are auto-aim targets nearby:
		else {
			//crossHairDistToClosestTarget tells us how close the closest target is to our crosshair.  If it's at max range, it's
			//at 100% distance; if it's right on top of our crosshair, it's at 0 distance:
			float crossHairDistToClosestTarget = DetermineClosestTargetToCrossHair();
			floatDEBUG1 = crossHairDistToClosestTarget;
			
			//because we need this percentage to decline as we get close to an auto-aim target, we have to invert our percentages:
			float differenceFrom100PercentHorizontal = (1f - (Mathf.Clamp(crossHairDistToClosestTarget / MaxAutoAimCrossHairDist / AimAssistMultiplier, 0, 1))) * (1f - Mathf.Abs(inputScript.horizontalCamera));
			// A larger AimAssistMultiplier widens the slow-down range. Example: with 2 and a 200
			// px max, a target 300 px away still gives 0.25 closeness.
			float differenceFrom100PercentVertical = (1f - (Mathf.Clamp(crossHairDistToClosestTarget / MaxAutoAimCrossHairDist / AimAssistMultiplier, 0, 1))) * (1f - Mathf.Abs(inputScript.verticalCamera));
			
			
			
			// Sensitivity = standard × (1 − closeness × (1 − |stick|)). Example: standard 2, max
			// 200, multiplier 1, a target 50 px away and the stick at 0.2 give closeness 0.75,
			// times 0.8 = 0.6, so sensitivity is 2 − 1.2 = 0.8. Full stick deflection, or a target
			// at or past the max, restores the standard value.
			currentHorizontalAimingSensitivity = HorizontalAimingSensitivityStandard - (HorizontalAimingSensitivityStandard * differenceFrom100PercentHorizontal);
			currentVerticalAimingSensitivity = VerticalAimingSensitivityStandard - (VerticalAimingSensitivityStandard * differenceFrom100PercentVertical);
		}
		
		
		
		
		
	}
	
	//compares all the distances to  autoAim targets to see what the closest one is to our crosshair.
	public float DetermineClosestTargetToCrossHair() {
		// Sentinel larger than any on-screen distance. With an empty list it is returned unchanged
		// and closestAutoAimTarget keeps its old value.
		float closestCrossHairDistance = 99999f;
		
		foreach (Transform currentTarget in potentialAutoAimTargets) {
			// Targets behind the camera are not filtered out here.
			Vector3 autoTargetScreenPos = playerCamera.camera.WorldToScreenPoint(currentTarget.position);
			
			//the crossHairScreenPos is calculated once at the start of the script, but remember that if the screen gets resized, 
			//  crossHairScreenPos will remain constant
			//also note that the y coordinate flips when we convert from 3D to 2D:
			float crossHairDistance = Vector2.Distance(crossHairScreenPosition, new Vector2(autoTargetScreenPos.x, Screen.height - autoTargetScreenPos.y));
			
			// Strict less-than keeps the first of equally close targets.
			if (crossHairDistance < closestCrossHairDistance) {
				closestCrossHairDistance = crossHairDistance;
				closestAutoAimTarget = currentTarget;
			}
		}
		
		
		return closestCrossHairDistance;
	}
	
	public Transform GetClosestTargetToCrossHair() {
		return closestAutoAimTarget;
	}
	
	
	
	
	//sets this object to eyelevel with the actor, so the actor can look down the sights of his gun.
	//this object follows his rotation as he turns.
	private void SetCameraPivotObjectPositionBikeNotCrashed() {
		if (yAxisPositionDelay) {
			// The lerp factor is per physics step. With 0.05, each step closes 5% of the remaining
			// vertical gap, so bounces are smoothed rather than followed.
			currentYPosRelativeToBike = Mathf.Lerp(this.transform.position.y, associatedBike.position.y + GoalDistanceAboveActor, pivotYaxisPosLerp);
		}
		else {
			currentYPosRelativeToBike = associatedBike.position.y + GoalDistanceAboveActor;
		}
		
		if (xAndzAxisPositionDelay) {
			currentXPosRelativeToBike = Mathf.Lerp(this.transform.position.x, associatedBike.position.x, pivotXandZaxisPosLerp);
			currentZPosRelativeToBike = Mathf.Lerp(this.transform.position.z, associatedBike.position.z, pivotXandZaxisPosLerp);
		}
		else {
			currentXPosRelativeToBike = associatedBike.position.x;
			currentZPosRelativeToBike = associatedBike.position.z;
		}

		this.transform.position = new Vector3(currentXPosRelativeToBike, currentYPosRelativeToBike, currentZPosRelativeToBike);
		// Needs a Rigidbody on both this object and the bike.
		rigidbody.velocity = associatedBike.rigidbody.velocity;

	}
	
	
	//we base our current rotation on how much the player is turning his analog stick
	//aimingRotation gets animated by our bike function, which ensures that the camera isn't lost behind our actor.
	private void SetCameraPivotObjectRotationBikeNotCrashed() {
		// Aim offsets accumulate every step and are not clamped here.
		aimingRotationY += (inputScript.horizontalCamera * currentHorizontalAimingSensitivity);
		aimingRotationX += (inputScript.verticalCamera * currentVerticalAimingSensitivity);
		
		
		//so our camera object conforms with our bike's rotation.
		if (bikeScript.GetIfBikeInAirForAwhile()) {
			// In the air, this replaces both the no-gun recenter and the conform update, so the
			// conform angles keep their last values.
			MovePivotObjPitchTowardHorizon();
		}
		else {
			if (!(myWeaponSelectScript.GetCurrentSelectedWeapon() is ProjectileWeapon) && bRecenterAimIfNoGunToggleDEBUG) {
				RecenterPivotObject();
			}

			
			//full conformation with the bike might not be aesthetically pleasing, so we have the option to not use it:
			if (bAimConformToBikeRotationDelayDEBUG) { 
				// Scaled by deltaTime. With 2.6 and a 0.02 step, each step closes about 5% of the
				// yaw gap. LerpAngle takes the short way across 0/360.
				currentConformToBikeRotationY = Mathf.LerpAngle(currentConformToBikeRotationY, associatedBike.rotation.eulerAngles.y, BikeYawConformLerp * Time.deltaTime);
				currentConformToBikeRotationX = Mathf.LerpAngle(currentConformToBikeRotationX, associatedBike.rotation.eulerAngles.x, BikePitchConformLerp * Time.deltaTime);
			}
			//free from conformation, which might look weird in certain aspects:
			else {
				currentConformToBikeRotationY = associatedBike.rotation.eulerAngles.y;
				currentConformToBikeRotationX = associatedBike.rotation.eulerAngles.x;
			}
			
			
			
			
		}
		
		
		// The player's aim offset is added on top of the bike-following angle. Roll is always
		// zero.
		float finalYAxisRotation = aimingRotationY + currentConformToBikeRotationY;
		float finalXAxisRotation = aimingRotationX + currentConformToBikeRotationX;
		
		this.transform.rotation = Quaternion.Euler(new Vector3(finalXAxisRotation, finalYAxisRotation, 0));
	}

	
	
	
	//when our bike is in the air, our aiming pitch should decay toward zero over time, so when the player lands in the air, he's facing the horizon.
	private void MovePivotObjPitchTowardHorizon() {
		// Signed shortest angle, in −180..180, from the current pitch to level. Example: a pitch
		// of 350 gives 10, and 10 gives −10.
		float DeltaAngleFromHorizon = Mathf.DeltaAngle(this.transform.rotation.eulerAngles.x, 0);
		
		// Not scaled by time, so the pull depends on the physics step rate.
		aimingRotationX = Mathf.Lerp(aimingRotationX, DeltaAngleFromHorizon, InAirRecenterPitchLerp);
	}
	
	//no gun? move aiming rotations toward zero:
	private void RecenterPivotObject() {
		//fast movement until we're close to zero,
		//then slower movement as we get close to zero:
		if (Mathf.DeltaAngle(aimingRotationY, 0) < -0.4f) {
			// Outside ±0.4°, the angle moves at a constant 40 × NoGunAimRecenterLerp degrees per
			// second. Inside that band it eases in. Example: a value of 1 turns 40 degrees per
			// second.
			aimingRotationY -= NoGunAimRecenterLerp * 40 * Time.deltaTime;
		}
		else if (Mathf.DeltaAngle(aimingRotationY, 0) > 0.4f) {
			aimingRotationY += NoGunAimRecenterLerp * 40 * Time.deltaTime;
		}
		else {
			aimingRotationY = Mathf.LerpAngle(aimingRotationY, 0, NoGunAimRecenterLerp * Time.deltaTime);
		}
		
		if (Mathf.DeltaAngle(aimingRotationX, 0) < -0.4f) {
			aimingRotationX -= NoGunAimRecenterLerp * 40 * Time.deltaTime;
		}
		else if (Mathf.DeltaAngle(aimingRotationX, 0) > 0.4f) {
			aimingRotationX += NoGunAimRecenterLerp * 40 * Time.deltaTime;
		}
		else {
			aimingRotationX = Mathf.LerpAngle(aimingRotationX, 0, NoGunAimRecenterLerp * Time.deltaTime);
		}
	}
	
	//catch our camera up with our actor after he respawns:
	private void SetCameraPivotObjectPositionAndRotationBikeRespawning() {
		//position is a bit more complicated because we want to lerp to our bike:
		this.transform.position = Vector3.Lerp(this.transform.position, associatedBike.position + new Vector3(0, GoalDistanceAboveActor, 0), PositionLerpWhenRespawningFromCrash);
		// Only position catches up here. The caller handles rotation.
		rigidbody.velocity = associatedBike.rigidbody.velocity;
	}
	
	
	//sets this object to hover over the pelvis ragdoll of the actor, so the player can watch in slowmotion.
	private void SetCameraPivotObjectPositionBikeCrashed() {
		rigidbody.velocity = Vector3.zero;		//we don't want our pivot object rotating in weird directions when the player rotates.  We only want it going to where the player is so this camera can track him.
		// With 0.8, the pivot covers 80% of the gap to the rider each physics step.
		this.transform.position = Vector3.Lerp(this.transform.position, this.riderToFollowWhenCrashed.transform.position, PositionLerpWhenCrashed);
	}
	//when our bike is destroyed, rotate our camera pivot observing point toward the pelvis of our rider
	private void SetCameraPivotObjectRotationBikeCrashed() {
		Quaternion slowLookAngles = Quaternion.LookRotation (riderToFollowWhenCrashed.position - this.transform.position);
		// With 0.5, each step turns halfway toward facing the rider.
		this.transform.rotation = Quaternion.Slerp(this.transform.rotation, slowLookAngles, RotationLerpWhenCrashed);
	}
	
	
	//our aim assist trigger (on this object, reaching forward along our line of sight) passes on what enters and leaves it:
	void OnTriggerEnter(Collider other) {
		NewAutoAimTarget(other);
	}
	
	void OnTriggerExit(Collider other) {
		RemoveAutoAimTarget(other);
	}
	
	//new collider has entered our projectile weapon's trigger collider.  Does it have the auto-aim target tag?  If so, add it and the player camera will lerp toward it:
	public void NewAutoAimTarget(Collider newColliderInRange) {
		// The tag must be on the collider's own GameObject, not on a parent.
		if (newColliderInRange.gameObject.GetComponent<TAGAimAssistTarget>()) {
			
			// Two tagged colliders on one GameObject add its transform twice.
			if (!RRStaticFunctions.IsValueInArray(selfColliders, newColliderInRange)) {//any new UNIQUE (i.e. not provided explicitly in Self Colliders) targets added to the list 
				potentialAutoAimTargets.Add(newColliderInRange.transform);			//	will be used to make our crosshair again.
			}
			
		}
	}
	
	//something left our aim assist trigger.  Remove it from the lerp targets if it has the appropriate tag:
	public void RemoveAutoAimTarget(Collider colliderToRemove) {
		
		if (colliderToRemove.gameObject.GetComponent<TAGAimAssistTarget>()) {
			// List.Remove drops one occurrence, so each exit undoes one enter.
			potentialAutoAimTargets.Remove(colliderToRemove.transform);
		}
	}
	
	
	public void SetPlayerCamera(Transform myCamera) {
		playerCamera = myCamera;
	}
	
	//when our actor respawns, we set this reposition our camera object right away so it's not pointing at thin air:
	public void ActorRespawned() {
		
		// FixedUpdate lerps toward the bike, and Update clears this flag once the pivot is within
		// MaxDistanceFromActorForRespawnLerp.
		currentlyRepositioningCameraOnRespawn = true;
	}
	
	
}
