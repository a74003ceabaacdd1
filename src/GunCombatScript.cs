using UnityEngine;
using System.Collections;

/// <summary>
/// Aims, fires and applies hits for projectile weapons. SetLineOfFireOrigin, SetCamera and
/// SetupLineOfFireEndpointPosition must all run before the first Update.
/// </summary>
public class GunCombatScript : PimpedMonoBehaviour 
{
	bool boolDEBUG1;
	
	string stringDEBUG1;
	float floatDEBUG1;
	
	[Tooltip("Links to all the references for this player")]
	public ActorReferencesScript myActorReferences;
	PlayerResourcesScript myResourcesScript;
	DontHurtYourselfScript dontHurtSelfScript;
	public WeaponSelectionScript myWeaponSelectionScript;
	GeneralCombatScript generalCombatScript;

	public GameObject decalPrefabTestDEBUG;
	
	ProjectileWeapon currentWeapon;
	
	// This needs to be public guys!  Add it to your actor and make sure it is not assigned to this component right now!!!
	public Transform associatedBike;
	
	Transform lineOfFireOrigin;
	Transform lineOfFireEnd;
	
	RaycastHit gunfireHitData;
	public LayerMask ShootableLayers;
	
	float currentGunNextShotAlloweTimer;
	 
	InputManagerScript inputScript;
	PlayerCameraPivotScript myCameraPivotScript;
	Camera myCamera;
	
	TAGSubstanceBullet myBulletSubstanceTag;
	
	public void SetLineOfFireOrigin(Transform lofOrigin)
	{
		lineOfFireOrigin = lofOrigin;	
	}
	
	public void SetCamera(Camera theCamera)
	{
		myCamera = theCamera;
	}
	
	// This can be changed, if the player is not the one who set camera up!
	// He calls it before.  Only works for "player" style actors, since though
	// an AI may have a camera, its camera is disabled....
	public void SetupLineOfFireEndpointPosition()
	{
		GameObject lineOfFireEndCreation = new GameObject();
		lineOfFireEnd = lineOfFireEndCreation.transform;
		
		// The endpoint sits 100 units along the camera's forward axis. Parenting it to the camera
		// keeps the aim point following the view.
		lineOfFireEnd.position = myCamera.transform.position + myCamera.transform.forward * 100;
		lineOfFireEnd.parent = myCamera.transform;
	}
	
	void Start()
	{
		// Automatically add as many tags as we need
		myBulletSubstanceTag = 
		gameObject.AddComponent<TAGSubstanceBullet>();
		
		SetupScriptReferences();
	}
	
	void SetupScriptReferences()
	{
		inputScript = myActorReferences.myInputManager;
		myCameraPivotScript = myActorReferences.myCameraPivot.GetComponent<PlayerCameraPivotScript>();
		myResourcesScript = myActorReferences.myPlayerResourcesObj;
		myWeaponSelectionScript = GetComponent<WeaponSelectionScript>();
		generalCombatScript = GetComponent<GeneralCombatScript>();
		dontHurtSelfScript = GetComponent<DontHurtYourselfScript>();
	}
	
	public void AssignCurrentWeapon(ProjectileWeapon currentSelectedWeapon)
	{
		currentWeapon = currentSelectedWeapon;
	}
	
	void Update () 
	{
		if (myWeaponSelectionScript.GetCurrentSelectedWeapon() is ProjectileWeapon)
		{
			SetPhysicalWeaponRotation();
			CheckForGunFire();
		}
		else
		{
			// Once disabled, this component stops updating until something sets enabled again.
			enabled = false;
		}
	}
	
	void SetPhysicalWeaponRotation()
	{
		Vector3 lofDirectionNormalized = 
			(lineOfFireEnd.position - lineOfFireOrigin.position).normalized;
		currentWeapon.PhysicalWeaponObject.transform.forward = lofDirectionNormalized;
	}
	
	// This function checks if the player is firing the gun (clicking the mouse)
	// and fires if it should.  This can change depending on the weapon chosen.
	// There could be a long recharge for a plasma weapon, a faster fire rate
	// for a machine gun, the need for ammo in all but energy weapons, etc.
	void CheckForGunFire()
	{
		if (currentWeapon.bFullAuto)
		{
			CheckForRapidFireGunFire();
		}
		else
		{
			CheckForSingleShotGunFire();
		}
	}
	
	void CheckForRapidFireGunFire()
	{
		if (inputScript.gunFire)
		{
			// On full auto, the flash and the fire sound start once while the trigger is held and
			// stop on release, not once per shot.
			if (!currentWeapon.MuzzleFlashSystem.isPlaying)
			{
				currentWeapon.MuzzleFlashSystem.Play();
				currentWeapon.FireAudioSource.Play();
			}
			
			if (Time.time > currentGunNextShotAlloweTimer)
			{
				associatedBike.GetComponent<ActorReferencesScript>().myCamera.
				GetComponent<CameraShakeScriptNoCoroutines>().
				DoShakeSimple(1, new Vector3(0,1,0), 0.02f, 67.3f, 0.8f);
				
				// For example, firing at time 5.0 with MinTimeBetweenShots 0.1 allows the next
				// shot only after 5.1. The timer starts at 0, so the first shot is never held
				// back.
				currentGunNextShotAlloweTimer = Time.time + currentWeapon.MinTimeBetweenShots;
				
				if (currentWeapon is RayTraceProjectileWeapon)
				{
					AutoAimAndRayTraceFire();
				}
				else if (currentWeapon is PhysicalProjectileWeapon)
				{
					FirePhysicalProjectile();
				}
			}
		}
		else if (currentWeapon.MuzzleFlashSystem.isPlaying)
		{
			currentWeapon.MuzzleFlashSystem.Stop();
			
			if (currentWeapon.FireAudioSource)
			{
				currentWeapon.FireAudioSource.Stop();
			}
		}
	}
	
	void CheckForSingleShotGunFire()
	{
		if (Time.time > currentGunNextShotAlloweTimer && inputScript.gunFirePressed)
		{
			currentGunNextShotAlloweTimer = Time.time + currentWeapon.MinTimeBetweenShots;
			
			currentWeapon.MuzzleFlashSystem.Play();
			currentWeapon.FireAudioSource.Play();
			
			if (currentWeapon is RayTraceProjectileWeapon)
			{
				AutoAimAndRayTraceFire();
			}
			else if (currentWeapon is PhysicalProjectileWeapon)
			{
				FirePhysicalProjectile();
			}
			
			StartCoroutine(WaitThenCockGun());
		}
	}
	
	IEnumerator WaitThenCockGun()
	{
		// The cock sound plays at 60% of the cooldown. A 1 s cooldown plays it at 0.6 s.
		yield return new WaitForSeconds(currentWeapon.MinTimeBetweenShots * 0.6f);
		if (currentWeapon.GunCockSound)
		{
			currentWeapon.GunCockAudioSource.Play();
		}
	}
	
	// This small function is called when the player is about to fire a ray
	// trace projectile.  It determines the direction of the raycast based on
	// its screen rect from the camera's perspective.  This is where we'll
	// have the auto-aim move the bullet slightly if a target is very close
	// to where it is currently going to hit.
	void AutoAimAndRayTraceFire()
	{
		// Cast our object here so we don't need to re-cast commonly
		RayTraceProjectileWeapon currentWeaponCast = currentWeapon as RayTraceProjectileWeapon;
		
		// The radius is authored for a 1280-pixel-wide view and scales with width. A radius of 20
		// becomes 30 px at 1920 wide.
		float autoAimPixelDistanceForThisResolution = 
			currentWeaponCast.autoAimPxRadiusStandard * myCamera.camera.pixelWidth / 1280;
		
		Vector3 lineOfFireDirection;
		
		// When the closest target is within that radius, the shot aims straight at it. Otherwise
		// it follows the camera's endpoint.
		if (myCameraPivotScript.DetermineClosestTargetToCrossHair() <= autoAimPixelDistanceForThisResolution)
		{
			// Auto-aim code
			lineOfFireDirection = 
				(myCameraPivotScript.GetClosestTargetToCrossHair().position - 
				lineOfFireOrigin.position).normalized;
			
			Debug.DrawRay(lineOfFireOrigin.position, lineOfFireDirection * 80, Color.blue, 
			              4);
		}
		else
		{
			lineOfFireDirection = 
				(lineOfFireEnd.position - lineOfFireOrigin.position).normalized;
			
			Debug.DrawRay(lineOfFireOrigin.position, lineOfFireDirection * 80, Color.magenta, 
			              4);
		}
		
		GunShotRayTrace(lineOfFireDirection);
	}
	
	void GunShotRayTrace(Vector3 lineOfFireDirection)
	{
		// The range is 300 units. Raycast returns only the first hit, so a shot whose first hit is
		// one of our own colliders does nothing at all.
		if (Physics.Raycast(lineOfFireOrigin.position, lineOfFireDirection, out gunfireHitData, 300, ShootableLayers) 
			&& !RRStaticFunctions.IsValueInArray(dontHurtSelfScript.selfColliders,gunfireHitData.collider))
		{
			ImpactEffectsScript.impactEffectsScript.
				CreateImpactEffect(myBulletSubstanceTag,
				                   gunfireHitData.collider.GetComponent<TAGSubstance>(),
				                   gunfireHitData.transform,
				                   gunfireHitData.point,
				                   Quaternion.LookRotation(gunfireHitData.normal));
			
			DecalStaticsScript.CreateDecal(decalPrefabTestDEBUG, true,
				                               gunfireHitData.point - 0.5f * lineOfFireDirection,
				                               myCamera.transform.forward,
			    	                           gunfireHitData.collider,
				                               gunfireHitData.normal);
			
			ApplyBulletHitForce(lineOfFireDirection);
			ActOnObjectHit(gunfireHitData.collider);
		}
	}
	
	void ApplyBulletHitForce(Vector3 lineOfFireDir)
	{
		if (gunfireHitData.rigidbody)
		{
			gunfireHitData.rigidbody.AddForceAtPosition(lineOfFireDir * ((currentWeapon as RayTraceProjectileWeapon).RayTraceBulletForce), gunfireHitData.point);
		}
	}

	void ActOnObjectHit(Collider colliderThatBulletHit)
	{
		// Only colliders whose HPColliderScript has a health tracker take damage. Everything else
		// just gets effects and force.
		if (colliderThatBulletHit.GetComponent<HPColliderScript>() && 
		    colliderThatBulletHit.GetComponent<HPColliderScript>().GetHealthTrackerScript())
		{
			generalCombatScript.AttemptToDamageTarget(colliderThatBulletHit, currentWeapon);
		}
	}
	
	void FirePhysicalProjectile()
	{	
		// Cast our object here so we don't need to re-cast commonly
		PhysicalProjectileWeapon currentWeaponCast = currentWeapon as PhysicalProjectileWeapon;
		
		Vector3 lineOfFireDirection = 
			(lineOfFireEnd.position - lineOfFireOrigin.position).normalized;
		
		GameObject physProjectileClone = 
			Instantiate(currentWeaponCast.PhysicalProjectile,
			            lineOfFireOrigin.position + lineOfFireDirection * 2,
			new Quaternion(0,0,0,0)) as GameObject;
		
		Transform cloneTransform = physProjectileClone.transform;
		cloneTransform.forward = lineOfFireDirection;
		
		// physProjectileInitForce is read in the projectile's local axes: x is right, y is up, z
		// is forward.
		Vector3 impulseToApply = 
			cloneTransform.right * currentWeaponCast.physProjectileInitForce.x + 
			cloneTransform.up * currentWeaponCast.physProjectileInitForce.y + 
			cloneTransform.forward * currentWeaponCast.physProjectileInitForce.z;
		
		// The projectile takes the bike's velocity before the impulse is added, so its launch
		// speed is relative to the moving bike.
		physProjectileClone.rigidbody.velocity = associatedBike.rigidbody.velocity;
		physProjectileClone.rigidbody.AddForce(impulseToApply,ForceMode.Impulse);
	}
}
