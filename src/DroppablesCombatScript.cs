using UnityEngine;
using System.Collections;
using System.Collections.Generic;
	
public class DroppablesCombatScript : PimpedMonoBehaviour 
{
	#region variables (public)

	/// <summary>
	/// Cycle: READY_TO_LIGHT_FUSE, then FUSE_LIT on a press, then WAITING_BETWEEN_DROPS on a second
	/// press or when the fuse runs out, then back to READY only after MinTimeBetweenDrops.
	/// </summary>
	public enum EnumDroppableWeaponState {
		READY_TO_LIGHT_FUSE,
		FUSE_LIT,	
		WAITING_BETWEEN_DROPS
	}

	public ActorReferencesScript 	myActorReferences;						//our references to other components on our player or AI
	
	[TooltipAttribute("The physical motorcycle object.  We'll need this to give our droppable weapon and initial velocity when it's dropped")]
	public Rigidbody 				bikeRigidbody;
	
	public InputManagerScript 		myInputManager; 						//used to determine if we'll can fire droppable weapons
	
	#endregion

	#region variables (private)
	private EnumDroppableWeaponState				currentDroppableWeaponState;			//is our weapon ready to attack? (If not, the fuse is probably lit)
	private WeaponSelectionScript 					myWeaponSelectionScript;				//used to fetch the player's currently selected weapon
	private PlayerRiderAnimScript 					riderAnimScript;						//used to make our rider throw the bomb with his animations
	private DroppableWeapon 						droppableWeaponSelected;				//the droppable weapon that we're currently holding
	private GameObject 								currentCopyOfDroppableObjectInHand;		//a copy of the physical object that represents our droppable weapon
	private bool									displayFuseCounterAsWholeNumbers;		//if true, we'll round our fuse timer to the nearest whole number, otherwise we'll display decimal values
	private int										DEBUGdrops;								//how many copies of our droppable weapon we've let go of
	
	/// <summary>
	/// Negative, so the spin runs backwards around the bike's right axis.
	/// </summary>
	private float 									DroppableSpinTorque = -5f;				//how much force a droppable has applied while falling to the ground
	#endregion

	
	#region functions (public)
	
	public void SetRiderAnimScript(PlayerRiderAnimScript animScript)
	{
		riderAnimScript = animScript;
	}

	new void Start()
	{
		myWeaponSelectionScript = GetComponent<WeaponSelectionScript>();
	}
	
	public	void AssignNewDroppableWeapon(DroppableWeapon newlySelectedDroppableWeapon)
	{
		droppableWeaponSelected = newlySelectedDroppableWeapon;
	}
	
	#endregion

	#region functions (private)
	
	/// <summary>
	/// Turning the component off does not stop coroutines, so a lit fuse or a pending reactivation
	/// still finishes after this disables itself. Something else has to re-enable it.
	/// </summary>
	new void Update ()
	{
		//if our currently held weapon is a droppable one
		if (myWeaponSelectionScript.GetCurrentSelectedWeapon() is DroppableWeapon)
		{
			CheckForDroppableWeaponInput();
		}
		else
		{
			//we're not holding a droppable weapon, and shouldn't run this script
			this.enabled = false;
		}
	}

	private void CheckForDroppableWeaponInput()
	{
		//if our weapon isn't waiting to 'refresh', ie: we didn't just drop a droppable weapon
		if (currentDroppableWeaponState != EnumDroppableWeaponState.WAITING_BETWEEN_DROPS)
		{
			// If both attacks are pressed on the same frame, the left side wins.
			if ((myInputManager.leftAttackPressed) || (myInputManager.rightAttackPressed))
			{
				//if we haven't lit our fuse yet, or we already have one lit
				if (currentDroppableWeaponState == EnumDroppableWeaponState.READY_TO_LIGHT_FUSE)
				{
					//the fuse will be lit while holding our physical object in our hand
					currentDroppableWeaponState = EnumDroppableWeaponState.FUSE_LIT;
					
					//attach the weapon to our rider's corresponding hand and trigger his bomb animation
					if (myInputManager.leftAttackPressed)
					{
						riderAnimScript.HoldDroppableWeaponLeft();
						// LEFT places the object on the right-hand weapon slot's parent and RIGHT
						// on the left one. StillInRiderHand relies on these same two parents.
						ShiftBombToAppropriateHand(MeleeCombatScript.AttackSide.LEFT);
					}
					else if (myInputManager.rightAttackPressed)
					{
						riderAnimScript.HoldDroppableWeaponRight();
						ShiftBombToAppropriateHand(MeleeCombatScript.AttackSide.RIGHT);		
					}
				
					//we'll dropkick / throw / drop the copy of our physical object later, but we'll need a copy to get the fuse timer started
					currentCopyOfDroppableObjectInHand = CreateCopyOfPhysicalWeaponToDrop();
				
					//our real physical weapon object will disappear for a little, until its copy is dropped to the ground
					droppableWeaponSelected.PhysicalWeaponObject.SetActive(false);	
				
					//only light the fuse if the weapon needs one (ie: the fuse time isn't 0)
					if (droppableWeaponSelected.FuseTime > 0f)
					{
						BeginFuseAudio(currentCopyOfDroppableObjectInHand.transform);
						StartCoroutine(BeginFuseCountdown(currentCopyOfDroppableObjectInHand));
					}
					else
					{
						//fuse runs out immediately
						DetonateDroppableWeaponCopy(currentCopyOfDroppableObjectInHand);
						LetGoOfDroppableWeaponCopyInHand();
					}
				}
				//weapon has already been lit, let the player drop it
				else if (currentDroppableWeaponState == EnumDroppableWeaponState.FUSE_LIT)
				{
					// Set before releasing, so the fuse coroutine's later detonation no longer
					// finds the copy in hand and does not start a second reactivation.
					currentDroppableWeaponState = EnumDroppableWeaponState.WAITING_BETWEEN_DROPS;
					
					riderAnimScript.LetGoOfDroppableWeapon();
					LetGoOfDroppableWeaponCopyInHand();
				}
			}
		}
	}
	
	/// <summary>
	/// The copy shares the original's parent, so it stays in the hand and counts as held until
	/// released.
	/// </summary>
	private GameObject CreateCopyOfPhysicalWeaponToDrop()
	{
		GameObject copyOfPhysicalWeapon = Instantiate(droppableWeaponSelected.PhysicalWeaponObject,
														droppableWeaponSelected.PhysicalWeaponObject.transform.position,
														droppableWeaponSelected.PhysicalWeaponObject.transform.rotation) as GameObject;
		
		copyOfPhysicalWeapon.transform.parent = droppableWeaponSelected.PhysicalWeaponObject.transform.parent;
		
		return copyOfPhysicalWeapon;	
	}
	
	private void ShiftBombToAppropriateHand(MeleeCombatScript.AttackSide newAttackSide)
	{
		if (newAttackSide == MeleeCombatScript.AttackSide.LEFT)
		{
			if (droppableWeaponSelected != null)
			{
				Transform droppablePhysicalTransform = droppableWeaponSelected.PhysicalWeaponObject.transform;
				Transform selectedWeaponsRightHandTransform = GetComponent<WeaponSelectionScript>().GetRightHandWeaponTransform();
			
				droppablePhysicalTransform.parent = selectedWeaponsRightHandTransform.parent;
				droppablePhysicalTransform.rotation = selectedWeaponsRightHandTransform.rotation;
				droppablePhysicalTransform.position = selectedWeaponsRightHandTransform.position;
			}
		}
		else
		{
			if (droppableWeaponSelected != null)
			{
				Transform droppablePhysicalTransform = droppableWeaponSelected.PhysicalWeaponObject.transform;
				Transform selectedWeaponsLeftHandTransform = GetComponent<WeaponSelectionScript>().GetLeftHandWeaponTransform();
			
				droppablePhysicalTransform.parent = selectedWeaponsLeftHandTransform.parent;
				droppablePhysicalTransform.rotation = selectedWeaponsLeftHandTransform.rotation;
				droppablePhysicalTransform.position = selectedWeaponsLeftHandTransform.position;
			}
		}
	}

	private void BeginFuseAudio(Transform copyOfPhysicalObject)
	{
		//does our droppable weapon have a sound associated with its fuse?
		if (droppableWeaponSelected.fuseAudio)
		{
			AudioSource clonedAudioSource = Instantiate(droppableWeaponSelected.fuseAudio, copyOfPhysicalObject.position, Quaternion.identity) as AudioSource;
			// Parented to the copy so the sound travels with it and is destroyed along with it.
			clonedAudioSource.transform.parent = copyOfPhysicalObject;
			
			clonedAudioSource.Play();
		}
	}
	
	/// <summary>
	/// The countdown text is created here and destroyed right before detonation, so it never
	/// outlives the fuse.
	/// </summary>
	private IEnumerator BeginFuseCountdown(GameObject copyOfPhysicalObject)
	{
		float remainingTimeOnFuse 							= droppableWeaponSelected.FuseTime;
		TextMesh myFuseCounter3dText 						= Instantiate(droppableWeaponSelected.fuseTextMesh) as TextMesh;
		FuseCountdownTextScript myFuseCountdownTextScript 	= myFuseCounter3dText.GetComponent<FuseCountdownTextScript>();
		
		//starting off, our fuse counter will follow our physical weapon in our hand
		myFuseCountdownTextScript.SetTransformToFollow(copyOfPhysicalObject.transform);
		
		
		//make our 3d text always point towards our camera
		if (myActorReferences.myCamera)
		{
			myFuseCountdownTextScript.SetCameraToFace(myActorReferences.myCamera);
		}		
		
		//display a starting fuse counter of 3 instead of 2.999.  We'll only display fuse values of 3, 2, 1 and 0.  anything after (0.9~0),
		myFuseCountdownTextScript.SetText(Mathf.Ceil(remainingTimeOnFuse).ToString());
		
		while (remainingTimeOnFuse > 0f)
		{
			if (displayFuseCounterAsWholeNumbers)
			{
				//if we have more than a second on our fuse, just sit and wait for a second
				//otherwise, our fuse time is really low, and we'll want to know how many whole seconds are left before the fuse runs out
				float timeToWaitTilNextFuseUpdate;
				
				// Waits of 1, 1 and then the remainder. Example: 2.5 waits 1, 1, 0.5, so the total
				// always equals FuseTime.
				if (remainingTimeOnFuse > 1f)
				{
					timeToWaitTilNextFuseUpdate = 1f;
				}
				else
				{
					timeToWaitTilNextFuseUpdate = remainingTimeOnFuse;
				}
				
				yield return new WaitForSeconds(timeToWaitTilNextFuseUpdate);
				
				remainingTimeOnFuse--;
				myFuseCountdownTextScript.SetText(Mathf.Ceil(remainingTimeOnFuse).ToString());
			}
			else
			{
				//just display our fuse counter normally, with one decimal place after the point
				remainingTimeOnFuse -= Time.deltaTime;
				myFuseCountdownTextScript.SetText(System.Math.Round(remainingTimeOnFuse, 1).ToString());
				
				yield return null;
			}
		}
		
		Destroy(myFuseCounter3dText.gameObject);
		DetonateDroppableWeaponCopy(copyOfPhysicalObject);
	}

	private void LetGoOfDroppableWeaponCopyInHand()
	{
		DEBUGdrops++;
		// Set here as well so that every release path, including a zero fuse, enters the wait.
		currentDroppableWeaponState = EnumDroppableWeaponState.WAITING_BETWEEN_DROPS;
		
		//redisplay our droppable weapon in our hand, once it can be thrown again
		StartCoroutine(WaitAndReActivatePhysicalWeaponObject());
			
		//detach our physical object from our player's hand
		//turn on physics for our fused object (and apply our bike's initial velocity) so it'll drop straight down
		
		currentCopyOfDroppableObjectInHand.transform.parent = null;				
			
		//activate / enable some stuff on our physical clone
		//turn on the collider so our weapon can collider with the ground
		currentCopyOfDroppableObjectInHand.GetComponentInChildren<Collider>().enabled = true;
				
		//apply physics to our object
		Rigidbody copyOfDroppableWeaponsRigidbody = currentCopyOfDroppableObjectInHand.GetComponentInChildren<Rigidbody>();
			
		//make sure we have a rigidbody in the first place before we do any of this
		if (copyOfDroppableWeaponsRigidbody)
		{
			copyOfDroppableWeaponsRigidbody.isKinematic = false;
			// Inherits the bike's velocity so the copy doesn't appear to stop dead in the air
			// beside the moving bike.
			copyOfDroppableWeaponsRigidbody.velocity = bikeRigidbody.velocity;	
			copyOfDroppableWeaponsRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
			
			//throw in a slight spin on our weapon while it's falling
			copyOfDroppableWeaponsRigidbody.AddTorque(bikeRigidbody.transform.right * DroppableSpinTorque, ForceMode.VelocityChange);
		}
	}
	
	/// <summary>
	/// This is the only place the state returns to READY_TO_LIGHT_FUSE.
	/// </summary>
	private IEnumerator WaitAndReActivatePhysicalWeaponObject()
	{
		yield return new WaitForSeconds(droppableWeaponSelected.MinTimeBetweenDrops);
		droppableWeaponSelected.PhysicalWeaponObject.SetActive(true);		
		currentDroppableWeaponState = EnumDroppableWeaponState.READY_TO_LIGHT_FUSE;
	}
	
	private void DetonateDroppableWeaponCopy(GameObject copyToDetonate)
	{		
		//if our droppable weapon copy is still in our hand, the player didn't throw it before the fuse burned out
		//we'll have to let it go on its own
		if (StillInRiderHand(copyToDetonate))
		{
			currentDroppableWeaponState = EnumDroppableWeaponState.WAITING_BETWEEN_DROPS;
			StartCoroutine(WaitAndReActivatePhysicalWeaponObject());
		}
		
		
		//detonate
		if (droppableWeaponSelected is DroppableExplosiveWeapon)
		{
			GameObject clonedExplosion = Instantiate((droppableWeaponSelected as DroppableExplosiveWeapon).explosionObj,
													 copyToDetonate.transform.position, Quaternion.identity) as GameObject;
		
			// Called right after Instantiate and before the explosion's Start runs, so damage
			// already knows its weapon.
			clonedExplosion.GetComponent<ExplosionScript>().SetAssociatedWeapon(droppableWeaponSelected);

			Destroy(copyToDetonate);
		}
	}
	
	/// <summary>
	/// Returns true if our copy of a droppable weapon is still parented to one of our rider's hands, otherwise, returns false
	/// </summary>
	private bool StillInRiderHand(GameObject copyOfDroppable)
	{
		if (((copyOfDroppable.transform.parent) == (GetComponent<WeaponSelectionScript>().GetRightHandWeaponTransform().parent)) ||
			(copyOfDroppable.transform.parent == (GetComponent<WeaponSelectionScript>().GetLeftHandWeaponTransform().parent)))
		{
			return true;	
		}
		else
		{
			return false;
		}
	}

	#endregion
}
