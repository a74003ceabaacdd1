using UnityEngine;

//On a solid object such as a weapon's physical model: the rigidbody that moves it, so whatever it hits can
//get that rigidbody's velocity even though the collider itself has no rigidbody.
public class SolidColliderScript : PimpedMonoBehaviour {
	[HovertipAttribute("The rigidbody that carries this collider around, e.g. the bike of the rider holding this weapon.")]
	public Rigidbody associatedRigidbody;
}
