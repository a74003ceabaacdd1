using UnityEngine;
/// <summary>
/// Armor piece that scales incoming damage by which substances meet and tracks its own HP. Both hit
/// methods look up a TAGSubstance on this same GameObject.
/// </summary>
public class Armor : PimpedMonoBehaviour {
	[TooltipAttribute("We're not using this yet, but it's going to determine how many points of protection this helmet offers")]
	public float protectionPoints;
	private float currentArmorHp;		//the amount of HP this helmet currently has.  If it gets smashed in combat, its helmet will drop to zero HP and it may fall apart.

	protected RiderAttributesScript currentRider;	//if this armor is equipped, what rider does it belong to?
	protected Rigidbody bikeRigidBody;		//the player's motorcycle's rigidbody
	
	[TooltipAttribute("This piece of armor has its own HP.  When it gets to zero, it might shatter, fall off of the rider, etc.")]
	public float StartingArmorHp = 20f;
	
	
	
	protected virtual void Start() {
		// Armor HP is copied from the inspector value only here. Changing StartingArmorHp after
		// Start has no effect on this piece.
		currentArmorHp = StartingArmorHp;
	}
	
	
	
	
	//when we get hit with a weapon, this calculates how much HP should truly be removed from us.
	public float CalculateHPToRemoveAfterArmorHit(float baseHPToRemoveFromEnemyAttack, TAGSubstance substanceOfAttackerWeapon) {
		// If this armor has no TAGSubstance, ourSubstance is null, no inner test matches, and the
		// damage passes through unchanged.
		TAGSubstance ourSubstance = GetComponent<TAGSubstance>();
		
		float HPToRemove = baseHPToRemoveFromEnemyAttack;
		
		//spear hits metal helmet, so the spear loses some of its damage:
		if (substanceOfAttackerWeapon is TAGSubstanceMetalSharp) {
			if (ourSubstance is TAGSubstanceMetalBlunt) {
				// Example: a 20 HP sharp hit comes through as 12.
				HPToRemove *= 0.6f;
			}
		}
		//metal bat hits metal helmet: no change:
		else if(substanceOfAttackerWeapon is TAGSubstanceMetalBlunt) {
			if (ourSubstance is TAGSubstanceMetalBlunt) {
			}
		}
		//bullet hits helmet, so the bullet loses half its damage -- BULLET WITH BLUNT OBJECT CONTACT:
		else if(substanceOfAttackerWeapon is TAGSubstanceBullet) {
			if (ourSubstance is TAGSubstanceMetalBlunt) {
				// Example: a 20 HP bullet comes through as 10.
				HPToRemove *= 0.5f;
			}
		}
		
		// Other attacker substances, and a null attacker substance, return the base damage
		// unchanged.
		return HPToRemove;
	}
	
	
	
	//when armor gets hit with a weapon, the armor's own HP should also be reduced:
	public void DamageArmorItself(float baseHPToRemoveFromEnemyAttack, TAGSubstance substanceOfAttackerWeapon) {
		
		TAGSubstance ourSubstance = GetComponent<TAGSubstance>();
		
		//we don't damage ourselves when a spear hits us:
		if(substanceOfAttackerWeapon is TAGSubstanceMetalSharp) {
			if (ourSubstance is TAGSubstanceHelmet) {
				
			}
		}
		//we damage ourselves when we're hit by a blunt weapon
		else if (substanceOfAttackerWeapon is TAGSubstanceMetalBlunt || substanceOfAttackerWeapon is TAGSubstanceWoodWeapon || substanceOfAttackerWeapon is TAGSubstancePoliceBatonWeapon) {
			if (ourSubstance is TAGSubstanceHelmet) {
				// The armor loses the unreduced base damage, not the amount
				// CalculateHPToRemoveAfterArmorHit returns.
				currentArmorHp -= baseHPToRemoveFromEnemyAttack;
			}
		}
		//we're hit by a bullet, so we damage ourselves:
		else if(substanceOfAttackerWeapon is TAGSubstanceBullet) {
			if (ourSubstance is TAGSubstanceHelmet) {
				currentArmorHp -= baseHPToRemoveFromEnemyAttack;
			}
		}
		//this should never happen
		else if(substanceOfAttackerWeapon == null) {
			Debug.Log("WARNING!!!! Weapon that hit our game object does not have a substance tag on it!", this.gameObject);
		}
		//everything else doesn't harm our armor
		
		if (currentArmorHp <= 0f) {
			ArmorDestroyed();
		}
	}
	
	//virtual, because the helmet can combust, etc.
	public virtual void ArmorDestroyed() {
		
	}
	
	
	public void SetCurrentBikeRigidbody(Rigidbody motorcycleRigidBody) {
		bikeRigidBody = motorcycleRigidBody;
	}
	public void SetRider(RiderAttributesScript myRider) {
		currentRider = myRider;
	}
}
