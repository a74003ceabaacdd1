/*
 * Manages one reusable physics fragment. initialize caches its components, sets fixed rigidbody
 * values, and takes its layer and optional physics material from the shared ExploderObject2
 * instance. disableAndSave hides and freezes the fragment. activateAtTransform moves it onto a
 * given transform, re-enables it and launches it with a velocity built from the impact velocity
 * and the direction away from the hit point. A coroutine then calls disableAndSave after 5 to 7
 * seconds. initialize must run before the other methods because they use the cached fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class pieceOfMesh : MonoBehaviour {
	public Transform thisTransform;
	public Rigidbody thisRigidbody;
	public MeshRenderer thisMeshRenderer;
	public MeshFilter thisMeshFilter;
	public BoxCollider thisBoxCollider;
	
	private Color colorStart;
	private Color colorEnd;
	
	private Vector3 originalScale;
	/// <summary>
	/// Lets only the first disableAndSave call record originalScale, so later calls keep the first
	/// value.
	/// </summary>
	private bool firstDisableAndSave = true;
	
	public void initialize()
	{
		thisTransform = transform;
		thisRigidbody = rigidbody;
		thisMeshFilter = GetComponent<MeshFilter>();
		thisMeshRenderer = GetComponent<MeshRenderer>();
		thisBoxCollider = this.GetComponent<BoxCollider>();
		thisRigidbody.mass = 1.0f;
		thisRigidbody.drag = 1.0f;
		thisRigidbody.angularDrag = 0.6f;

		gameObject.layer = RRStaticFunctions.DetermineLayerNumberChecked(ExploderObject2.exploderObject2.pieceOfMeshLayer);

		if(ExploderObject2.exploderObject2.physicsMaterial != null)
		{
			thisBoxCollider.material = ExploderObject2.exploderObject2.physicsMaterial;	
		}
	}
		
	public void disableAndSave() {
		if(firstDisableAndSave)
		{
			originalScale = thisTransform.localScale;
			firstDisableAndSave = false;
		}
		// Velocities are cleared before the body is made kinematic, and only while it is still
		// non-kinematic.
		if(!thisRigidbody.isKinematic)
		{
			thisRigidbody.velocity = Vector3.zero;
			thisRigidbody.angularVelocity = Vector3.zero;
		}
		thisRigidbody.isKinematic = true;
		thisMeshRenderer.enabled = false;
		thisBoxCollider.enabled = false;
	}
	
	public void activateAtTransform(Transform newParentObject, Vector3 impactVelocity, Vector3 positionOfHittingObject) {
		// Cancels a pending disable timer from an earlier activation, so a reused fragment is not
		// hidden early.
		StopAllCoroutines();
		thisTransform.localScale = originalScale;
		thisTransform.parent = newParentObject;
		thisTransform.position = newParentObject.position;
		thisTransform.rotation = newParentObject.rotation;
		thisTransform.localScale = newParentObject.localScale;
		thisMeshRenderer.enabled = true;
		thisBoxCollider.enabled = true;
		thisRigidbody.isKinematic = false;
		
		Vector3 boxColliderPosition = thisTransform.position + thisBoxCollider.center * 0.5f;
	
		Vector3 fragmentCenterMinusHitPosition = boxColliderPosition - positionOfHittingObject;
		Vector3 relativeHittingPosition = fragmentCenterMinusHitPosition.normalized;
		// Keeps only the impact component along the outward direction, e.g. impact (10,0,0) and
		// direction (0.6,0,0.8) give a dot product of 6 and a result of (3.6,0,4.8).
		fragmentCenterMinusHitPosition = relativeHittingPosition * Vector3.Dot(impactVelocity, relativeHittingPosition);
		fragmentCenterMinusHitPosition.y = impactVelocity.y; //Explosions don't apply impactVelocity for the y axis, but bullets like the mean component there
		// Continuing the example: (6,0,0) + (3.6,0,4.8) × 0.68 = (8.448,0,3.264).
		thisRigidbody.velocity = impactVelocity * 0.6f + fragmentCenterMinusHitPosition * 0.4f * 1.7f;
		thisRigidbody.angularVelocity = Random.onUnitSphere * Random.Range(0.1f, 0.9f);
		StartCoroutine(shrinkGameObjectAfterSevenSeconds());
	}
	
	IEnumerator shrinkGameObjectAfterSevenSeconds(){
		// The wait is 5 to 7 seconds.
		yield return new WaitForSeconds(5.0f + Random.Range(0.0f, 2.0f));
		disableAndSave();
	}
	
	Quaternion GetRandomInsideCone (float conicAngle) {
		// Get a rotation whose angle can be from 0 to conicAngle degrees around up
		Quaternion conicRotation = Quaternion.AngleAxis(Random.Range(0.0f, conicAngle), Vector3.up);
		
		// Get a rotation of zero degrees around forward
		Quaternion rotateAroundForward = Quaternion.AngleAxis(0.0f, Vector3.forward);
		
		// The forward rotation is zero degrees, so the result equals conicRotation.
		return rotateAroundForward * conicRotation;
	}
}
