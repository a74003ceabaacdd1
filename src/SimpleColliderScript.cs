using UnityEngine;

//A collider of an actor (head, body...) that knows the rigidbody carrying it, like ColliderScript; HPColliderScript
//builds on it to pass hits on to the actor's health.
public class SimpleColliderScript : PimpedMonoBehaviour {
	
	[HovertipAttribute("Feel free to leave this blank.  If we want to get the velocity of the thing that we hit, but it doesn't have a rigidbody, we may need this reference.  An example is the head of a rider.")]
	public Rigidbody associatedRigidbody;
	
	public void SetAssociatedRigidbody(Rigidbody myAssociatedRigidbody) {
		associatedRigidbody = myAssociatedRigidbody;
	}
	
	//where, and turned which way, an impact effect should appear when this collider is struck.  The caller passes in its own
	//guess, which is kept if we have nothing better.
	public void DetermineDefaultEffectLocationAndRotation(ref Vector3 effectLocation, ref Quaternion effectRotation) {
		// filled in issue 6
	}
}
