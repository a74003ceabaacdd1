using UnityEngine;

//Moves its object at a constant velocity for a while (an impact effect that has no rigidbody keeps up with what it hit).
//When the time is up, the script removes itself, and the effect stays where it got to.
public class ConstantVelocityScript : PimpedMonoBehaviour {
	
	private Vector3 constantVelocity;
	private float timeToStopMoving;
	
	public void SetConstantVelocity(Vector3 velocity, float duration) {
		constantVelocity = velocity;
		timeToStopMoving = Time.time + duration;
	}
	
	public Vector3 GetConstantVelocity() {
		return constantVelocity;
	}
	
	void Update() {
		if (Time.time >= timeToStopMoving) {
			Destroy(this);	//pooled effects get a new one each time they're spawned
			return;
		}
		
		transform.position += constantVelocity * Time.deltaTime;
	}
}
