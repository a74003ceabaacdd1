using UnityEngine;

//Shakes the camera it is on, from Update rather than coroutines.
//The shake is an offset of the camera's local position that goes back and forth between random points, each shake a bit
//weaker than the one before.  It is put on just for the camera's render and taken off right after, so it never fights
//the scripts that place the camera (CameraScript sets its local position every frame).
public class CameraShakeScriptNoCoroutines : PimpedMonoBehaviour {
	
	private int shakesLeft;
	private Vector3 shakeAxes;					//which local axes shake, and how much (e.g. (0,1,0): only up and down)
	private float shakeStrength;					//how far from its place the camera goes on the first shake
	private float currentShakeDistance;			//how far from its place the camera goes on this shake
	private float shakeSpeed;					//first-shake distances a second
	private float shakeDecay;					//the part of the shake distance lost after each shake (0-1)
	
	[HideInInspector]
	public Vector3 currentShakeOffset;			//how far the shake has moved the camera from its place now
	private Vector3 shakeTarget;
	
	//numberOfShakes back-and-forth moves, along shakeAmount's axes, strength units from the camera's place at first,
	//moving speed times strength units a second, each shake decay (0-1) weaker than the last.
	public void DoShakeSimple(int numberOfShakes, Vector3 shakeAmount, float strength, float speed, float decay) {
		shakesLeft = numberOfShakes;
		shakeAxes = shakeAmount;
		shakeStrength = strength;
		currentShakeDistance = strength;
		shakeSpeed = speed;
		shakeDecay = decay;
		
		PickNextShakeTarget();
	}
	
	void Update() {
		if (shakesLeft == 0 && currentShakeOffset == Vector3.zero) {
			return;
		}
		
		currentShakeOffset = Vector3.MoveTowards(currentShakeOffset, shakeTarget, shakeSpeed * shakeStrength * Time.deltaTime);
		
		if (currentShakeOffset == shakeTarget && shakesLeft > 0) {
			shakesLeft--;
			currentShakeDistance *= 1f - shakeDecay;
			PickNextShakeTarget();
		}
	}
	
	//a random point on the other side of the camera's place from the last one; back to the place after the last shake
	void PickNextShakeTarget() {
		if (shakesLeft == 0) {
			shakeTarget = Vector3.zero;
			return;
		}
		
		Vector3 newTarget = Vector3.Scale(Random.onUnitSphere, shakeAxes).normalized * currentShakeDistance;
		if (Vector3.Dot(newTarget, shakeTarget) > 0f) {
			newTarget = -newTarget;
		}
		shakeTarget = newTarget;
	}
	
	void OnPreRender() {
		transform.localPosition += currentShakeOffset;
	}
	
	void OnPostRender() {
		transform.localPosition -= currentShakeOffset;
	}
}
