using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponSelectionScript : PimpedMonoBehaviour 
{
	/// <summary>
	/// These values double as indices into weaponInventory, so the order must match its 3 slots.
	/// </summary>
	public enum WEAPONSLOT
	{
		LEFT,	//0
		UP,		//1
		RIGHT	//2
	}
    

    public GameObject associatedBike;
    
    
    #region Weapon Variables
	[Tooltip("When weapons are instantiated, they'll be here.  Their child trigger boxes will therefore be in the correct location for doing melee attacks.")]
	public Transform weaponStandardTransform;
	
	[Tooltip("The 3 weapon slots located on screen, which represent our currently possessed weapons.  0 = left weapon, 1 = up weapon, = 2 = right weapon.")]
	public Weapon[] weaponInventory = new Weapon[3];
	
	
	//The position of our weapons.  Initial position (ie when our player is equipped with a gun, his gun will be in these transforms).
	private Transform LeftHandWeaponTransform;
	private Transform RightHandWeaponTransform;
	
	private Transform lineOfFireOrigin;
	
	//used to instantiate our current weapon.
	private Weapon currentWeaponPrefab;
	private Weapon currentWeaponSelected;
	
	/// <summary>
	/// At most one instance per weaponName; reselecting a weapon reactivates its instance instead
	/// of spawning again.
	/// </summary>
	private List<Weapon> instantiatedWeapons = new List<Weapon>();

	#endregion Weapon Variables
	
	
	#region Variable Declarations
	private GunCombatScript myGunCombatScript;
	private MeleeCombatScript myMeleeWeaponScript;
	
	private InputManagerScript inputScript;

	
	private PlayerRiderAnimScript myRiderAnimationScript;
	
	/// <summary>
	/// Starts at 0 (LEFT), matching SetupStartingWeapon, which only ever selects the left slot.
	/// </summary>
	private int weaponSlotSelected;
	
	private bool leftWeaponButtonPressInitiated = false;
	
	private bool upWeaponButtonPressInitiated = false;
	
	private bool rightWeaponButtonPressInitiated = false;
	
	[Tooltip("how long we have to hold one of the dpad buttons down before our player drops the weapon in the corresponding slot.")]
	public float ButtonHoldTimeTilWeaponDrop = 0.9f;	//how long we have to hold one of the dpad buttons down before our player drops the weapon in the corresponding slot.
	/// <summary>
	/// Shared by all three buttons: a new press on any button restarts the timer of any hold still
	/// pending.
	/// </summary>
	private float momentButtonWasPressed;	//the moment the button was pressed - to calculate button press duration
	
	//"state" variables for whether we are displaying messages to the player when he acquires a weapon, and what the message is.
	private bool isAcquireWpnMessageToDisplay;
	private string acquireWeaponMsgToDisplay;	//reworked some.  The two are separate because the messages to displays may not be calculable on the fly later, and something more concrete would be needed.
	
	private float KnockWeaponUpOnDisarmForce = 6.0f;
	private float PhysicalWeaponDropSpinTorque = 10f;

	[Tooltip("How long our GUI message informing the player that he's acquired a weapon, will display")]
    public float TimeToDisplayWpnAcquiredGUIMessageFor = 4.0f;	//during this time we have a message we need to display to our gui, saying we've acquired a weapon.
	#endregion Variable Declarations
	

	#region Initialization	
	
	//The position functions we'll call before setting up combat object.
	public void SetLeftAndRightHandTransforms(Transform leftHandWeapon, Transform rightHandWeapon)
	{
		LeftHandWeaponTransform = leftHandWeapon;
		RightHandWeaponTransform = rightHandWeapon;	
	}

	public void SetLineOfFireOrigin(Transform lofOrigin)
	{
		lineOfFireOrigin = lofOrigin;	
	}

	public void SetRiderAnimScript(PlayerRiderAnimScript animScript)
	{
		myRiderAnimationScript = animScript;
	}
	

	/// <summary>
	/// Hand transforms, line-of-fire origin and rider anim script must be set first; the starting
	/// weapon uses all of them.
	/// </summary>
	public void SetupCombatObject()
	{
		SetupScriptReferences();
		SetupStartingWeapon();
	}
	
		private void SetupScriptReferences()
		{
			inputScript = associatedBike.GetComponent<InputManagerScript>();
			myGunCombatScript = GetComponent<GunCombatScript>();	//this should only work for player-controlled players
			myMeleeWeaponScript = GetComponent<MeleeCombatScript>();
		}
	
	
	//first decides which weapon to start with, then instantiates (if not already done) that weapon
	public void SetupStartingWeapon()
	{
		// Only the left slot is tried; with it empty the player starts unarmed and the mirror is
		// hidden.
		if(weaponInventory[(int)WEAPONSLOT.LEFT])
		{
			//set activeWeapon in inventory to be instantiated
			currentWeaponPrefab = weaponInventory[(int)WEAPONSLOT.LEFT];
			ChangeCurrentWeaponSelected();	//instantiate the weapon.
		}
		else
		{
			ToggleWeaponRearViewMirror(false);
		}
	}

	private bool CheckIfAlreadyInstantiated(Weapon weaponPrefabToCheck)
	{
		// Matches by name, not reference, so two prefabs sharing a weaponName share one instance.
		if(instantiatedWeapons.Exists(x => x.weaponName == weaponPrefabToCheck.weaponName))
		{
			return true;
		}
		return false;
	}
	
	//this code is to spawn a muzzle flash at a gun's firing point.
	private void SetupProjectileWeaponMuzzleFlash(ProjectileWeapon projectileWeaponSelected)
	{
		// Needs SetLineOfFireOrigin to have run. Stopped right away so the flash only plays when
		// fired.
		projectileWeaponSelected.MuzzleFlashSystem = Instantiate(projectileWeaponSelected.MuzzleFlashPrefab) as ParticleSystem;
		projectileWeaponSelected.MuzzleFlashSystem.transform.parent = lineOfFireOrigin;
		projectileWeaponSelected.MuzzleFlashSystem.transform.position = lineOfFireOrigin.position;
		projectileWeaponSelected.MuzzleFlashSystem.transform.localScale = Vector3.one;
		
		projectileWeaponSelected.MuzzleFlashSystem.Stop();
		
		//positionally the muzzle flash will follow the line of fire origin, because it is made the muzzle flash's parent object.
	}

	IEnumerator PlayCurrentWeaponSelectedSound()
	{
		// Waits one frame, so the sound plays after this frame's selection has finished.
		yield return null;
        if(currentWeaponSelected.GetWeaponSelectAudioSource())
            currentWeaponSelected.GetWeaponSelectAudioSource().RRPlay();
    }
	#endregion Initialization
	
	
	
	#region Input
	void Update()
	{
		GetWeaponChangeInputs();	
	}
	
	void GetWeaponChangeInputs()
	{
		//BUTTON PRESS JUST PRESSED
		if(inputScript.chooseWeaponLeftPressed)
		{
			leftWeaponButtonPressInitiated = true;
			momentButtonWasPressed = Time.time;
		}
		else if(inputScript.chooseWeaponUpPressed)
		{
			upWeaponButtonPressInitiated = true;
			momentButtonWasPressed = Time.time;
		}
		else if(inputScript.chooseWeaponRightPressed)
		{
			rightWeaponButtonPressInitiated = true;
			momentButtonWasPressed = Time.time;
		}
		///////////////////////////////////
		
		
		//BUTTON PRESS PROCESS: LOOP THAT DETERMINES BUTTON PRESS DURATION, THEN ACTS
		if(leftWeaponButtonPressInitiated)
		{
			// The flag stays true while the button is held and drops to false once the press
			// resolves.
			leftWeaponButtonPressInitiated = DetermineInputDuration((int)WEAPONSLOT.LEFT, inputScript.chooseWeaponLeftReleased);
		}
		
		if(upWeaponButtonPressInitiated)
		{
			upWeaponButtonPressInitiated = DetermineInputDuration((int)WEAPONSLOT.UP, inputScript.chooseWeaponUpReleased);
		}
		
		if(rightWeaponButtonPressInitiated)
		{
			rightWeaponButtonPressInitiated = DetermineInputDuration((int)WEAPONSLOT.RIGHT, inputScript.chooseWeaponRightReleased);
		}
		
		
		///////////////////////////////////
	}


	//determins how long a weapon slot button has been pressed.  If it's been too long, then we will delete the weapon from the player's inventory, otherwise we will
	// change the weapon.
	private bool DetermineInputDuration(int weaponSlot, bool weaponButtonReleased)
	{
		//If the player let's go of button before the DropWeaponFromInventory() is run, we will instead process it
		//through our normal weapon changing procedure
		if(weaponButtonReleased)
		{
			// Release is checked first, so a release in the very frame the hold limit passes still
			// selects rather than drops.
			AttemptWeaponSelectionChange(weaponSlot);
			
			return false;
		}
		else if(Time.time > momentButtonWasPressed + ButtonHoldTimeTilWeaponDrop) 	//This determines how long we've been holdign the weapon button
		{
			DropWeaponFromInventory(weaponSlot);
			
			return false;
		}
		
		return true;
	}
	
	//removes the weapon in the given slot from our inventory
	private void DropWeaponFromInventory(int weaponSlot)
	{
		// Only the selected slot's instance is hidden; it stays in instantiatedWeapons and is
		// reused if the same weapon is reselected.
		if(weaponSlot == weaponSlotSelected && currentWeaponSelected != null)
		{
			currentWeaponSelected.GetPhysicalWeaponObject().SetActive(false);
			currentWeaponSelected = null;
			
			myRiderAnimationScript.GunSelected(false);
		}
		
		// Clears the slot even if it was already empty.
		weaponInventory[weaponSlot] = null;
	}
	
	public void Disarmed()
	{
		// DropPhysicalWeaponObjectFromRidersHand reads currentWeaponSelected, so it must run
		// before the reference is cleared below.
		if(currentWeaponSelected != null )	//(ie we're not currently unarmed)
		{
			//FIRST DISABLE CURRENT WEAPON
			currentWeaponSelected.DisableAttackAndDeflectWeaponColliders();
			
			if(currentWeaponSelected is ProjectileWeapon)
			{
				myRiderAnimationScript.GunSelected(false);
			}
			///////////////////////////////////////
			
			DropPhysicalWeaponObjectFromRidersHand();

			//KNOCK THE WEAPON UP!
			if(currentWeaponSelected.PhysicalWeaponDroppedRigidbody)
			{
				//NO LONGER USING KINEMATIC.  FROM UNITY WEBSITE THIS IS PROBABLY THE CORRECT WAY TO MOVE RIGIDBODIES - addaforce (or in this case for throw the gun up, AddForceAtPosition())
				Vector3 DirectionOfWeaponLaunch = Vector3.up - associatedBike.transform.forward;	//don't need to normalize because up and back are relativley equal
				// Up minus forward points up and back; on a level bike its length is about 1.41,
				// so about 8.5 units/s is added, ignoring mass.
				currentWeaponSelected.PhysicalWeaponDroppedRigidbody.AddForce(DirectionOfWeaponLaunch * KnockWeaponUpOnDisarmForce, ForceMode.VelocityChange);
			}
			
			currentWeaponSelected = null;
			// The slot empties but the instance stays in instantiatedWeapons.
			weaponInventory[weaponSlotSelected] = null;
		}
	}
	
	private void AttemptWeaponSelectionChange(int weaponSlot)
	{
		//check if the weapon we're trying to change to, is valid
		if (weaponInventory[weaponSlot])
		{
			//assign the prefab weapon being selected to the currentWeaponPrefab variable
			currentWeaponPrefab = weaponInventory[weaponSlot];
			ChangeCurrentWeaponSelected();
			// Set only after a successful change; an empty slot leaves the selection unchanged.
			weaponSlotSelected = weaponSlot;
		}
	}
	
	
	
	//assumes currentWeapon was already assigned something via currentWeaponPrefab or something, probably in SetupStartingWeapon or AttemptWeaponSelectionChange()
	//add any necessary changes our CurrentWeaponSelected when that property is changed, in here
	private void ChangeCurrentWeaponSelected()
	{
		//first "deselect" old weapon
		if(currentWeaponSelected)	//we have a weapon in our hands
		{
			// Deselect hides only the physical object; the weapon's own GameObject stays active.
			currentWeaponSelected.GetPhysicalWeaponObject().SetActive(false);
			
			if(currentWeaponSelected.GetComponent<ModularCombatScript>())
			{
				currentWeaponSelected.GetComponent<ModularCombatScript>().enabled = false;
				
				//MIBELIO - not sure if we should do this - necessary for some weapons
				if(currentWeaponSelected.GetComponent<ExpendablesCombatScript>() 
					&& currentWeaponSelected.GetComponent<ExpendablesCombatScript>().IsACopyOfThePhysicalWeaponInHand())
				{
					currentWeaponSelected.GetComponent<ExpendablesCombatScript>().ReleaseCopyOfExpendableWeaponInHand();
				}
				
			}
		}
		
		//instantiate the weapon, if it's not already instantiated
		if(!CheckIfAlreadyInstantiated(currentWeaponPrefab))
		{
				// Spawned through the pool and parented below, so the instance moves with this
				// combat object.
				currentWeaponSelected = RRSpawnPool.rrSpawnPool.Spawn(currentWeaponPrefab) as Weapon;
				
				if(weaponStandardTransform)
				{
					currentWeaponSelected.transform.position = weaponStandardTransform.position;
					currentWeaponSelected.transform.rotation = weaponStandardTransform.rotation;
				}
				else
				{
					Debug.Log("MIBELIO!!!! You can't make mission prefabs like that.  Seriously what were you thinking?  You thought it was a good idea to make missions in sucha way that we could make no further changes to the RRActor EVER?  Seriously what goes through your head?", gameObject);
				}
				
				currentWeaponSelected.transform.parent = transform;
				
				// Registered before any further setup, so the next selection of this name takes
				// the reuse branch.
				instantiatedWeapons.Add(currentWeaponSelected);
				
				//PROJECTILES HAVE MUZZLE FLASHES - INSTANTIATE THOSEN
				if(currentWeaponSelected is ProjectileWeapon)	//don't like.  should have used a method
				{
					SetupProjectileWeaponMuzzleFlash(currentWeaponSelected as ProjectileWeapon);
				}
		}
		else 	//IF OUR WEAPON EXISTS AS ANY WEAPON - CHANGE CURRENT WEAPON_SELECTED
		{
			// Find returns the first instance whose name matches.
			currentWeaponSelected = instantiatedWeapons.Find(x=> x.weaponName == currentWeaponPrefab.weaponName);
			currentWeaponSelected.gameObject.SetActive(true);
		}
		
		/////////////////////////////////////////////
			
		//then "select" new weapon
		
		//DISABLE COLLIDERS
		currentWeaponSelected.DisableAttackAndDeflectWeaponColliders();
		if(currentWeaponSelected.PhysicalWeaponDroppedCollider)
		{
			currentWeaponSelected.PhysicalWeaponDroppedCollider.enabled = false;
		}
		
		//ASSIGN THIS CombatObject as the owner of the new weapon selected
		currentWeaponSelected.GetComponent<Weapon>().SetOwnerCombatObject(gameObject);
		
		//MIBELIO IS THIS THE CORRECT PLACEMENT OF THESE 2 LINES?  IM NO LONGER USING "SetupWeaponTransforms();" BECAUSE THEY SHOULD ALWAYS BE LOCATED AT THEIR REST NO MATTER WHAT
		//ALSO I'M USING PutPhysicalWeaponObjectInRidersHand instead of "LeftHandWeapon.gameobject.parent.attachOBject()" because I need the gun physical object
		// to be disabled so it doesn't appear on the other side of the bike for a few frames while it doesn't get switched to kinematic.
		
		currentWeaponSelected.PhysicalWeaponObject.GetComponent<SolidColliderScript>().associatedRigidbody = associatedBike.rigidbody;
		
		// Must come after the colliders are disabled; this is what reactivates the physical object
		// hidden on deselect.
		PutPhysicalWeaponObjectInRidersHand();
		myRiderAnimationScript.SwitchWeapon();
		
		//check if attached bike is controlled by an AI class.  If it is AI controlled, then we don't need the rear view mirror
		if(inputScript.inputDevice != InputManagerScript.EnumInputDevice.AI)
		{
			ToggleWeaponRearViewMirror(currentWeaponSelected.autoRearViewMirror);
		}
		


		// Checked in order: projectile, then melee, then modular. A weapon matching none gets no
		// combat script assigned, but still plays its select sound.
		if (currentWeaponSelected is ProjectileWeapon)
		{
			//possessed must have a weapon before
			myGunCombatScript.enabled = true;
			myGunCombatScript.AssignCurrentWeapon(currentWeaponSelected as ProjectileWeapon);
			
			myRiderAnimationScript.GunSelected(true);
		}
		else if (currentWeaponSelected is MeleeWeapon)
		{
			myMeleeWeaponScript.AssignCurrentWeapon(currentWeaponSelected as MeleeWeapon);
			
			//ACTIVATE WEAPON TRAIL:
			if(currentWeaponSelected.GetComponent<WeaponTrailControlScript>())
			{
				currentWeaponSelected.GetComponent<WeaponTrailControlScript>().SetActorToFollow(associatedBike.transform);
			}
			
			myRiderAnimationScript.GunSelected(false);
		}
		else if(currentWeaponSelected.GetComponent<ModularCombatScript>())		//expendable weapons are not a subclass of weapon - they are a subclass of otehr weapon scripts - the weapon artifact.
		{
			//IF USING AS AN EXPENDABLE WEAPON:
			currentWeaponSelected.GetComponent<ModularCombatScript>().enabled = true;
			//If I want to use Weapon.HitSomething, this would probably be the right time to make that assignment - setting important combat references
			
			currentWeaponSelected.GetComponent<ModularCombatScript>().SetImportantReferences(associatedBike.GetComponent<ActorReferencesScript>());
			
			//possessed must have a weapon before
			myRiderAnimationScript.GunSelected(false);
		}
		
		StartCoroutine(PlayCurrentWeaponSelectedSound());
	}

	#endregion Input
	

	//connect the weapon to the combat object
	public void PutPhysicalWeaponObjectInRidersHand()
	{
		// Without a right-hand transform the weapon stays wherever it already was.
		if(RightHandWeaponTransform == null)
		{
			Debug.Log("WARNING!!! Right handed weapon transform not found!  No place to put our weapon!", gameObject);
			return;
		}
		
		//if we don't have a weapon in our hands, nevermind all of this
		if(currentWeaponSelected == null) 
		{
			return;
		}
		
		GameObject actualWeaponObject = currentWeaponSelected.PhysicalWeaponObject;
		
		if(!actualWeaponObject.activeSelf)
		{
			actualWeaponObject.SetActive(true);
		}

		//MAKE KINEMATIC WHILE THE WEAPON IS IN THE RIDER'S HAND
		if(currentWeaponSelected.PhysicalWeaponDroppedRigidbody)
		{
			// Kinematic while held so physics does not pull it off the hand; interpolation off
			// while parented.
			currentWeaponSelected.PhysicalWeaponDroppedRigidbody.isKinematic = true;
			currentWeaponSelected.PhysicalWeaponDroppedRigidbody.interpolation = RigidbodyInterpolation.None;	//interpolate jitters!				
		}
		else
		{
			Debug.Log("WARNING!!!! The rider's weapon (" + currentWeaponSelected.gameObject.name + ")doesn't have a rigidbody, for when the weapon drops from the rider's hand.", gameObject);
		}
		
		//DISABLE COLLIDERS
		if(currentWeaponSelected.PhysicalWeaponDroppedCollider)
		{
			currentWeaponSelected.PhysicalWeaponDroppedCollider.enabled = false;
		}
		
		//hand -> (articulated hand) -> Gun Holster or whatever its called -> PhysWpn Obj
		actualWeaponObject.transform.parent = RightHandWeaponTransform.parent; 	//the articulated hand, for holstering the weapon
		actualWeaponObject.transform.rotation = RightHandWeaponTransform.rotation;
		actualWeaponObject.transform.position = RightHandWeaponTransform.position;
	}
	
	//if true the rear view mirror will the automatically light up.
	public void ToggleWeaponRearViewMirror(bool rearViewMirrorToggle)
	{
		// A bike with no mirror camera makes this a no-op.
		if(associatedBike.GetComponent<ActorReferencesScript>().rearViewMirrorCamera)
		{
			associatedBike.GetComponent<ActorReferencesScript>().rearViewMirrorCamera.gameObject.SetActive(rearViewMirrorToggle);
			associatedBike.GetComponent<ActorReferencesScript>().SetIfShowRearViewMirror(rearViewMirrorToggle);
		}
	}

	public void DropPhysicalWeaponObjectFromRidersHand()
	{
		if(currentWeaponSelected != null)
		{
			GameObject actualWeaponObject = currentWeaponSelected.GetPhysicalWeaponObject();
			
			// Unparented first so the dropped object stops following the hand before physics takes
			// over.
			actualWeaponObject.transform.parent = null;
			
			if(currentWeaponSelected.PhysicalWeaponDroppedCollider)
			{
				currentWeaponSelected.PhysicalWeaponDroppedCollider.enabled = true;
			}
			
			if(currentWeaponSelected.PhysicalWeaponDroppedRigidbody)
			{
				currentWeaponSelected.PhysicalWeaponDroppedRigidbody.isKinematic = false;	//turning off kinematic is the key to actually putting moving the gun object.
				currentWeaponSelected.PhysicalWeaponDroppedRigidbody.interpolation = RigidbodyInterpolation.Interpolate;	//interpolate jitters!				
				// Inherits the bike's velocity so the weapon leaves moving with the rider, then
				// gets a mass-independent spin about world X.
				currentWeaponSelected.PhysicalWeaponDroppedRigidbody.velocity = associatedBike.rigidbody.velocity;
				currentWeaponSelected.PhysicalWeaponDroppedRigidbody.AddTorque(Vector3.right * PhysicalWeaponDropSpinTorque, ForceMode.VelocityChange);
			}
		}
	}
	

	
	
	
	//Optional - can be flagged to not print the message (will still update our inventory)
	public void AcquireNewWeapon(Weapon newWeaponPrefabAcquired, bool guiMessage = true)
	{
		//check if we already have this weapon -do nothing
		if(!WeaponPrefabAlreadyInInventory(newWeaponPrefabAcquired))
		{
			// Slots fill in order LEFT, UP, RIGHT.
			int inventorySlotToAssignNewWeapon = chooseSlotForNewWeapon();
			
			if(inventorySlotToAssignNewWeapon != -1)
			{
				weaponInventory[inventorySlotToAssignNewWeapon] = newWeaponPrefabAcquired;
				
				//CALL SOME METHOD TO PRINT OUR WEAPON ACQUIRED MESSAGE:
				if(guiMessage)
				{
					SetWeaponAcquiredGUIMessageToDisplay(newWeaponPrefabAcquired.weaponName);
				}
				
			}
			else
			{
				//inventory full
				Debug.Log("武器物品栏已满 ", gameObject);
			}
		}
	}
	
	
	//will check all weapon slot to see if they contain the given weapon
	private bool WeaponPrefabAlreadyInInventory(Weapon newWeaponPrefabAcquired)
	{
		// Compares prefab references, unlike CheckIfAlreadyInstantiated, which compares names.
		if(newWeaponPrefabAcquired == weaponInventory[(int)WEAPONSLOT.LEFT]
			|| newWeaponPrefabAcquired == weaponInventory[(int)WEAPONSLOT.RIGHT] 
			|| newWeaponPrefabAcquired == weaponInventory[(int)WEAPONSLOT.UP])
			{
				Debug.Log("武器已放入物品栏", gameObject);
				return true;
			}
		
		return false;
	}
	
	//we'll use this to draw gui, I plan to keep the Acquired GUIMessage hanging for a few seconds even after the acquire, for the hell of it
	public void SetWeaponAcquiredGUIMessageToDisplay(string nameOfWeaponAcquired)
	{
		isAcquireWpnMessageToDisplay = true;
		acquireWeaponMsgToDisplay = nameOfWeaponAcquired + " acquired";
		// Every call starts its own timer; earlier timers keep running.
		StartCoroutine(AcquireWeaponGUIMsgExpirationTimer(acquireWeaponMsgToDisplay));
	}
		
	IEnumerator AcquireWeaponGUIMsgExpirationTimer(string wpnAcquiredMessageToDisplayForAwhile)
	{	
		yield return new WaitForSeconds(TimeToDisplayWpnAcquiredGUIMessageFor);
		
		// Clears only if no different message replaced this one. Example: "Axe acquired" at 0 s,
		// "Gun acquired" at 2 s; the first timer at 4 s leaves the second showing until 6 s. The
		// same name acquired twice does match, so the earlier timer ends it.
		if(acquireWeaponMsgToDisplay == wpnAcquiredMessageToDisplayForAwhile)
		{
			isAcquireWpnMessageToDisplay = false;
		}
	}

	//return the slot with an empty weapon in it.  OR returns -1 if inventory is full.
	private int chooseSlotForNewWeapon()
	{
		if(weaponInventory[(int)WEAPONSLOT.LEFT] == null)
		{
			return (int)WEAPONSLOT.LEFT;
		}
		
		if(weaponInventory[(int)WEAPONSLOT.UP] == null)
		{
			return (int)WEAPONSLOT.UP;
		}
		
		if(weaponInventory[(int)WEAPONSLOT.RIGHT] == null)
		{
			return (int)WEAPONSLOT.RIGHT;
		}
		
		// -1 means the inventory is full; callers must check before indexing.
		return -1;
	}

	//Other getters
	public bool IsWeaponAcquiredGUIMsgToDisplay()
	{
		return isAcquireWpnMessageToDisplay;
	}

	public string GetCurrentWeaponAcquiredGUIMessage()
	{
		return acquireWeaponMsgToDisplay;
	}
	
	public Weapon GetCurrentSelectedWeapon()
	{
		return currentWeaponSelected;
	}
	
	public int GetWeaponInventorySlotSelected()
	{
		return weaponSlotSelected;
	}
	
	public Transform GetRightHandWeaponTransform()
	{
		return RightHandWeaponTransform;
	}
	
	public Transform GetLeftHandWeaponTransform()
	{
		return LeftHandWeaponTransform;
	}
}
