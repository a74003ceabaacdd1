using UnityEngine;

//Turns the camera motion blur on or off for a traffic car's meshes (fast oncoming cars blur, the others don't).
public class CarMotionBlurToggle : PimpedMonoBehaviour {
	
	public void ToggleMotionBlur(bool motionBlurOn, GameObject[] vehicleMeshes) {
		// filled in issue 11
	}
}
