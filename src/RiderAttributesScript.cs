/*
 * Holds the rider's inspector-assigned attach points and colliders. It connects the head and body
 * hit colliders to a health tracker and to the rigidbody of the bike being ridden. At Start it
 * adds a tag component to each of those colliders and logs a warning if either kick collider is
 * unassigned. The head collider can be switched off and on again through its GameObject.
 */
using UnityEngine;

public class RiderAttributesScript : PimpedMonoBehaviour {
	
	[Tooltip("The attach point of the left-handed weapon.  The left handed weapon will become its child.")]
	public Transform LeftHandWeaponAttach;

	[Tooltip("The attach point of the right-handed weapon.  The right handed weapon will become its child.")]
	public Transform RightHandWeaponAttach;
	
	[Tooltip("The collider on the left foot that's activated when we activate a kick attack.")]
	public Collider LeftKickCollider;
	
	[Tooltip("The collider on the right foot that's activated when we activate a kick attack.")]
	public Collider RightKickCollider;
	
	[Tooltip("The attach point for helmets.  The helmet our rider is wearing will become this object's child.")]
	public Transform HelmetAttach;
	
	[Tooltip("This represents the tip of our gun.  Guns are always held in the right hand.")]
	public Transform GunWeaponLineOfFireOrigin;
	
	[Tooltip("This is the main body collider used for allowing our rider to take damage from bullets and melee weapons.  It is NOT involved in ragdolling.")]
	public Collider mainBodyCollider;
	
	[Tooltip("This is the head collider used for allowing our rider to take damage from bullets and melee weapons in the head (when not wearing a helmet).  It is NOT involved in ragdolling.")]
	public Collider mainHeadCollider;
	
	
	
	/// <summary>
	/// This disables the collider's whole GameObject, not only the collider. It assumes
	/// mainHeadCollider is assigned.
	/// </summary>
	public void DeactivateHeadCollider(){
		this.mainHeadCollider.gameObject.SetActive(false);
	}
	
	
	/// <summary>
	/// Head and body both point at the same tracker, so a hit on either reduces one shared HP pool.
	/// A missing collider or a missing HPColliderScript only logs a warning and is otherwise
	/// skipped.
	/// </summary>
	public void SetupActorHealthTrackerReferences(HealthTrackerScript healthTracker){
		
		if(mainBodyCollider){
			//the body should be able to be hit by bullets
			if(mainBodyCollider.GetComponent<HPColliderScript>()){
				mainBodyCollider.GetComponent<HPColliderScript>().SetHealthTrackerScript(healthTracker);
			} else {
				Debug.Log("WARNING!!!!!! The main body collider on rider " + this.gameObject.name + " is missing its AttackableColliderScript!",this.gameObject);
			}
		} else {
			Debug.Log("WARNING!!!!!! Can't find the main body collider on rider " + this.gameObject.name,this.gameObject);
		}
	
		if(mainHeadCollider){
			//the head should be able to be hit by bullets
			if(mainHeadCollider.GetComponent<HPColliderScript>()){
				mainHeadCollider.GetComponent<HPColliderScript>().SetHealthTrackerScript(healthTracker);
			} else {
				Debug.Log("WARNING!!!!!! The main head collider on rider " + this.gameObject.name + " is missing its AttackableColliderScript!",this.gameObject);
			}
		} else {
			Debug.Log("WARNING!!!!!! Can't find the main head collider on rider " + this.gameObject.name,this.gameObject);
		}
	}
	
	/// <summary>
	/// Unlike the tracker setup, a missing collider or HPColliderScript is skipped here without any
	/// warning.
	/// </summary>
	public void SetReferencesToBike(Rigidbody motorcycleBeingRidden){
		if(this.mainBodyCollider && this.mainBodyCollider.GetComponent<HPColliderScript>()){
			//the body collider can do damage to the bike when it is hit
			this.mainBodyCollider.GetComponent<HPColliderScript>().SetAssociatedRigidbody(motorcycleBeingRidden);
		}
		
		if(this.mainHeadCollider && this.mainHeadCollider.GetComponent<HPColliderScript>()){
			//the head collider can do damage to the bike when it is hit
			this.mainHeadCollider.GetComponent<HPColliderScript>().SetAssociatedRigidbody(motorcycleBeingRidden);
		}
	}
	
	
	// Use this for initialization
	void Start () {
		// Tagging happens at Start, so colliders assigned after that point get no tag component.
		GiveTagsToHeadAndBodyCollider();
		
		if(this.RightKickCollider == null){
			Debug.Log("WARNING!! Your rider prefab doesn't have his right foot kick collider setup",this.gameObject);
		}
		if(this.LeftKickCollider == null){
			Debug.Log("WARNING!! Your rider prefab doesn't have his left foot kick collider setup",this.gameObject);
		}
	}
	
	/// <summary>
	/// The body collider's object gets TAGRiderBodyArea and the head collider's object gets
	/// TAGRiderHeadArea, and each is added only when that collider is assigned.
	/// </summary>
	void GiveTagsToHeadAndBodyCollider(){
		if(this.mainBodyCollider){
			this.mainBodyCollider.gameObject.AddComponent<TAGRiderBodyArea>();
		}
		if(this.mainHeadCollider){
			this.mainHeadCollider.gameObject.AddComponent<TAGRiderHeadArea>();
		}
	}
	
	/// <summary>
	/// This reverses DeactivateHeadCollider and has the same requirement that mainHeadCollider is
	/// assigned.
	/// </summary>
	public void ReactivateHeadCollider(){
		this.mainHeadCollider.gameObject.SetActive(true);
	}
}
