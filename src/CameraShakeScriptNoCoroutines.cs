using UnityEngine;

//Shakes the camera it is on, from Update rather than coroutines.
public class CameraShakeScriptNoCoroutines : PimpedMonoBehaviour {
	
	public void DoShakeSimple(int numberOfShakes, Vector3 shakeAmount, float strength, float speed, float decay) {
		// filled in issue 4
	}
}
