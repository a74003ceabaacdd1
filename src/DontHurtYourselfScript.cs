using UnityEngine;

public class DontHurtYourselfScript : PimpedMonoBehaviour {
	
	
	[TooltipAttribute("Any objects in this array will not be able to be hit by this player's bullets or melee attacks.  We'll put our player's body and bikein this array at runtime, for example.")]
	public Collider[] selfColliders;
	
	
	
	
	
	
	
	
	//logs a warning if we weren't able to add the new collider.  This is because self colliders has a set number of slots
	public void AddAdditionalSelfCollider(Collider newCollider) {
		bool bColliderWasAdded = false;
		// Fills the first empty slot only. The array never grows, so its inspector length caps how
		// many colliders fit. The same collider added twice takes two slots.
		for (int i = 0; i < selfColliders.Length; i++) {
			if (selfColliders[i] == null) {
				selfColliders[i] = newCollider;
				bColliderWasAdded = true;
				break;
			}
		}
		
		if (!bColliderWasAdded) {
			// newCollider is dereferenced for the message, so it must not be null.
			Debug.Log("WARNING!!!!! there was no place to add collider " + newCollider.gameObject.name + " to the array of self colliders in " + this.gameObject.name);
		}
	}
}
