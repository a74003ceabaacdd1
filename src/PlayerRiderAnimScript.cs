using UnityEngine;
using System.Collections;

public class PlayerRiderAnimScript : PimpedMonoBehaviour {
	
	int intDEBUG1;
	string stringDEBUG1;
	string[] stringArrayDEBUG1 = null;
	
	float floatDEBUG1 = 0.0f;
	float floatDEBUG2 = 0.0f;
	
	bool bHeadTurnToggleDEBUG = false;
	
	// reference to the bike script (We need it to get our speed)
	BikeScript myBike;
	
	ActorReferencesScript actorReferences;
	
	// reference to our camera movement script
	Transform cameraPivotObj;
	
	// reference to our melee combat component
	MeleeCombatScript myMeleeCombatScript = null;
	WeaponSelectionScript myWeaponSelectionScript = null;
	
	// reference to the target that we're pointing our head at
	Transform thingToPointHeadAt;
	
	// reference to the thing that will tell us our lean-pose
	InputManagerScript inputScript;
	
	// our rider's animator
	public Animator myAnimator;
	
	[Tooltip("If this is true, our rider will change pose based on the way that he's leaning (left joystick X axis)")]
	public bool allowLeaningPoses = false;
	
	[Tooltip("How far we'll lean, based on the tilt of our bike.  If this value is 1, we'll hit max lean when the bike is leaned 100% (roughly 45 degree angle).  If it's 2,we'll hit max lean when the bike is only leaned 50%, and so on.")]
	public float LeaningMultiplier = 1.0f;
	
	[Tooltip("This value determines how quickly we'll allow our rider's leaning pose to change.  So if the rider seems to be snapping to a new leaning pose, lower this value.  It will be multipliedby Time.deltaTime. Don't forget!")]
	public float LeaningLerpMagnitude = 2.0f;
	
	int delayInputParameterResetForXUpdates = 0;
	float currentLeanValue = 0.0f;
	
	bool boolDEBUG1 = false;
	
	public float headTiltAccelLerp = 0.1f;
	float headTiltSpeed;
	
	/// <summary>
	/// These hashes are built from full "Layer.State" paths and only match if the animator
	/// controller uses these exact names.
	/// </summary>
	static int kickLState = Animator.StringToHash("Animations.Kick_Left");
	static int kickRState = Animator.StringToHash("Animations.Kick_Right");
	
	static int blockLInitState = Animator.StringToHash ("Animations.Block_L_Init");
	static int blockRInitState = Animator.StringToHash ("Animations.Block_R_Init");
	
	// ---- string parameter names for animator controller
	// the name of the Animator parameter used to control our driving pose
	string bikeSpeedParm = "BikeSpeed";
	
	// the name of the Animator parameter used to control if we're attacking on our right side
	string rightSideParm = "RightSide";
	
	// the name of the Animator parameter used to control if we're attacking on our left side
	string leftSideParm = "LeftSide";
	
	// the name of the Animator parameter used to trigger a kick attack
	string kickParm = "Kick";
	static string KickLeftStringName = "Kick_Left";
	static string KickRightStringName = "Kick_Right";
	
	// the name of the Animator parameter used to trigger an attack
	string lowAttackParm = "LowAttack";
	
	// the name of the Animator parameter used to trigger an attack
	string highAttackParm = "HighAttack";
	
	// the name of the Animator parameter used to trigger a deflect
	string deflectParm = "Deflect";
	
	// the name of the Animator parameter that determines how fast our attacks will swing
	string fastWeaponParm = "FastWeapon";
	string slowWeaponParm = "SlowWeapon";
	string verySlowWeaponParm = "VerySlowWeapon";
	
	// the name of the Animator parameter that is used to trigger the animations of us holding the weapon ready to throw it
	string holdDroppableParm = "HoldDroppable";
	
	// the name of the Animator parameter that is used to trigger the animations of us throwing the droppable weapon after we've pressed the attack button
	string dropDroppableParm = "DropDroppable";
	
	// the name of the Animator parameter that is used to trigger the animations that attach our sticky bomb to a target surface
	string attachStickyBombParm = "AttachStickyBomb";
	
	// the name of the Animator parameter used to turn our driving pose from leaning left to leaning right
	string horizontalParm = "Horizontal";
	
	// the name of the Animator parameter used to control what kind of hit animation we'll play when an attack connects with our head
	string attackedHeadParm = "AttackedHead";
	
	// the name of the Animator parameter used to control what kind of hit animation we'll play when an attack connects with our body
	string attackedBodyParm = "AttackedBody";
	
	// the name of the Animator parameter used to trigger the animation activated when the rider is kicked
	string kickedParm = "Kicked";
	
	// the name of the Animator parameter used to trigger the jostle forward animation
	string jostleForwardParm = "JostleForward";
	
	// the name of the Animator parameter used to trigger the animation activated when the rider has deflected an attack
	string deflectedParm = "AttackDeflected";
		
	// the name of the Animator parameter used to trigger the animation of the enemy returning from respawn
	string respawnParm = "Respawn";
	
	// the name of the Animator parameter used to trigger the animations played when switching weapons
	string switchWeaponParm = "SwitchWeapon";
	
	// the name of the Animator parameter used to control the speed multiplier for the melee attack anim speed we're in right now
	string meleeAttackAnimSpeedParm = "MeleeAttackAnimSpeed";
	
	// animator parms for our gun
	string gunSelectedParm = "GunSelected";
	string gunAimXParm = "AimX";
	string gunAimYParm = "AimY";
	string AimOnLeftHemiParm = "AimOnLeftHemi";
	// ----
	
	
	// ============= animator setters ================ //
	// sets our input manager after levelstart
	public void SetInputManager(InputManagerScript inputManager){
		this.inputScript = inputManager;
	}
	
	// sets our melee combat script after levelstart
	public void SetMeleeCombatScript(MeleeCombatScript meleeCombat){
		// Every call starts another look-at polling loop, so calling it twice runs two loops.
		this.myMeleeCombatScript = meleeCombat;		
		
		//start the couroutine for doing a simple check for the closest target
		StartCoroutine(UpdateLookAtTarget());
	}
	
	// sets our bike script after level start
	public void SetBikeScript(BikeScript bike){
		// The bike must carry an ActorReferencesScript. actorReferences has to be assigned before
		// SetWeaponSelectionScript reads it.
		actorReferences = bike.GetComponent<ActorReferencesScript>();
		this.myBike = bike;
		
		SetWeaponSelectionScript();
	}
	
	void SetWeaponSelectionScript(){
		myWeaponSelectionScript = actorReferences.myWeaponSelectionScript;
	}
	
	// sets our camera pivot after levelstart
	public void SetCameraPivotObj(Transform cameraPivObj){
		this.cameraPivotObj = cameraPivObj;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Polls the closest target once a second rather than every frame. The loop has no exit and
	/// ends only when Unity stops the coroutine.
	/// </summary>
	IEnumerator UpdateLookAtTarget(){
		while(true){
			this.thingToPointHeadAt = this.myMeleeCombatScript.GetClosestPotentialTarget();
			
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		SetDrivingPose();
		
		// GetBool is checked first, so inputScript is only read while a gun is selected. AI riders
		// never get aim values from this method.
		if(myAnimator.GetBool(gunSelectedParm) && inputScript.inputDevice != InputManagerScript.EnumInputDevice.AI){
			SetGunAimDirection();
		}
	}
	
	void SetDrivingPose(){
		if(this.myBike != null){
			
			// if the bike is not in our view, bail
			if(!myBike.isInViewOfCamera){
				// When the bike is off camera, the speed and lean parameters are not updated and
				// keep their last values.
				return;
			}
			
			//first set our speed so we can transition between pedalling anims
			float velocity = this.myBike.rigidbody.velocity.magnitude;
			// Speed is scaled down for the blend. Example: 20 m/s gives a BikeSpeed of 2.0.
			myAnimator.SetFloat(this.bikeSpeedParm, velocity * 0.10f);
			
			//----- determine our lean ------//
			if(allowLeaningPoses){
				SetDriverLean();
			}
		}
	}
	
	//determine how our driver will lean, if at all
	void SetDriverLean(){
		// This moves toward the negated cosmetic lean by LeaningLerpMagnitude * deltaTime of the
		// remaining gap each frame. Example: 2 * 0.016 closes about 3% of the gap per frame.
		currentLeanValue = Mathf.Lerp(currentLeanValue, -this.myBike.currentCosmeticBikeLean, LeaningLerpMagnitude * Time.deltaTime);
		// The multiplier is applied after smoothing, so currentLeanValue itself stays unscaled.
		myAnimator.SetFloat(this.horizontalParm, currentLeanValue * LeaningMultiplier);
	}
	
	void SetHeadRotation(){
		//set our head rotation
		boolDEBUG1 = false;
		// The weight uses last frame's headTiltSpeed. It drifts toward 1 while a target exists and
		// toward 0 without one.
		myAnimator.SetLookAtWeight(this.headTiltSpeed); //this lerps so we don't immediately turn our head, there's a nice delay
		if(this.thingToPointHeadAt){
			headTiltSpeed = Mathf.Lerp(headTiltSpeed, 1, Time.deltaTime * this.headTiltAccelLerp);
			// The look point is 1 unit above the target's pivot.
			myAnimator.SetLookAtPosition(this.thingToPointHeadAt.position + new Vector3(0,1,0));
			boolDEBUG1 = true;
		} else {
			headTiltSpeed = Mathf.Lerp(headTiltSpeed, 0, Time.deltaTime * this.headTiltAccelLerp);
		}
	}
	
	// triggers the animation of switching weapons
	public void SwitchWeapon(){
		myAnimator.SetTrigger(switchWeaponParm);
	}
	
	// triggers the animation of respawning after a dead cycle, must be called after RespawnRider has been called on ModelStanceScript
	public void Respawn(){
		myAnimator.SetTrigger(this.respawnParm);
	}
	
	// ==================== ANIMATIONS ==================== //
	// ------------------ GUN ----------------//
	void SetGunAimDirection(){
		
		// set the animator's variable that keeps track of which hemisphere of aiming our gun is
		float deltaRotationDEBUG= Mathf.DeltaAngle( this.myBike.transform.rotation.eulerAngles.y , this.cameraPivotObj.rotation.eulerAngles.y);
		// DeltaAngle returns the signed shortest difference, between -180 and 180 degrees, between
		// the bike and the camera pivot.
		float deltaVerticalRotationDEBUG= Mathf.DeltaAngle( this.myBike.transform.rotation.eulerAngles.x , this.cameraPivotObj.rotation.eulerAngles.x);
		
		floatDEBUG1 = deltaVerticalRotationDEBUG;
		
		float gunAimX;
		// A negative yaw difference means the left hemisphere, and that side is passed only
		// through the AimOnLeftHemi bool. AimX uses the same formula on both sides: 0 deg gives 1,
		// 30 gives 0.667, 90 gives 0, 135 gives -0.5, 180 gives -1.
		if( Mathf.Sign(deltaRotationDEBUG) == -1){
			myAnimator.SetBool(AimOnLeftHemiParm, true);
			
			if(Mathf.Abs(deltaRotationDEBUG)<90){
				gunAimX = 1.0f - Mathf.Abs(deltaRotationDEBUG)/90;
			} else {
				gunAimX = ((Mathf.Abs(deltaRotationDEBUG)-90.0f)/90 ) *-1 ;
			}
			
		} else {
			myAnimator.SetBool(AimOnLeftHemiParm, false);
			
			if(Mathf.Abs(deltaRotationDEBUG)<90){
				gunAimX = 1.0f - Mathf.Abs(deltaRotationDEBUG)/90;
			} else {
				gunAimX = ((Mathf.Abs(deltaRotationDEBUG)-90.0f)/90 ) *-1 ;
			}
		}
		
		myAnimator.SetFloat(gunAimXParm, gunAimX);
		
		
		float gunAimY = 0;
		// The sign is inverted for Y. A +45 degree pitch difference gives -0.5 and -45 gives 0.5.
		if(Mathf.Sign(deltaVerticalRotationDEBUG) == 1){
			gunAimY = (-1) * (Mathf.Abs(deltaVerticalRotationDEBUG)/90);
		} else {
			gunAimY = (Mathf.Abs(deltaVerticalRotationDEBUG)/90);
		}
		
		myAnimator.SetFloat(gunAimYParm, gunAimY);
	}
	
	public void GunSelected(bool isGunSelected){
		myAnimator.SetBool(gunSelectedParm, isGunSelected);
	}
	
	// ------------------ "HOLD WEAPON" ----------------//
	// Make the rider play the animations to hold his current droppable weapon.  He will cock back his arm to throw it once the animations are complete.
	public void HoldDroppableWeaponRight(){
		// The action trigger and the side trigger are set together; the controller reads both to
		// pick the left or right version.
		myAnimator.SetTrigger(holdDroppableParm);
		myAnimator.SetTrigger(rightSideParm);
	}
	// Make the rider play the animations to hold his current droppable weapon.  He will cock back his arm to throw it once the animations are complete.
	public void HoldDroppableWeaponLeft(){
		myAnimator.SetTrigger(holdDroppableParm);
		myAnimator.SetTrigger(leftSideParm);
	}
	
	// ------------------ "DROP WEAPON" ----------------//
	// Make the rider let go of his current droppable weapon.  He is assumed to have been holding a weapon, otherwise this will do nothing
	// since the only way to activate this animation is to be in a "hold weapon" animation state
	public void LetGoOfDroppableWeapon(){
		myAnimator.SetTrigger(dropDroppableParm);
	}
		
	// ------------------ "ATTACH STICKY BOMB"	/ TOSS PROXIMITY MINE ------------- //
	// Make the rider play the animations usually involved when attaching a sticky bomb to the target.
	public void AttachStickyBombRight(){
		myAnimator.SetTrigger(attachStickyBombParm);	
		myAnimator.SetTrigger(rightSideParm);
	}
	
	// Make the rider play the animations usually involved when attaching a sticky bomb to the target
	public void AttachStickyBombLeft(){
		myAnimator.SetTrigger(attachStickyBombParm);	
		myAnimator.SetTrigger(leftSideParm);
	}
	
	
	// ------------------ SINGLE ATTACK ----------------//
	// throws a low attack with your left hand
	public void LowAttackLeft (MeleeWeapon.MeleeWeaponAttackSpeed currentWeaponSpeedCategory)
	{
		myAnimator.SetTrigger (lowAttackParm);
		myAnimator.SetTrigger (leftSideParm);
		// The speed trigger is set after the action and side triggers, so all three are pending in
		// the same frame.
		this.SetAppropriateSpeedTrigger(currentWeaponSpeedCategory);
	}
	
	// throws a low attack with your right hand
	public void LowAttackRight (MeleeWeapon.MeleeWeaponAttackSpeed currentWeaponSpeedCategory)
	{
		myAnimator.SetTrigger (lowAttackParm);
		myAnimator.SetTrigger (rightSideParm);
		this.SetAppropriateSpeedTrigger(currentWeaponSpeedCategory);
	}
	// throws a high attack with your left hand
	public void HighAttackLeft (MeleeWeapon.MeleeWeaponAttackSpeed currentWeaponSpeedCategory)
	{
		myAnimator.SetTrigger (highAttackParm);
		myAnimator.SetTrigger (leftSideParm);
		this.SetAppropriateSpeedTrigger(currentWeaponSpeedCategory);
	}
	
	// throws a high attack with your right hand
	public void HighAttackRight (MeleeWeapon.MeleeWeaponAttackSpeed currentWeaponSpeedCategory)
	{
		myAnimator.SetTrigger (highAttackParm);
		myAnimator.SetTrigger (rightSideParm);
		this.SetAppropriateSpeedTrigger(currentWeaponSpeedCategory);
	}
	
	// use this to set which speed category we're swinging the weapon triggerun
	void SetAppropriateSpeedTrigger(MeleeWeapon.MeleeWeaponAttackSpeed currentWeaponSpeedCategory){
		if(currentWeaponSpeedCategory == MeleeWeapon.MeleeWeaponAttackSpeed.VERY_SLOW){
			myAnimator.SetTrigger(verySlowWeaponParm);
		} else if (currentWeaponSpeedCategory == MeleeWeapon.MeleeWeaponAttackSpeed.SLOW){
			myAnimator.SetTrigger(slowWeaponParm);
		} else if (currentWeaponSpeedCategory == MeleeWeapon.MeleeWeaponAttackSpeed.FAST){
			myAnimator.SetTrigger(fastWeaponParm);
		}
	}
	
	
	// ------------------ KICKS ----------------//
	public void KickLeft(){
		myAnimator.SetTrigger(kickParm);
		myAnimator.SetTrigger(leftSideParm);
	}
	
	public void KickRight(){
		myAnimator.SetTrigger(kickParm);
		myAnimator.SetTrigger(rightSideParm);
	}
	
	// ------------------ DEFLECTS ----------------//
	// Deflect an attack with your right hand
	public void DeflectAttackRight (){
		myAnimator.SetTrigger (deflectParm);
		myAnimator.SetTrigger (rightSideParm);
	}
	
	// Deflect an attack with your left hand
	public void DeflectAttackLeft (){
		myAnimator.SetTrigger (deflectParm);
		myAnimator.SetTrigger (leftSideParm);
	}
	//------------ REACTIONS -------------//
	// Plays the deflected animation on our left side
	public void AttackDeflectedLeftSide(){
		myAnimator.SetTrigger(deflectedParm);
		myAnimator.SetTrigger(leftSideParm);
	}
	
	// Plays the deflected animation on our right side
	public void AttackDeflectedRightSide(){
		myAnimator.SetTrigger(deflectedParm);
		myAnimator.SetTrigger (rightSideParm);
	}
	
	// react to a headshot
	public void AttackedHead (){
		myAnimator.SetTrigger (attackedHeadParm);
	}
	
	// react to an attack on the body
	public void AttackedBody (){
		myAnimator.SetTrigger (attackedBodyParm);
	}
	
	// play an animation depending on the side of the bike that we have just been kicked on
	public void AttemptToPlayKickedAnimation (bool rightSide)
	{
		
		myAnimator.SetTrigger (kickedParm);
	
		if(rightSide){
			myAnimator.SetTrigger (rightSideParm);
		} else {
			myAnimator.SetTrigger (leftSideParm);
		}
	}
	
	// ------------------ JOSTLE ----------------//
	public void JostleInSeat(){
		myAnimator.SetTrigger(this.jostleForwardParm);
	}
		
	/// <summary>
	/// This is true once the swing-end event has run for the current attack. The fallback timer
	/// uses it to avoid ending the swing twice.
	/// </summary>
	bool attackAnimationFinished = false;
	
	// event function that gets called every time our attack warmup anim finishes.  Don't touch it, it gets called by Unity.
	public void OnEndAttackWarmupAnim(){
		
		// The flag is reset here, at the start of each swing, so a finish from a previous attack
		// cannot suppress this one's fallback.
		attackAnimationFinished = false; // just in case the event function below didn't get called
		
		myMeleeCombatScript.EndAttackWarmupAnimationEvent();
		
		//this is a workaround for the problem where the unity event function for after the attack warmup anim doesn't run b/c the computer lagged for an instant
		StartCoroutine(MakeSureAttackEndEventIsCalled());
	}
	
	//threaded coroutine function that makes sure that the OnEndAttackSwingAnim gets called
	IEnumerator MakeSureAttackEndEventIsCalled(){
		
		//introduced this because the attack swing end animation event sometimes doesn't get called due to computer lag at some point - this method forces the timer to match the
		// duration of the current animation exactly.  Since this thread gets run first, it takes precedence in the case that the game lags during the swing animation.
		AnimationInfo[] myAnimationInfoArray = myAnimator.GetCurrentAnimationClipState(0);
		// The fallback wait uses the length of the first clip on layer 0 at the moment warmup
		// ends. This assumes at least one clip is playing there.
		float durationOfAttackAnimation = myAnimationInfoArray[0].clip.length;
		
		yield return new WaitForSeconds(durationOfAttackAnimation);
		
		// If the real animation event already ran, skip it here so EndAttackSwingAnimationEvent is
		// not called a second time.
		if(!attackAnimationFinished){
			OnEndAttackSwingAnim();
		}
	}
	
	/// <summary>
	/// This is called by an animation event and passes straight through to the melee script.
	/// </summary>
	public void OnAttackAtSixOrTwelveAnim(){
		myMeleeCombatScript.WeaponSwingAtSixOrTwelveOClockAnimationEvent();
	}
	
	// event function that gets called every time our attack swing anim finishes.  Don't touch it, it gets called by Unity.
	public void OnEndAttackSwingAnim(){
		
		attackAnimationFinished = true;
		myMeleeCombatScript.EndAttackSwingAnimationEvent();
	}
	
	public void OnDropBombAnim(){
		
		// This is called by an animation event. Only weapons with a
		// FuseDroppableExpendableCombatScript react, and a weapon must currently be selected.
		if(myWeaponSelectionScript.GetCurrentSelectedWeapon().GetComponent<FuseDroppableExpendableCombatScript>()){
			myWeaponSelectionScript.GetCurrentSelectedWeapon().GetComponent<FuseDroppableExpendableCombatScript>().DropBombAnimationPlayed();
		}
	}

	public void OnAttachStickyStart()
	{
		Debug.Log ("附加粘性开始赛事！", gameObject);

		// The sticky bomb collider is only enabled between this event and OnAttachStickyEnd. Both
		// events must be present in the clip, or the collider stays in one state.
		if(myWeaponSelectionScript.GetCurrentSelectedWeapon().GetComponent<StickyBombFuseCombatScript>())
		{
			myWeaponSelectionScript.GetCurrentSelectedWeapon().GetComponent<StickyBombFuseCombatScript>().EnableStickyBombCollider();
		}
	}
	
	public void OnAttachStickyEnd()
	{
		Debug.Log ("附加粘性结束赛事！", gameObject);
		
		if(myWeaponSelectionScript.GetCurrentSelectedWeapon().GetComponent<StickyBombFuseCombatScript>())
		{
			myWeaponSelectionScript.GetCurrentSelectedWeapon().GetComponent<StickyBombFuseCombatScript>().DisableStickyBombCollider();
		}
	}
	
}
