using UnityEngine;

//Turns the camera motion blur on or off for a traffic car's meshes (fast oncoming cars blur, the others don't): Amplify
//Motion blurs the objects that carry an enabled AmplifyMotionObject.
public class CarMotionBlurToggle : PimpedMonoBehaviour {
	
	public void ToggleMotionBlur(bool motionBlurOn, GameObject[] vehicleMeshes) {
		foreach (GameObject vehicleMesh in vehicleMeshes) {
			AmplifyMotionObject motionObject = vehicleMesh.GetComponent<AmplifyMotionObject>();
			if (motionObject == null) {
				if (!motionBlurOn) {
					continue;
				}
				motionObject = vehicleMesh.AddComponent<AmplifyMotionObject>();
			}
			motionObject.enabled = motionBlurOn;
		}
	}
}
