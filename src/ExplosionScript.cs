using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every effect happens once, in Start. Anything set from outside must be set in the same frame the
/// explosion is instantiated.
/// </summary>
public class ExplosionScript : PimpedMonoBehaviour 
{
	#region variables (public)
	
	public GameObject								AshDecalPrefab;
	
	private	Vector3 								vector3DEBUG1;
	
	[TooltipAttribute("How big our explosion is.  The farther a rigidbody is from the center, the less force it'll have applied to it.")]
	public float ExplosionRadius 				= 2f;			//the raidus of our explostion
	
	[TooltipAttribute("The maximum force of our explosion (when a rigidbody is at the center of the explosion)")]
	public float MaxExplosionForce 			= 20;			//the force of our explosion 
	
	
	[TooltipAttribute("The audio source that plays when our explosion is created")]
	public AudioSource 			explosionAudio;
	
	[TooltipAttribute("The sphere that checks to see if players are in the vicinity of the explosion, so we can make their cameras shake")]
	public float ExplosionCameraShakeRadius	= 30f;
	
	[TooltipAttribute("What layers do we want our 'camera shake sphere' to collide with?  It should only be the one that player bikes are on")]
	public LayerMask				cameraShakeCollisionLayers;
	

	//DEBUGSTUFF
	private	List<Collider>							DEBUGCollidersToApplyForcesTo	= new List<Collider>();
	
	
	
	
	[TooltipAttribute("We'll attach this to a car that's hit by our explosion, so it will seem as though the car is on fire when it lands.")]
	public GameObject 				SmokeForCarPrefab;
	
		
	[TooltipAttribute("We'll attach this to a motorcycle that's hit by our explosion, so it will seem as though the car is on fire when it lands.")]
	public GameObject 				SmokeForBikePrefab;
	
	
	
	private	DroppableExplosiveWeapon				myAssociatedWeapon;					//the associated weapon we were spawned from 
	
	
	private	float DisableCarWheelFrictionDuration		= 6;
	
	private float ExplosionUpwardsModifier				= 3.5f;
	
	private	float CarExplosionForceMultiplier			= 5;
	
	/// <summary>
	/// Shake at the centre. It falls off linearly toward ExplosionCameraShakeRadius.
	/// </summary>
	private float MaxCameraShake						= 0.15f;					//the initial ammount of shake our camera has when attacke
	
	
	#endregion
	
	#region functions (public)
	
	private void Start()
	{
		ApplyExplosiveForcesAndDamage();
		PlayExplosionSound();
		ShakePlayerCameras();
	}
	
	public void SetAssociatedWeapon(Weapon associatedWeapon)
	{
		myAssociatedWeapon = associatedWeapon as DroppableExplosiveWeapon;
	}
	
	#endregion

	#region functions (private)
	
	private void	ApplyExplosiveForcesAndDamage()
	{			
		DEBUGCollidersToApplyForcesTo.Clear();
		
		//build a collider within our explosions main radius
		Collider[] itemsAffectedByExplosionForce	= Physics.OverlapSphere(transform.position, ExplosionRadius);		
		
		foreach(Collider myCollider in itemsAffectedByExplosionForce)
		{	
			//a collider can either accept an explosion force, or explode when it feels an explosion force
			//default is that this applied to mines
			//we can add more tags if need be
			if (myCollider.GetComponent<TAGAcceptExplosionForce>())
			{
				ApplyExplosionForce(myCollider);
			}
			
			//check for the existance of a health tracker script.  if we have it, our collider can either have damage applied to it
			//or its parent collider has damage applied to it)
			if (myCollider.GetComponent<HPColliderScript>())
			{
				ApplyExplosionDamage(myCollider);
			}	
			
			DrawAshDecal(myCollider);
		}
	}
	
	private void ApplyExplosionForce(Collider myCollider)
	{
		// Bikes are launched through their own coroutine and can also receive the rigidbody force
		// below.
		if (myCollider.GetComponent<BikeScript>())
		{
			StartCoroutine(myCollider.GetComponent<BikeScript>().FlyOffBikeFromExplosion());
			
			//add smoke to the broken bike
			if (SmokeForBikePrefab)
			{
				AddBikeSmoke(myCollider.transform);
			}	
		}
		
		//applying an explosive force to a rigidbody is easy
		if (myCollider.rigidbody)
		{
			DEBUGCollidersToApplyForcesTo.Add(myCollider);

			// Unity's explosion force fades with distance and is zero at ExplosionRadius. The
			// upwards modifier adds lift.
			myCollider.rigidbody.AddExplosionForce(MaxExplosionForce, transform.position, ExplosionRadius, ExplosionUpwardsModifier);
		}
		//some rigidbodies we'd like to have an explosive force applied to ARENT attached to our collider
		else if (myCollider.GetComponent<TAGAcceptExplosionForce>().OptionalRigidbody)
		{
			//find our 'extra' rigidbody, which will somehow be connected to the collider we found
			Rigidbody rigidbodyToApplyExplosionForceTo 	= myCollider.GetComponent<TAGAcceptExplosionForce>().OptionalRigidbody;
			// Non-car rigidbodies keep the base force. Cars get 5 times it: 20 * 5 = 100 with the
			// defaults.
			float multiplierForThisType					= 1.0f;
			
			//see if our rigidbody belongs to a car, because that will have it's tires popped by standard explosive force
			Car carAffectedByExplosion 					= rigidbodyToApplyExplosionForceTo.GetComponent<Car>();
			if (carAffectedByExplosion)
			{	
				//only a single explosion should be doing the following to each car, however
				//we'll keep it in anyways for debugging purposes

				//permanently disable wheelcolliders on our car, immediately 
				carAffectedByExplosion.PermanentlyDisableWheelColliders();
				carAffectedByExplosion.TemporarilyDisableEngine(9000);
				carAffectedByExplosion.PermanentlyDisableSteering();
				StartCoroutine(carAffectedByExplosion.DisableYVelocityLimitingForAwhile(900000));
				
				//after we've disabled our wheels, we want our explosion force to parent the same as a rigidbody attached
				//to our collider
				multiplierForThisType = CarExplosionForceMultiplier;
				
				
				//sometimes cars just burn a little bit after blowing up.  add some smoke to the car to make it look as though it's catching fire
				
				if (SmokeForCarPrefab)
				{
					AddCarSmoke(rigidbodyToApplyExplosionForceTo.transform);
				}
			}
			
			//that's all the special cases we'll be supporting right now.
			//apply the explosive force to our appropriate rigidbody
			rigidbodyToApplyExplosionForceTo.AddExplosionForce(MaxExplosionForce * multiplierForThisType, transform.position, ExplosionRadius, ExplosionUpwardsModifier);
		}
		//otherwise there really isn't anything to land on.
		else
		{
			// Only reachable for colliders carrying TAGAcceptExplosionForce with neither an
			// attached nor an optional rigidbody.
			Debug.Log("WARNING!! Collider " + myCollider.name + " has a tag that allows it to accept an explosion force, but a rigidbody to apply the force to cannot be found!", gameObject);
		}
	}
	
	private void ApplyExplosionDamage(Collider colliderThatExplosionHit)
	{
		//if our rider has an associated weapon, use that method to attempt to 'damage' our enemy
		//otherwise, just do it manually
		if (myAssociatedWeapon && myAssociatedWeapon.GetOwnerCombatObject())
		{
			myAssociatedWeapon.GetOwnerCombatObject().GetComponent<GeneralCombatScript>().AttemptToDamageTarget(colliderThatExplosionHit, myAssociatedWeapon);
		}
		else
		{
			HPColliderScript colliderScript = colliderThatExplosionHit.gameObject.GetComponent<HPColliderScript>();
			
			if (colliderScript.GetHealthTrackerScript())
			{
				colliderScript.GetHealthTrackerScript().DamageDealtAttempt(myAssociatedWeapon ? myAssociatedWeapon.CalculateExplosionDamage(colliderThatExplosionHit.transform.position) : 0, gameObject, colliderThatExplosionHit);
				
				Debug.Log("Explosion removed hp from " + colliderThatExplosionHit.name, gameObject);
			}
			else
			{
				Debug.Log("Our explosion tried to remove hp from " + colliderThatExplosionHit.name + " but his collider script didn't link to a health script!", gameObject);
			}
		}
	}
	
	private void DrawAshDecal(Collider colliderThatWasHit)
	{
		// If the explosion centre lies inside the bounds, this returns the centre itself, and the
		// direction below becomes a zero vector.
		Vector3 pointOnTarget = colliderThatWasHit.ClosestPointOnBounds(transform.position);
		Vector3 normalToHitPoint = (pointOnTarget - transform.position).normalized;
        
		DecalStaticsScript.CreateDecalSimple(AshDecalPrefab.GetComponent<DS_Decals>(), colliderThatWasHit.transform, pointOnTarget, normalToHitPoint, new Vector2(0, 0), new Vector2(0, 0));
	}
	
	private void PlayExplosionSound()
	{
		if (explosionAudio)
		{	
			explosionAudio.RRPlay();
		}
	}
	
	private void ShakePlayerCameras()
	{
		Collider[] itemsAffectedByCameraShake	= Physics.OverlapSphere(transform.position, ExplosionCameraShakeRadius, cameraShakeCollisionLayers);
		
		foreach(Collider myCollider in itemsAffectedByCameraShake)
		{
			//make sure our collider is attached to something with a camera
			if ((myCollider.GetComponent<ActorReferencesScript>()) && (myCollider.GetComponent<ActorReferencesScript>().myCamera))
			{		
				//scale the player's camera shake by their distance from our explosion
				float distanceFromEdge		= ExplosionCameraShakeRadius - (transform.position - myCollider.transform.position).magnitude;
				// Example: 30 radius, player 15 away gives 0.15 * 15/30 = 0.075. Abs covers a
				// collider touched by the sphere whose transform lies outside it: 36 away gives
				// 0.15 * 6/30 = 0.03.
				float ourCameraShake = MaxCameraShake * Mathf.Abs((distanceFromEdge / ExplosionCameraShakeRadius));
				
				myCollider.GetComponent<ActorReferencesScript>().myCamera.GetComponent<CameraShakeScriptNoCoroutines>().DoShakeSimple(5, new Vector3(1f, 1f, 1f), ourCameraShake, 67.3f, 0.4f);
			}
		}
	}
	
	
	
	private void AddCarSmoke(Transform car)	
	{
		// Parented so the smoke travels with the tumbling vehicle.
		GameObject smokeObjectForCar = Instantiate(SmokeForCarPrefab, car.position, Quaternion.identity) as GameObject;
		smokeObjectForCar.transform.parent = car;
	}
	
	
	private void AddBikeSmoke(Transform bike)	
	{
		GameObject smokeObjectForBike = Instantiate(SmokeForBikePrefab, bike.position, Quaternion.identity) as GameObject;
		smokeObjectForBike.transform.parent = bike;
	}
	
	
	
	#endregion
}
