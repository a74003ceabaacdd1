/*
 * Drives a rider's close combat: weapon swings, kicks and timed deflects, plus the hits that
 * follow from them. Each frame, Update reads the input script and routes presses through
 * AttemptToExecuteNewMove, which checks knock-off, stun and cancel timing before
 * StartNewMoveExecution picks a side, a collider and an animation. Animation events then open and
 * close the hit window on that collider. Collision callbacks apply damage, deflect stuns, kick
 * pushes and feedback, and they read the shared move, side and height state set when the move
 * started. The Set methods and actorReferences must be supplied before the first Update, because
 * nearly every path uses them without a null check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MeleeCombatScript : PimpedMonoBehaviour {
	#region DEBUG VARIABLES
	Vector3 vector3DEBUG1;
	Collider colliderDEBUG1;
	bool boolDEBUG1;
	float floatDEBUG1;
	Transform transformDEBUG1;
	Transform transformDEBUG2;
	Transform transformDEBUG3;
	GameObject gameObjectDEBUG1;
	Renderer rendererDEBUG1;
	#endregion
	
	[Tooltip("Do we want the physical weapon to become purple when the attack collider is enabled?  For debug purposes only.")]
	public bool DEBUGcolorChangeOnAttack;
	
	/// <summary>
	/// Supplied from outside through the Set methods below rather than looked up in Start.
	/// </summary>
	BikeScript bikeScript;
	HealthScriptMotoRider healthTrackerScript;
	PlayerRiderAnimScript riderAnimScript;
	DontHurtYourselfScript dontHurtSelfScript;
	MeleeWeapon currentMeleeWeapon;
	Collider kickLeftCollider;
	Collider kickRightCollider;
	
	[Tooltip("One of these random sound effects will play when we initiate a kick")]
	public AudioSource[] KickSounds;
	[Tooltip("One of these random sound effects will play when we attempt to deflect an attack.")]
	public AudioSource[] DeflectAttemptSounds;
	
	public ActorReferencesScript actorReferences;
	
	[Tooltip("If there are two combatants, on either side of the player, then the difference between their two distances from the player, must be greater than this value, in order for the game to automatically swing the player's attack toward the closest combatant.")]
	public float TargetsDistanceDifference;
	
	public AttackType StandardWeaponAttack;
	public ComplexAttackType KickAttack;
	public ComplexAttackType Block;
	/// <summary>
	/// Compared by reference against StandardWeaponAttack, KickAttack and Block to tell which move
	/// is running; null means no move.
	/// </summary>
	AttackType currentMoveBeingExecuted;
	/// <summary>
	/// Time.time when the current move started; with timeTilCurrentMoveCancelable it gives the
	/// moment the move may be replaced.
	/// </summary>
	float currentMoveInitMoment;
	float timeTilCurrentMoveCancelable;
	AttackSide currentAttackSide;
	WeaponAttackHeight currentWeaponAttackHeight; //This is only used for weapons, and diens not matter whatsoever for kicks.
	
	InputManagerScript inputScript;
	WeaponSelectionScript myWeaponSelectionScript;
	GeneralCombatScript generalCombatScript;
	
	/// <summary>
	/// Seconds passed to ClaimCreditForKill when a kick lands on an actor.
	/// </summary>
	float TimeAfterKickToGetKillCredit = 4;
	
	float timeDEBUG;
	/// <summary>
	/// The one collider that can deal the current move's hit; it is disabled before a new one is
	/// chosen so two never stay active at once.
	/// </summary>
	Collider currentAttackCollider;
	
	[Tooltip("Time, after this type of attack starts, until we can cancel it with another move. note: there will be times when we can cancel it sooner")]
	public float TimeTilFastAttackCancelable = 0.5f;
	[Tooltip("Time, after this type of attack starts, until we can cancel it with another move. note: there will be times when we can cancel it sooner")]
	public float TimeTilSlowAttackCancelable = 0.5f;
	[Tooltip("Time, after this type of attack starts, until we can cancel it with another move. note: there will be times when we can cancel it sooner")]
	public float TimeTilVerySlowAttackCancelable = 0.5f;
	/// <summary>
	/// Strength passed to the camera shake on a landed weapon hit and also on a successful deflect.
	/// </summary>
	float CamShakeStrengthWeaponHitOtherBike = 0.07f;
	[Tooltip("Time, after this type of attack starts, until we can cancel it with another move. note: there will be times when we can cancel it sooner")]
	public float TimeTilKickAttackCancelable = 0.5f;
	float CamShakeStrengthKickedOtherBike = 0.09f;
	
	/// <summary>
	/// Cleared when the swing ends or the move is cancelled; a false value is one of the ways a new
	/// move gets past the timing check.
	/// </summary>
	public bool currentlyExecutingAMove;
	public AttackTypeEnum attackTypeEnumBeingExecuted = AttackTypeEnum.NONE;
	
	/// <summary>
	/// Bikes currently inside the melee range trigger, kept in order of distance whenever a side or
	/// target is chosen.
	/// </summary>
	List<Transform> potentialMeleeTargets = new List<Transform>();
	
	[Tooltip("Do we want to disable the ability to block and weak attack for this rider?")]
	public bool disableWeakAttackAndBlockDEBUG = true;
	
	public bool currentlyDeflecting; //To tell if we are currently going through the deflect animation
	float momentOfMostRecentDeflect;//If there is a cooldown for deflect, we use this variable to track when the last deflect occurred
	float DeflectDuration = 0.5f;
	/// <summary>
	/// A new deflect needs Time.time past the last one plus DeflectDuration plus this, so 0.7
	/// seconds apart with these values.
	/// </summary>
	float DeflectCoolDownDuration = 0.2f; //This is the minimum time between deflect attempts

	[Tooltip("When our attack is deflected by an enemy combatant, we can't execute any combat moves for this amount of time")]
	public float StunnedTimeWhenDeflected = 1.0f;
	
	public enum AttackSide
	{
		RIGHT,
		LEFT,
		NONE
	}

	public enum AttackTypeEnum
	{
		NORMAL_ATTACK=0,
		KICK=1,
		DEFLECT=2,
		NONE=3
		
		}
	
	#region Combat Related Definitions
	[System.Serializable]
	public class AttackType
	{
		/// <summary>
		/// When true the move starts even if the current one is still inside its uncancelable time.
		/// </summary>
		public bool CanCancelEverything;
		public bool CanHoldDown;
		[HideInInspector]
		public bool buttonReleased;
	}
	
	[System.Serializable]
	public class ComplexAttackType : AttackType
	{
	}
	
	public enum WeaponAttackHeight
	{
		LOW,
		HIGH
	}
	#endregion
	
	
	#region Initialization
	public void SetBikeScript(BikeScript mybikescript)
	{bikeScript = mybikescript;}	
	public void SetRiderAnimScript(PlayerRiderAnimScript animScript)
	{riderAnimScript = animScript;}
	public void SetHealthTrackerScript(HealthScriptMotoRider healthTracker)
	{healthTrackerScript = healthTracker;}
	/// <summary>
	/// Both colliders start disabled; they are only turned on as currentAttackCollider during a
	/// kick's hit window.
	/// </summary>
	public void SetKickColliders(Collider leftKick, Collider rightKick)
	{
		kickLeftCollider = leftKick;
		kickRightCollider = rightKick;
		DisableKickColliders();
	}
	
	void DisableKickColliders()
	{
		// Unity's bool conversion skips a collider that was never assigned or has been destroyed.
		if(kickLeftCollider)
		{
			kickLeftCollider.enabled = false;
		}

		if(kickRightCollider)
		{
			kickRightCollider.enabled = false;
		}
	}
	
	void Start () 
	{
		// Needs actorReferences set in the Inspector, since the input manager is read from it.
		SetupScriptReferences();
		currentMoveBeingExecuted = null;
	}
	
	void SetupScriptReferences()
	{
		inputScript = actorReferences.myInputManager;
		myWeaponSelectionScript = GetComponent<WeaponSelectionScript>();
		generalCombatScript = GetComponent<GeneralCombatScript>();
		dontHurtSelfScript = GetComponent<DontHurtYourselfScript>();
	}

	public void AssignCurrentWeapon(MeleeWeapon currentSelectedWeapon)
	{
		currentMeleeWeapon = currentSelectedWeapon;
	}
	#endregion

	void Update () 
	{
		//Check to see if we want to execute melee moves.
		if (myWeaponSelectionScript.GetCurrentSelectedWeapon() is MeleeWeapon) 
		{
			CheckForMeleeWeaponInputs();
		}
		
		CheckForKickInputs();
		CheckForDeflectInputs();
	}
	
	#region Control Melee Attacks
	void CheckForMeleeWeaponInputs()
	{
		// Left wins if both sides are pressed in the same frame.
		if(inputScript.leftAttackPressed)
		{
			AttackSide newAttackSide = AttackSide.LEFT;
			currentWeaponAttackHeight = DetermineWeaponAttackHeight();
			
			AttemptToExecuteNewMove(StandardWeaponAttack, newAttackSide);
		}
		
		else if(inputScript.rightAttackPressed)
		{
			AttackSide newAttackSide = AttackSide.RIGHT;
			currentWeaponAttackHeight = DetermineWeaponAttackHeight();
			AttemptToExecuteNewMove(StandardWeaponAttack, newAttackSide);

		}
	}
	
	void CheckForKickInputs()
	{
		if(inputScript.kickPressed)
		{
			AttemptToExecuteNewMove(KickAttack);
		}
	}
	
	WeaponAttackHeight DetermineWeaponAttackHeight()
	{
		// A neutral stick (0) counts as a high swing; only a downward value gives a low one.
		if(inputScript.vertical >= 0)
		{
			return WeaponAttackHeight.HIGH;
		}
		else return WeaponAttackHeight.LOW;
	}

	#endregion

	#region Melee Move Execution functions
	/// <summary>
	/// Moves without a side, such as kicks, use the NONE default and so can never pass the
	/// side-switch clause.
	/// </summary>
	void AttemptToExecuteNewMove(AttackType newMoveToExecute, AttackSide newAttackSide = AttackSide.NONE)
	{
		//If were not currently executing any attacks, and the bike isn't knocked off, then, execute the attack, cuz it'll 
		//come out right.
		if(bikeScript.bKnockedOffBike == false)
		{
			if(healthTrackerScript.GetIfRiderActionsStunned() == false)
			{
				// && binds tighter than ||, so any of three cases starts the move: it cancels
				// everything; the cancel time has passed and no move is running; or it is a swing
				// to the other side. Example: a left swing at t=10 with 0.5 cancel time lets a
				// right swing start at t=10.2, but a second left swing waits until after t=10.5
				// and the end of the swing.
				if(newMoveToExecute.CanCancelEverything == true 
					|| Time.time > currentMoveInitMoment + timeTilCurrentMoveCancelable && currentlyExecutingAMove == false
						|| newAttackSide != currentAttackSide && newAttackSide != AttackSide.NONE)
				{
					StartNewMoveExecution(newMoveToExecute, newAttackSide);
				}
			}
		}
	}
	
	void StartNewMoveExecution(AttackType moveToExecute, AttackSide newAttackSide)
	{
		// Turns off the collider of a move being replaced mid-swing so it cannot still hit.
		if(currentAttackCollider != null)
		{
			currentAttackCollider.enabled = false; //Just in case, cuz we dont want two AttackColliders to exist at once.
		}
		
		timeDEBUG = 0;
		currentlyExecutingAMove = true;
		currentMoveBeingExecuted = moveToExecute;
		currentMoveInitMoment = Time.time;
		
		// Kicks ignore the pressed side and take the side of the closest target; weapon swings use
		// the pressed side.
		if(currentMoveBeingExecuted == KickAttack)
		{
			attackTypeEnumBeingExecuted = AttackTypeEnum.KICK;
			currentAttackSide = AutoChooseAttackSide();
			currentAttackCollider = DetermineKickAttackCollider();
			bikeScript.StartNewKickAttackBikeLean(currentAttackSide);
		}
		else
		{
			attackTypeEnumBeingExecuted = AttackTypeEnum.NORMAL_ATTACK;
			currentAttackSide = newAttackSide;
			currentAttackCollider = DetermineAttackCollider();
			ShiftWeaponToAppropriateHand(currentAttackSide);
		}
		
		
		
		// Must run after currentMoveBeingExecuted is set, since the cancel time depends on which
		// move and weapon speed are in play.
		timeTilCurrentMoveCancelable = ComputeMoveCancelTime();
		// Without a collider no animation plays, so no animation events arrive for this move.
		if(currentAttackCollider != null)
		{
			PlayMeleeAnimation();
		}
		else
		{
			Debug.Log("WARNING!!! The melee attack can't be completed because there was no melee collider found.  Are you sure there are proper colliders onthis actor's current weapon?", gameObject);
		}
	}
	
	
	float ComputeMoveCancelTime()
	{
		// Weapon swings scale their cancel time by the weapon's speed category; anything not
		// VERY_SLOW or SLOW uses the fast time.
		if(currentMoveBeingExecuted == StandardWeaponAttack)
		{
			if(currentMeleeWeapon.weaponAttackSpeedCategory == MeleeWeapon.MeleeWeaponAttackSpeed.VERY_SLOW)
			{
				return TimeTilVerySlowAttackCancelable;
			}
			else if(currentMeleeWeapon.weaponAttackSpeedCategory == MeleeWeapon.MeleeWeaponAttackSpeed.SLOW)
			{
				return TimeTilSlowAttackCancelable;
			}
			else //just use the normal, fast attack
			{
				return TimeTilFastAttackCancelable;
			}
		}
		else if(currentMoveBeingExecuted == KickAttack)
		{
			return TimeTilKickAttackCancelable;
		}
		else
		{
			Debug.Log("WARNING!!!! This line of code should never be reached.  What happened dog??", gameObject);
			// A -1 puts the cancel moment before the start time, so the time check passes at once.
			return -1;
		}
	}//End of ComputeMoveCancelTime()
	
	#region Animation events
	/// <summary>
	/// The three handlers below bracket a swing: this one plays the sound and starts the trail, the
	/// next opens the hit window, and the last closes it and frees the rider for new moves.
	/// </summary>
	public void EndAttackWarmupAnimationEvent()
	{
		PlayAttackMoveSound(currentMoveBeingExecuted);
		
		if(currentMeleeWeapon && currentMeleeWeapon.GetComponent<WeaponTrailControlScript>())
		{		
			currentMeleeWeapon.GetComponent<WeaponTrailControlScript>().enabled = true;
			currentMeleeWeapon.GetComponent<WeaponTrailControlScript>().StartDrawingTrail();
		}
		

		
	}
	
	public void WeaponSwingAtSixOrTwelveOClockAnimationEvent()
	{		
		// The only place a move's collider is enabled, so hits can only land between this and
		// EndAttackSwingAnimationEvent.
		currentAttackCollider.enabled = true;
	}
	
	public void EndAttackSwingAnimationEvent()
	{
		currentAttackCollider.enabled = false;//disable the melee attack collider when we've finished swinging
		// currentMoveBeingExecuted is left set here, so currentlyExecutingAnAttack stays true
		// until a cancel clears it.
		currentlyExecutingAMove = false;//allow ourselves to take new actions
		attackTypeEnumBeingExecuted = AttackTypeEnum.NONE;
				
		if(currentMeleeWeapon && currentMeleeWeapon.GetComponent<WeaponTrailControlScript>())
		{
			currentMeleeWeapon.GetComponent<WeaponTrailControlScript>().enabled = true;
			StartCoroutine(currentMeleeWeapon.GetComponent<WeaponTrailControlScript>().StopDrawingTrail());
		}

		
	}
	#endregion
	
	/// <summary>
	/// Clears all move state, tells any ModularCombatScript on the selected weapon, and shuts the
	/// collider; called after a landed hit so one swing damages only once.
	/// </summary>
	public void CancelCurrentMeleeAttack()
	{
		currentlyExecutingAMove = false;
		attackTypeEnumBeingExecuted = AttackTypeEnum.NONE;
		currentMoveBeingExecuted = null;
		
		//Cancel any prep work that might be going on for a heavy attack.
		if(myWeaponSelectionScript.GetCurrentSelectedWeapon() && 
			myWeaponSelectionScript.GetCurrentSelectedWeapon().GetComponent<ModularCombatScript>())
		{
			myWeaponSelectionScript.GetCurrentSelectedWeapon().GetComponent<ModularCombatScript>().CurrentMoveCancelled();
		}

		if(currentAttackCollider != null)
		{
			currentAttackCollider.enabled = false;
		}
	}
	#endregion
	
	/// <summary>
	/// The weapon is moved to the hand anchor's parent and copies the anchor's world pose, rather
	/// than becoming the anchor's child; any side other than RIGHT goes to the left hand.
	/// </summary>
	void ShiftWeaponToAppropriateHand(AttackSide newAttackSide)
	{
		//Move our weapon to the correct hand for all melee attacks.
		if(newAttackSide == AttackSide.RIGHT)
		{
			if(currentMeleeWeapon != null)
			{
				Transform weaponTransform = currentMeleeWeapon.PhysicalWeaponObject.transform;
				Transform rightHandTransform = GetComponent<WeaponSelectionScript>().GetRightHandWeaponTransform();
				
				weaponTransform.parent = rightHandTransform.parent;
				weaponTransform.rotation = rightHandTransform.rotation;
				weaponTransform.position = rightHandTransform.position;
			}
		}
		else if(currentMeleeWeapon != null)
		{
			Transform weaponTransform = currentMeleeWeapon.PhysicalWeaponObject.transform;
			Transform leftHandTransform = GetComponent<WeaponSelectionScript>().GetLeftHandWeaponTransform();
			
			weaponTransform.parent = leftHandTransform.parent;
			weaponTransform.rotation = leftHandTransform.rotation;
			weaponTransform.position = leftHandTransform.position;
		}
	}
	
	/// <summary>
	/// Only standard swings and kicks make a sound; any other or null move is silent.
	/// </summary>
	void PlayAttackMoveSound(AttackType moveToExecute)//Play an appropriate sound each time we execute a different move.
	{
		if(moveToExecute == StandardWeaponAttack)
		{
			currentMeleeWeapon.GetRandomAttackAudioSource().RRPlay();
		}
		else if(moveToExecute == KickAttack)
		{
			// Random.Range with ints excludes the upper bound, so this picks a valid index as long
			// as KickSounds has at least one entry.
			KickSounds[Random.Range(0, KickSounds.Length)].RRPlay();
		}
	}

	/// <summary>
	/// Any side other than RIGHT uses the left kick collider.
	/// </summary>
	Collider DetermineKickAttackCollider()
	{
		if(currentAttackSide == AttackSide.RIGHT)
		{
			return kickRightCollider;
		}
		else
		{
			return kickLeftCollider;
		}
	}
	
	Collider DetermineAttackCollider()
	{
		//Check to see which melee collider we're going to use for the current attack
		if(currentAttackSide == AttackSide.RIGHT)
		{
			return currentMeleeWeapon.rightSideMeleeCollider;
		}
		else
		{
			return currentMeleeWeapon.leftSideMeleeCollider;
		}
	}
	
	/// <summary>
	/// Weapon swings choose among four animations from side and height and pass the weapon speed;
	/// kicks choose from side only. A weapon swing with side NONE plays no animation.
	/// </summary>
	void PlayMeleeAnimation()
	{
		if(currentMoveBeingExecuted == StandardWeaponAttack)
		{
			if(currentAttackSide == AttackSide.RIGHT)
			{
				if(currentWeaponAttackHeight == WeaponAttackHeight.LOW)
				{
					riderAnimScript.LowAttackRight(currentMeleeWeapon.weaponAttackSpeedCategory);
				}
				else
				{
					riderAnimScript.HighAttackRight(currentMeleeWeapon.weaponAttackSpeedCategory);
				}
			}
			else if(currentAttackSide == AttackSide.LEFT)
			{
				if(currentWeaponAttackHeight == WeaponAttackHeight.LOW)
				{
					riderAnimScript.LowAttackLeft(currentMeleeWeapon.weaponAttackSpeedCategory);
				}
				else
				{
					riderAnimScript.HighAttackLeft(currentMeleeWeapon.weaponAttackSpeedCategory);
				}
			}
		}
		else if(currentMoveBeingExecuted == KickAttack)
		{
			if(currentAttackSide == AttackSide.RIGHT)
			{
				riderAnimScript.KickRight();
			}
			else
			{
				riderAnimScript.KickLeft();
			}
		}
	}
	
	void StopMeleeAnimation(AttackType myAttack)
	{
	}

	/// <summary>
	/// Used for kicks and deflects. It prunes and sorts the shared target list, then falls back to
	/// the last horizontal input when there is no target or two targets on opposite sides are about
	/// equally near.
	/// </summary>
	AttackSide AutoChooseAttackSide() //For when the player attacks in a circle, decides which side we're going to attack first.
	{		
		RemoveDeactivatedFromMeleeTargetList();
		potentialMeleeTargets.Sort(CompareDistanceToPlayer); //Sorts from closest to farthest
		
		if(potentialMeleeTargets.Count == 0|| OpposingTargetsAtSimilarDistances() )
		{
			// Zero or negative horizontal history gives LEFT.
			if(inputScript.GetMostRecentHorizontalDirection() > 0)
			{
				return AttackSide.RIGHT;
			}
			else return AttackSide.LEFT;
		}
		
		if(ToOurRight(potentialMeleeTargets[0]))
		{
			return AttackSide.RIGHT;
		}
		else return AttackSide.LEFT;		
	}
	
	void RemoveDeactivatedFromMeleeTargetList()
	{
		// After a removal the next item shifts into slot i, so i is stepped back to check that
		// slot again.
		for(int i = 0; i < potentialMeleeTargets.Count; i++)
		{
			if(potentialMeleeTargets[i] == null || !potentialMeleeTargets[i].gameObject.activeSelf)
			{
				potentialMeleeTargets.Remove(potentialMeleeTargets[i]);
				i--;
			}
		}
	}
	
	/// <summary>
	/// Comparison for List.Sort: null entries sort first, the rest by ascending distance from this
	/// object.
	/// </summary>
	int CompareDistanceToPlayer(Transform targetToCompare1, Transform targetToCompare2)
	{
		if(targetToCompare1 == null && targetToCompare2 == null)
		{
			return 0;
		}
		else if(targetToCompare1 == null)
		{
			return -1;
		}
		else if(targetToCompare2 == null)
		{
			return 1;
		}
		else
		{
			return (Vector3.Distance(targetToCompare1.position, transform.position) )
					.CompareTo
					(Vector3.Distance(targetToCompare2.position, transform.position) );
		}
	}
	
	/// <summary>
	/// Only the two nearest targets are compared; true means they sit on opposite sides and their
	/// distances differ by no more than TargetsDistanceDifference.
	/// </summary>
	bool OpposingTargetsAtSimilarDistances()
	{
		if(potentialMeleeTargets.Count < 2)//If there are zero or one targets, this works too.
		{
			return false;
		}
		
		if(ToOurRight(potentialMeleeTargets[0]) != ToOurRight(potentialMeleeTargets[1]))
		{
			if(Mathf.Abs(Vector3.Distance(potentialMeleeTargets[0].position, transform.position) - Vector3.Distance(potentialMeleeTargets[1].position, transform.position)) <= TargetsDistanceDifference )
			{
				//The two targets are on flipped sides and within the specified distance, so we return true;
				return true;
			}
			else return false;
		}	
		else return false;
	}
	
	bool ToOurRight(Transform other)
	{
		// The target is moved into the actor's local space, where positive x is the actor's right;
		// x of exactly 0, straight ahead or behind, counts as right.
		if(actorReferences.transform.InverseTransformPoint(other.position).x >= 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Only colliders carrying TAGBike become targets; the same transform may be added more than
	/// once if it enters again.
	/// </summary>
	public void MeleeRangeTriggerEnter(Collider colliderThatEnteredTrigger)
	{
		if(colliderThatEnteredTrigger.gameObject.GetComponent<TAGBike>())
		{
			potentialMeleeTargets.Add(colliderThatEnteredTrigger.transform);
		}
	}
	
	public void MeleeRangeTriggerExit(Collider colliderThatExitedTrigger)
	{
		if(colliderThatExitedTrigger.gameObject.GetComponent<TAGBike>())
		{
			potentialMeleeTargets.Remove(colliderThatExitedTrigger.transform);
		}
	}
	
	#region DEFLECT COMBAT
	void CheckForDeflectInputs()
	{
		// The cooldown timer is reset on any valid press, even when the selected weapon is not
		// melee and no deflect runs.
		if(inputScript.deflectPressed && !healthTrackerScript.GetIfRiderActionsStunned()
			&& Time.time > momentOfMostRecentDeflect + DeflectDuration + DeflectCoolDownDuration)//Check to see if the minimum cooldown for deflect is active. 
			{
				momentOfMostRecentDeflect = Time.time;
				if(myWeaponSelectionScript.GetCurrentSelectedWeapon() != null 
				   && myWeaponSelectionScript.GetCurrentSelectedWeapon() is MeleeWeapon)
				{
					StartCoroutine(ExecuteADeflectMove());
				}
			}
	}
	
	/// <summary>
	/// Runs its first part at once when started: it cancels any attack, sets the deflect flag that
	/// reroutes weapon collisions, and opens the side's deflect collider for DeflectDuration before
	/// closing it.
	/// </summary>
	IEnumerator ExecuteADeflectMove()
	{
		CancelCurrentMeleeAttack();
		// Also changes how PhysicalWeaponCollision treats hits, sending them to the deflect path
		// while true.
		currentlyDeflecting = true; //Grants immunity to getting killed while deflecting.		
		currentAttackSide = AutoChooseAttackSide();
		Collider currentDeflectCollider = DetermineDeflectCollider();
		if(currentDeflectCollider)
		{
			
			currentDeflectCollider.enabled = true;
			ShiftWeaponToAppropriateHand(currentAttackSide);
			if(currentAttackSide == AttackSide.LEFT)
			{
				riderAnimScript.DeflectAttackLeft();
			}
			else
			{
				riderAnimScript.DeflectAttackRight();
			}
			RRStaticFunctions.ChooseRandomAudioSource(DeflectAttemptSounds).RRPlay();
			yield return new WaitForSeconds(DeflectDuration);
			currentDeflectCollider.enabled = false;
			currentlyDeflecting = false;
		}
		else
		{
			// Reset right away so a missing collider doesn't leave the rider stuck in deflect
			// mode.
			currentlyDeflecting = false;
			Debug.Log("WARNING!!! Deflect collider not found on weapon "
						+ currentMeleeWeapon.name
						+ ". You might want to check to make sure the colliders are properly setup on this actor's current weapon.", gameObject);
		}
	}
	
	/// <summary>
	/// Same side rule as the attack colliders: anything other than RIGHT uses the left deflect
	/// collider.
	/// </summary>
	Collider DetermineDeflectCollider()
	{
		if(currentAttackSide == AttackSide.RIGHT)
		{
			return currentMeleeWeapon.rightSideDeflectCollider;
		}
		else
		{
			return currentMeleeWeapon.leftSideDeflectCollider;
		}
	}
	
	public bool GetIfDeflecting()
	{
		return currentlyDeflecting;
	}
	#endregion
	
	#region Collisions

	
	/// <summary>
	/// Entry point for hits from the physical weapon; the deflect flag decides whether a hit is an
	/// attack or a parry.
	/// </summary>
	public void PhysicalWeaponCollision(Collider otherColliderThatWasHit)
	{
		if(!currentlyDeflecting)
		{
			MeleeWeaponAttackCollision(otherColliderThatWasHit);
		}
		else MeleeWeaponDeflectCollision(otherColliderThatWasHit);
	}
	
	void MeleeWeaponAttackCollision(Collider otherColliderThatWasHit)
	{
		// Only substance-tagged colliders that are not part of this rider take part.
		if(otherColliderThatWasHit.GetComponent<TAGSubstance>() 
		                        && !RRStaticFunctions.IsValueInArray(dontHurtSelfScript.selfColliders, otherColliderThatWasHit) )
		{
			HPColliderScript hpCollider = otherColliderThatWasHit.gameObject.GetComponent<HPColliderScript>();
			if(hpCollider)//we attacked a collider with an HPColliderScript
			{
				// A head or body hit on a rider who is deflecting does nothing, not even an impact
				// effect.
				if(AttackHitBodyPartOnDeflectingOpponent(otherColliderThatWasHit) )
				{
					Debug.Log("Collision with bodypart ignored because of deflect!", gameObject);
					return;
				}
				// Once a hit cancels the move, currentMoveBeingExecuted is null, so further
				// contacts in the same swing are ignored here.
				if(AttackHitWrongBodyPart(otherColliderThatWasHit) || currentMoveBeingExecuted == null)
				{
					return;
				}
				
				
				//If the opposing combatant isn't deflecting and the collider isn't to be ignored, the attack will connect and damage will be done.
	    		generalCombatScript.AttemptToDamageTarget(otherColliderThatWasHit, currentMeleeWeapon);
				
				if(inputScript.inputDevice != InputManagerScript.EnumInputDevice.AI)
				{
					DoSpecialVisualReactionToPlayerHittingEnemy();
					inputScript.NewRumbleImpulse(0.2f, 1, 0.2f, 1.0f);
				}
				CancelCurrentMeleeAttack();
			}
			
			//Prevents you from trying to attack a deflecting opponent
			if(otherColliderThatWasHit.GetComponent<MeleeColliderScript>() && otherColliderThatWasHit.GetComponent<MeleeColliderScript>().GetIfDeflecting())
			{
				Debug.Log("我们的攻击偏离了！！！", gameObject);
				OurMeleeAttackDeflected();
				if(inputScript.inputDevice == InputManagerScript.EnumInputDevice.AI)
				{
					if(Random.value > 0.4f)
					{
						myWeaponSelectionScript.Disarmed();
					}
				}
				CancelCurrentMeleeAttack();
			}
			
			//For impact effect
			Vector3 collisionLocation = currentMeleeWeapon.PhysicalWeaponObject.transform.position;//This is just in case there is no MeleeColliderScript
			Quaternion collisionRotation = Quaternion.identity;
			if(otherColliderThatWasHit.GetComponent<SimpleColliderScript>())
			{
				otherColliderThatWasHit.GetComponent<SimpleColliderScript>().DetermineDefaultEffectLocationAndRotation(ref collisionLocation, ref collisionRotation);
			}
			ImpactEffectsScript.impactEffectsScript.CreateImpactEffect(currentMeleeWeapon.GetComponent<TAGSubstance>(),
																		otherColliderThatWasHit.gameObject.GetComponent<TAGSubstance>(),
																		otherColliderThatWasHit.transform,
																		collisionLocation,
																		collisionRotation);
			
		}
	}


	/// <summary>
	/// Gives feedback only to non-AI riders whose deflect met an attacking weapon; the stun itself
	/// is applied by the attacker's own MeleeWeaponAttackCollision.
	/// </summary>
	void MeleeWeaponDeflectCollision(Collider otherColliderThatWasHit)
	{		
		//this check isn't very clean and depends on certain variables that might not always be there...
		if(otherColliderThatWasHit.GetComponent<MeleeColliderScript>()
			&& !otherColliderThatWasHit.GetComponent<MeleeColliderScript>().GetIfDeflecting()
			&& inputScript.inputDevice != InputManagerScript.EnumInputDevice.AI)
		{
			DoSpecialVisualReactionToWeaponDeflect();
			Debug.Log("我们偏转了攻击！！！", gameObject);
		}
	}
	#endregion
			
	/// <summary>
	/// Only weapon swings are stopped by a deflect here; kicks are not checked.
	/// </summary>
	bool AttackHitBodyPartOnDeflectingOpponent(Collider colliderThatOurMeleeAttackHit)
	{
		if(currentMoveBeingExecuted == StandardWeaponAttack)
		{
			if(colliderThatOurMeleeAttackHit.GetComponent<TAGRiderHeadArea>()
				||colliderThatOurMeleeAttackHit.GetComponent<TAGRiderBodyArea>())
			{
				if((colliderThatOurMeleeAttackHit.GetComponent <HPColliderScript>().GetHealthTrackerScript() as HealthScriptMotoRider)
					.GetIfRiderIsDeflecting())
				{
					return true;
				}
			}
		}
		return false;

	}
	
	/// <summary>
	/// A low swing cannot hit the head area and a high swing cannot hit the body area; kicks hit
	/// any part.
	/// </summary>
	bool AttackHitWrongBodyPart(Collider colliderThatOurMeleeAttackHit)
	{
		if(currentMoveBeingExecuted == StandardWeaponAttack)
		{
			if(currentWeaponAttackHeight == WeaponAttackHeight.LOW && colliderThatOurMeleeAttackHit.GetComponent<TAGRiderHeadArea>())
			{
				return true;
			}
			if(currentWeaponAttackHeight == WeaponAttackHeight.HIGH && colliderThatOurMeleeAttackHit.GetComponent<TAGRiderBodyArea>())
			{
				return true;
			}

		}
		return false;
	}
	
	void OurMeleeAttackDeflected()
	{
		if(currentAttackSide == AttackSide.LEFT)
		{
			riderAnimScript.AttackDeflectedLeftSide();
		}
		else
		{
			riderAnimScript.AttackDeflectedRightSide();
		}

		// While this stun runs, both AttemptToExecuteNewMove and CheckForDeflectInputs refuse new
		// moves.
		StartCoroutine(healthTrackerScript.StunRiderActions(StunnedTimeWhenDeflected));
		if(inputScript.inputDevice != InputManagerScript.EnumInputDevice.AI)
		{
			DoSpecialVisualReactionToWeaponDeflect();
		}
	}
	
	void DoSpecialVisualReactionToPlayerHittingEnemy() //For visual feedback on successful attacks.
	{
		actorReferences.myCamera.GetComponent<CameraShakeScriptNoCoroutines>().DoShakeSimple(5, new Vector3(1,1,1), CamShakeStrengthWeaponHitOtherBike, 67.3f, 0.4f);
		ImpactEffectsScript.impactEffectsScript.DoImpactPause(0.13f, 0.07f);
	}
	
	void DoSpecialVisualReactionToWeaponDeflect()//For visual feedback when we deflect an enemy attack.
	{
		actorReferences.myCamera.GetComponent<CameraShakeScriptNoCoroutines>().DoShakeSimple(5, new Vector3(1,1,1), CamShakeStrengthWeaponHitOtherBike, 67.3f, 0.4f);
		ImpactEffectsScript.impactEffectsScript.DoImpactPause(0.01f, 0.08f);
	}
	
	/// <summary>
	/// Called with the kick collider and what it touched; own colliders are skipped, then kill
	/// credit, push-back and an impact effect are applied as each target component allows.
	/// </summary>
	public void KickedSomething(Transform kickColliderObj, GameObject thingThatWasKicked)
	{
		if(!RRStaticFunctions.IsValueInArray(dontHurtSelfScript.selfColliders, thingThatWasKicked.collider))
		{
			if(thingThatWasKicked.GetComponent<ActorReferencesScript>())
			{
				thingThatWasKicked.GetComponent<ActorReferencesScript>().HealthTrackerPrefab.ClaimCreditForKill(actorReferences.gameObject, TimeAfterKickToGetKillCredit);
			}
			
			//Kick backs.
			if(thingThatWasKicked.GetComponent<BikeScript>())
			{
				// The camera shake below only runs for a non-AI kicker.
				KickedOtherBike(thingThatWasKicked.GetComponent<BikeScript>());
				
				if(actorReferences.myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI)
				{
					actorReferences.myCamera.GetComponent<CameraShakeScriptNoCoroutines>().DoShakeSimple(5, new Vector3(1,1,1), CamShakeStrengthKickedOtherBike, 67.3f, 0.4f);
				}
			}

			// The impact effect needs a substance tag on both the kick collider and the kicked
			// object.
			if(kickColliderObj.GetComponent<TAGSubstance>() && thingThatWasKicked.GetComponent<TAGSubstance>() )
			{
				ImpactEffectsScript.impactEffectsScript.CreateImpactEffect(kickColliderObj.GetComponent<TAGSubstance>(),
																			thingThatWasKicked.GetComponent<TAGSubstance>(),
																			thingThatWasKicked.transform,
																			kickColliderObj.position,
																			kickColliderObj.rotation);
			}
		}
	}
	
	/// <summary>
	/// The push follows the victim bike's own right axis, flipped for a left kick, not the line
	/// between the two bikes.
	/// </summary>
	void KickedOtherBike(BikeScript otherBike)
	{
		//First define the direction relative to the opponent's bike frame that they are kicked
		Vector3 kickedDirection;
		if(currentAttackSide == AttackSide.RIGHT)
		{
			kickedDirection = otherBike.transform.right;
		}
		else
		{
			kickedDirection = -otherBike.transform.right;
		}
		
		//Then make them get kicked
		otherBike.BikeKicked(kickedDirection, currentAttackSide);
		
		//Lastly play the kicked animation if appropriate
		if(otherBike.GetComponent<ActorReferencesScript>().riderPrefab)
		{
			// The victim rider is told which side of us they were on so the matching kicked
			// animation can play.
			otherBike.GetComponent<ActorReferencesScript>().riderPrefab.GetComponent<PlayerRiderAnimScript>().AttemptToPlayKickedAnimation(ToOurRight(otherBike.transform));
		}
	}


	/// <summary>
	/// Returns null when no live target is in range; otherwise sorts the shared list in place and
	/// returns its first entry.
	/// </summary>
	public Transform GetClosestPotentialTarget()
	{
		RemoveDeactivatedFromMeleeTargetList();
		if(potentialMeleeTargets.Count == 0)
		{
			return null;//Meaning there's nothing nearby to target.
		}
		
		potentialMeleeTargets.Sort(CompareDistanceToPlayer); //Sorts from closest to farthest
		
		return potentialMeleeTargets[0];
	}
	
	
	#region Healthscript Interaction
	/// <summary>
	/// True only when the running move is the Block instance itself.
	/// </summary>
	public bool GetBlockingStatus()
	{
		if(currentMoveBeingExecuted == Block)
		{
			return true;
		}
		else return false;
	}
	#endregion

	/// <summary>
	/// Stays true from a move's start until CancelCurrentMeleeAttack, including after the swing's
	/// end event, unlike currentlyExecutingAMove.
	/// </summary>
	public bool currentlyExecutingAnAttack()
	{
		if(currentMoveBeingExecuted != null)
		{
			return true;
		}
		else return false;
	}
}
