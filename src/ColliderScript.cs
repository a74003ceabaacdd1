using UnityEngine;

//if this collider gets hit with a bullet or a melee weapon, a corresponding script on
//our parent gameobject is informed of this event.  That way, the player loses HP
//for getting hit.
public class ColliderScript : PimpedMonoBehaviour {
	
	
	[TooltipAttribute("Feel free to leave this blank.  If we want to get the velocity of the thing that we hit, but it doesn't have a rigidbody, we may need this reference.  An example is the arm of a rider.")]
	public Rigidbody associatedRigidbody;		//our collider for our arms, etc, is not attached to the riderto go all ragdollly on us.  When we get hit, we expect to get the velocity of our associated rigidbody, however, so we need this rigidbody

	
	
	
	
	
	
	/// <summary>
	/// Used when this collider has no rigidbody of its own. GetAssociatedRigidbody returns whatever
	/// was set last, which is null if the inspector field was left blank and nothing set it.
	/// </summary>
	public void SetAssociatedRigidbody(Rigidbody myAssociatedRigidbody) {
		associatedRigidbody = myAssociatedRigidbody;
	}
	
	public Rigidbody GetAssociatedRigidbody() {
		return associatedRigidbody;
	}
	
}
