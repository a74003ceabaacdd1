using UnityEngine;

//Moves its object at a constant velocity for a while (an impact effect that has no rigidbody keeps up with what it hit).
public class ConstantVelocityScript : PimpedMonoBehaviour {
	
	public void SetConstantVelocity(Vector3 velocity, float duration) {
		// filled in issue 6
	}
}
