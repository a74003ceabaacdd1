using UnityEngine;

//A collider of an actor (head, body...): a ColliderScript (it knows the rigidbody carrying it); HPColliderScript
//builds on it to pass hits on to the actor's health.
public class SimpleColliderScript : ColliderScript {
	
	//where, and turned which way, an impact effect should appear when this collider is struck.  The caller passes in its own
	//guess (where the blow came from, e.g. the weapon): the effect goes onto our surface at the point nearest to it, and
	//faces back out toward it.  If the guess is already inside us, it stays, facing out from our middle.
	public void DetermineDefaultEffectLocationAndRotation(ref Vector3 effectLocation, ref Quaternion effectRotation) {
		Vector3 pointOnOurSurface = collider.ClosestPointOnBounds(effectLocation);
		Vector3 outwardDirection = effectLocation - pointOnOurSurface;
		
		if (outwardDirection == Vector3.zero) {
			outwardDirection = pointOnOurSurface - collider.bounds.center;
		}
		if (outwardDirection != Vector3.zero) {
			effectRotation = Quaternion.LookRotation(outwardDirection);
		}
		
		effectLocation = pointOnOurSurface;
	}
}
