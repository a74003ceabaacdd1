using UnityEngine;
using System.Collections;

//A traffic car (UnityCar vehicle): what explosions do to it (wheels, engine, steering, the limit on its vertical speed),
//and the AI that drives it.
public class Car : PimpedMonoBehaviour {
	
	[Hovertip("The AI script that drives this car.")]
	public UnityCarAIControlScript carAIScript;
	[HideInInspector]
	public Transform thisCarTransform;
	
	public void PermanentlyDisableWheelColliders() {
		// filled in issue 11
	}
	
	public void PermanentlyDisableSteering() {
		// filled in issue 11
	}
	
	public void TemporarilyDisableEngine(float seconds) {
		// filled in issue 11
	}
	
	public IEnumerator DisableYVelocityLimitingForAwhile(float seconds) {
		yield break; // filled in issue 11
	}
}
