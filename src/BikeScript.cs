using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//The motorcycle controller, for players and AI alike (BikeScriptAI is its AI half): it drives the bike's rigidbody from
//its input script and keeps, each physics step, what the AI, the camera and the HUD read about the bike.
public class BikeScript : PimpedMonoBehaviour {
	
	#region references
	[HideInInspector]
	public ActorReferencesScript actorReferences;
	[HideInInspector]
	public InputManagerScript inputScript;
	[HideInInspector]
	public Transform thisBikeTransform;
	[HideInInspector]
	public Rigidbody thisBikeRigidbody;
	[Hovertip("The front wheel collider.")]
	public WheelCollider colliderFL;
	[Hovertip("The rear wheel collider.")]
	public WheelCollider colliderRL;
	#endregion
	
	#region state the other scripts read
	[HideInInspector]
	public Vector3 thisBikePosition;
	[HideInInspector]
	public Vector3 thisBikeTransformForward;
	[HideInInspector]
	public Vector3 thisBikeTransformRight;
	[HideInInspector]
	public Vector3 thisBikeLocalVelocity;
	[HideInInspector]
	public float horizontalSpeedInFixedUpdate;
	[HideInInspector]
	public Vector3 localNormal;									//the ground's normal under the bike, in the bike's space
	[HideInInspector]
	public float currentCosmeticBikeLean;
	
	[HideInInspector]
	public bool bKnockedOffBike;
	[HideInInspector]
	public bool bKicked;
	[HideInInspector]
	public bool bNitroOn;
	[HideInInspector]
	public bool bInReverseGear;
	[HideInInspector]
	public bool bWheelsOffGroundForAwhile;
	[HideInInspector]
	public bool bDrivingOnTerrain;
	[HideInInspector]
	public bool showOffRoadGUI;
	[HideInInspector]
	public bool isObjectDirectlyInFrontOfBike;
	
	[HideInInspector]
	public float nearestPlayerSqrDistance;
	[HideInInspector]
	public bool isWithin200UnitsOfPlayer;
	[HideInInspector]
	public bool isInViewOfCamera;
	[HideInInspector]
	public List<Transform> bikeTransformsWeAreCurrentlyCollidingWith = new List<Transform>();
	#endregion
	
	#region setup (called by ActorReferencesScript)
	public void SetupBikeScript() {
		// filled in issue 3
	}
	
	public void SetupBikePrefabInstance(BikeAttributesScript bikeAttributes) {
		// filled in issue 3
	}
	
	public void SetRagDollControlScript(RagDollControlScript ragDollControlScript) {
		// filled in issue 3
	}
	
	public void SetOffRoadParticleSystem(ParticleSystem offRoadParticleSystem) {
		// filled in issue 3
	}
	#endregion
	
	#region riding
	public float GetForwardSpeed() {
		return 0f; // filled in issue 4
	}
	
	public bool GetIfBikeInAirForAwhile() {
		return false; // filled in issue 4
	}
	
	public void BikeKicked(Vector3 kickedDirection, MeleeCombatScript.AttackSide sideKickedFrom) {
		// filled in issue 4
	}
	
	public void StartNewKickAttackBikeLean(MeleeCombatScript.AttackSide kickSide) {
		// filled in issue 4
	}
	
	public IEnumerator FallOffBikeFromBeatDown() {
		yield break; // filled in issue 4
	}
	
	public IEnumerator FlyOffBikeFromExplosion() {
		yield break; // filled in issue 4
	}
	#endregion
}
