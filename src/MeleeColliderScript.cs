using UnityEngine;

//On a melee weapon's attack and deflect colliders (triggers): passes their contacts on to the weapon and says whether it is deflecting.
//The owner's MeleeCombatScript switches these colliders on for the hit window of a swing, or for a deflect.
public class MeleeColliderScript : PimpedMonoBehaviour {
	
	[Tooltip("The weapon this collider belongs to.  The physical weapon object gets moved from hand to hand, so we can't just look up through our parents to find it.")]
	public Weapon myWeapon;
	
	//something entered our attack or deflect collider: the weapon tells its owner's melee combat script what we hit
	void OnTriggerEnter(Collider otherColliderThatWasHit) {
		// Passes this collider's object so the weapon can tell which of its colliders made
		// contact.
		myWeapon.HitSomething(gameObject, otherColliderThatWasHit);
	}
	
	//we are deflecting when we are one of our weapon's deflect colliders and we're switched on (only during a deflect)
	public bool GetIfDeflecting() {
		// Only the component on this object is checked. An attack collider always answers false,
		// and a deflect collider only while switched on.
		return collider.enabled && (collider == myWeapon.leftSideDeflectCollider || collider == myWeapon.rightSideDeflectCollider);
	}
}
