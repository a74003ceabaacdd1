/*
 * Abstract base for weapons a rider holds. It keeps the HUD icons, the selection sound, the held
 * model, and the collider and rigidbody used once that model is dropped, plus two side deflect
 * colliders. Start logs warnings for a missing name or dropped collider, then switches both
 * deflect colliders off. An owning combat object is set through SetOwnerCombatObject, and
 * HitSomething later reports collisions to that owner's MeleeCombatScript.
 */
using UnityEngine;
public abstract class Weapon : PimpedMonoBehaviour {
	
	#region Variable Delarations	
	[Tooltip("we'll use this to see if a weapon is already in our inventory, and for other reasons I'm sure.")]
	public string weaponName;
	
	[Tooltip("The icon that will appear in our HUD, to show that this weapon is currently in the hands of the player.")]
	public Texture2D GUIIconSelected;
	[Tooltip("The icon that will appear in our HUD, to show that this weapon is currently in our inventory but isn't selected.")]
	public Texture2D GUIIconUnselected;
	
	[Tooltip("The actual 3d model that will be held in the player's hand.")]
	public GameObject PhysicalWeaponObject;
	
	[Tooltip("The collider that will be activated when the physical weapon object is dropped on the ground, when the rider is knocked off his bike.")]
	public Collider PhysicalWeaponDroppedCollider;
	[Tooltip("The rigidbody that will be set to nonkinematic when the physical weapon object is dropped on the ground, when the rider is knocked off his bike.")]
	public Rigidbody PhysicalWeaponDroppedRigidbody;

	[Tooltip("The sound that plays when we select the weapon from our inventory")]
	public AudioSource WeaponSelectedAudioSource;
	
	[Tooltip("If this is true, a player's rearview mirror will automatically popup when this weapon is selected")]
	public bool autoRearViewMirror = false;
	
	/// <summary>
	/// Null until SetOwnerCombatObject runs; HitSomething reads it without a check.
	/// </summary>
	protected GameObject ownerCombatObject;
	
	[Tooltip("The collider that our weapon will use for deflections on the left side")]
	public Collider leftSideDeflectCollider;
	
	[Tooltip("The collider that our weapon will use for deflections on the right side")]
	public Collider rightSideDeflectCollider;
	
	#endregion Variable Declarations
	

	#region Initialization
	// Use this for initialization
	protected virtual void Start () 
	{
		if(weaponName == string.Empty)
		{
			Debug.LogWarning("WARNING: Weapon " + gameObject.name + "does not have a weaponName assigned!!!");
		}
		
		// A missing dropped collider is only logged, with the game object as context, and start-up
		// carries on.
		if(!PhysicalWeaponDroppedCollider)
		{
			Debug.Log("WARNING!!! Our weapon doesn't have a collider for when it's knocked out of the rider's hand and bounces on the ground", gameObject);
		}

		// Runs last, so a weapon starts with both deflect colliders off whatever state they were
		// saved in.
		DisableAttackAndDeflectWeaponColliders();
		
	}
	
	/// <summary>
	/// Each side collider is optional, and an unassigned one is skipped. Subclasses may override
	/// this.
	/// </summary>
	public virtual void DisableAttackAndDeflectWeaponColliders()
	{
		if(leftSideDeflectCollider)
		{
			leftSideDeflectCollider.enabled = false;
		}
		
		if(rightSideDeflectCollider)
		{
			rightSideDeflectCollider.enabled = false;
		}
	}
	
	
	
	public void DisableDroppedWeaponCollider()
	{
	}
	#endregion Initialization
	
	#region Getters/Setters
	public GameObject GetPhysicalWeaponObject()
	{
		return PhysicalWeaponObject;
	}
	
	public Collider GetPhysicalWeaponDroppedOnGroundCollider()
	{
		return PhysicalWeaponDroppedCollider;
	}
	
	public AudioSource GetWeaponSelectAudioSource()
	{
		return WeaponSelectedAudioSource;
	}
	
	public void SetOwnerCombatObject(GameObject playerCombatObject)
	{
		ownerCombatObject = playerCombatObject;
	}
	
	public GameObject GetOwnerCombatObject()
	{
		return ownerCombatObject;
	}
	#endregion Getters/Setters
	
	
	
	
	/// <summary>
	/// Only the hit collider is passed on. An owner must be set first and must carry a
	/// MeleeCombatScript, or GetComponent yields null and the call throws.
	/// </summary>
	public void HitSomething(GameObject meleeAttackColliderObj, Collider otherColliderThatWasHit)
	{
		ownerCombatObject.GetComponent<MeleeCombatScript>().PhysicalWeaponCollision(otherColliderThatWasHit);
	}
}
