using UnityEngine;

public class LookAtCamera : MonoBehaviour {
	
	public Transform cameraToLookAt;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Turns this object's forward axis toward the target's position every frame.
		transform.LookAt(cameraToLookAt.position);
	}
}
