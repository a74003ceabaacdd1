using UnityEngine;
using System.Collections;

//A traffic car (UnityCar vehicle): what explosions do to it (wheels, engine, steering, the limit on its vertical speed),
//and the AI that drives it.
public class Car : PimpedMonoBehaviour {
	
	[Tooltip("The AI script that drives this car.")]
	public UnityCarAIControlScript carAIScript;
	[Tooltip("The fastest this car may rise (meters a second), so that bumps and bikes don't send it flying.  Explosions lift the limit.")]
	public float maxUpwardsVelocity = 4.0f;
	[HideInInspector]
	public Transform thisCarTransform;
	[HideInInspector]
	public bool limitYVelocity = true;
	
	Rigidbody carRigidbody;
	float yVelocityLimitOffUntil;
	
	void Awake() {
		thisCarTransform = transform;
		carRigidbody = rigidbody;
	}
	
	void FixedUpdate() {
		// A kinematic body is moved by script, so its velocity is left alone. Only rising is
		// capped; falling speed is never limited.
		if (limitYVelocity && !carRigidbody.isKinematic && carRigidbody.velocity.y > maxUpwardsVelocity) {
			Vector3 limitedVelocity = carRigidbody.velocity;
			limitedVelocity.y = maxUpwardsVelocity;
			carRigidbody.velocity = limitedVelocity;
		}
	}
	
	//Popped tyres: the car lies on its body and can't drive any more (until it is repaired in the pool)
	public void PermanentlyDisableWheelColliders() {
		foreach (WheelCollider wheel in carAIScript.carControl.frontWheels) {
			wheel.enabled = false;
		}
		foreach (WheelCollider wheel in carAIScript.carControl.rearWheels) {
			wheel.enabled = false;
		}
	}
	
	//The front wheels stay where they are, whatever the driver does
	public void PermanentlyDisableSteering() {
		carAIScript.carControl.steeringDisabled = true;
	}
	
	public void TemporarilyDisableEngine(float seconds) {
		// Max keeps a longer engine cut already running from being shortened by a shorter, later
		// one.
		carAIScript.carControl.engineDisabledUntil = Mathf.Max(carAIScript.carControl.engineDisabledUntil, Time.time + seconds);
	}
	
	//Lets the car fly (e.g. from an explosion) for a while
	public IEnumerator DisableYVelocityLimitingForAwhile(float seconds) {
		float until = Time.time + seconds;
		// With overlapping explosions, the latest deadline wins.
		yVelocityLimitOffUntil = Mathf.Max(yVelocityLimitOffUntil, until);
		limitYVelocity = false;
		yield return new WaitForSeconds(seconds);
		// Only the coroutine whose deadline is still the latest turns limiting back on. An
		// earlier, shorter one ending can't clamp a car still flying from a later blast.
		if (until >= yVelocityLimitOffUntil) {
			limitYVelocity = true;
		}
	}
}
