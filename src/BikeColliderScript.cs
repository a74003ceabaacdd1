using UnityEngine;

//On the actor: sets up the bike's colliders.
public class BikeColliderScript : PimpedMonoBehaviour {
	
	public void SetupBikeCollider() {
		// filled in issue 3
	}
}
