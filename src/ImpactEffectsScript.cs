/*
 * Turns a collision between two tagged substances into pooled visual effects and positioned
 * sounds, and can briefly freeze game time to stress a hit. CreateImpactEffect tests the runtime
 * types of the two tags, first tag and then second, and for each listed pair sends prefabs to
 * GenerateEffect and a sound array to one of the two PlayImpactAudio overloads; a pair with no
 * branch produces nothing. GenerateEffect spawns through the shared spawn pool only when some
 * player camera can see the spot, then either gives the effect the struck rigidbody's velocity or
 * parents it to the struck transform. The velocity-scaled sound overload lowers a shared
 * AudioSource's volume, and a coroutine puts the volume back once playback ends, while a
 * half-second counter limits how often car debris appears. The static instance is set in Awake,
 * and the spawn pool and player list must exist before any effect is generated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Awake stores each instance in the static field, so if several instances exist, the one that woke
/// last is the one reached through it.
/// </summary>
public class ImpactEffectsScript : PimpedMonoBehaviour {
	
	/// <summary>
	/// Static handle to the active instance. It is null until an Awake has run, so calls made
	/// through it before then throw.
	/// </summary>
	[HideInInspector]
	public static ImpactEffectsScript impactEffectsScript;
	
	
	/// <summary>
	/// When this is false, ImpactPause exits at once and skips both its delay and the freeze, so
	/// DoImpactPause does nothing.
	/// </summary>
	[Tooltip("If this is true, we'll allow game objects to call a function which momentarily pauses the game, in orderto highlight big impacts.")]
	public bool bAllowImpactPauses;
	/// <summary>
	/// True from the moment a freeze starts until one ends. It decides whether the current
	/// Time.timeScale is worth saving, because during a freeze the scale already reads 0.
	/// </summary>
	private bool bCurrentlyInImpactPause;
	/// <summary>
	/// The time scale to restore after a freeze. It is written only when no freeze is active, so a
	/// freeze that starts during another one restores the pre-freeze value rather than 0.
	/// </summary>
	private float timeScaleBeforePause;
	
	
	/// <summary>
	/// Used only when clothing hits desert or snowy terrain. A downward ray of 5 units against this
	/// mask that finds road means the body is lying on the road, and the terrain effect is skipped.
	/// </summary>
	[Tooltip("Because easyroads lays the road right on top of the terrain, the only way to distinguish between the two is to do a raycast.  So here we wantthe road collision layer")]
	public LayerMask roadOnlyRayTraceMask;
	
	
	/// <summary>
	/// Any of these prefab slots may be left empty. GenerateEffect does nothing when handed a null
	/// prefab, so an empty slot just drops that part of the effect.
	/// </summary>
	[Tooltip("Blood splatter impact effect prefab")]
	public GameObject bloodSplatterPrefab;
	
	[Tooltip("The sparks that appear when a bullet hits something metal")]
	public GameObject impactBulletSparksPrefab;
	
	[Tooltip("The sparks and lens flair impact effect prefab for metal on metal melee collisions.")]
	public GameObject impactSparksPrefab;
	
	[Tooltip("The image distortion wave effect prefab.")]
	public GameObject impactImageDistortPrefab;
	
	[Tooltip("The dust effect prefab when a melee weapon hits a person.")]
	public GameObject impactBodyDustPrefab;
	
	[Tooltip("The spark effect that we get on certain impacts, like those involving vehicles")]
	public GameObject impactBigSparkPrefab;
	
	[Tooltip("We'll generate this in cases like when a ragdoll hits the road.")]
	public GameObject impactGroundDirtCloud;
	
	[Tooltip("We'll generate this in cases like when a ragdoll hits snowy road.")]
	public GameObject impactGroundSnowCloudLight;
	
	[Tooltip("We'll generate this in cases like when a ragdoll hits snowy terrain.")]
	public GameObject impactGroundSnowCloudThick;
	
	[Tooltip("This will be for when we kick another bike.")]
	public GameObject impactKickDust;
	
	[Tooltip("We'll generate this in cases like when a windshield bursts on collision.")]
	public GameObject bigGlassShatter;
	
	[Tooltip("We'll generate this in cases like when a car crashes into the ground or another car,or when a bike crashes into a car.")]
	public GameObject carDebris;
	
	[Tooltip("We'll generate this in cases when a bike collides with the road.")]
	public GameObject bikeOnRoadDebris;
	
	[Tooltip("We'll generate this in cases when a bike tire collides a dusty road.")]
	public GameObject bikeOnRoadDustCloud;
	
	[Tooltip("The impact effect that happens when bikes collide with eachother")]
	public GameObject bikeImpactDirtCloud;
	
	[Tooltip("The impact effect that happens when one metalic weapon deflects another one")]
	public GameObject metalOnMetalDeflectPrefab;
	
	[Tooltip("The impact effect that happens when something hits a wooden object like a telephone pole or fence")]
	public GameObject impactWoodShatterObstacle;
	
	[Tooltip("The impact effect that happens when a wooden object is deflected by another weapon.")]
	public GameObject impactWoodWeaponDeflect;
	
	[Tooltip("The impact effect that happens when a police baton is deflected by another weapon.")]
	public GameObject impactPoliceBatonDeflect;
	
	
	/// <summary>
	/// Each array is handed to RRStaticFunctions.ChooseRandomAudioSource. The chosen AudioSource is
	/// moved to the impact point and replayed, so one scene source serves every impact that picks
	/// it. The velocity-scaled path also changes its volume for the length of the clip.
	/// </summary>
	[Tooltip("One of these audio sources will be randomly chosen when glass shatters.")]
	public AudioSource[] glassShatterSounds;
	
	[Tooltip("One of these audio sources will be randomly chosen when we bang on something metal.")]
	public AudioSource[] bangOnMetalSounds;
	
	[Tooltip("One of these audio sources will be randomly chosen when we hit a sword on something metal.")]
	public AudioSource[] swordOnMetalSounds;
	
	[Tooltip("One of these audio sources will be randomly chosen when a sword hits the road")]
	public AudioSource[] swordOnRoadSounds;

	[Tooltip("Sounds for when cars hit eachother")]
	public AudioSource[] carCrashSounds;
	
	[Tooltip("One of these audio sources will be randomly chosen when we hit a vehicle with another vehicle.")]
	public AudioSource[] vehicleOnVehicleSounds;
	
	[Tooltip("One of these audio sources will be randomly chosen when a body part (such as a ragdoll) collides with the groud.")]
	public AudioSource[] bodyOnGroundSounds;
	
	[Tooltip("One of these audio sources will be randomly chosen when a body part is stabbed.")]
	public AudioSource[] stabbingSounds;
	
	[Tooltip("One of these audio sources will be randomly chosen when a stabbing weapon (like a sword) collides with something like a helmet.")]
	public AudioSource[] stabHelmetSounds;
	
	[Tooltip("One of these audio sources will be randomly chosen when a blunt weapon (like a sledgehammer) collides with something like a helmet.")]
	public AudioSource[] bluntOnHelmetSounds;
	
	[Tooltip("One of these audio sources will be randomly chosen when a blunt weapon (like a sledgehammer) collides with a rider's body.")]
	public AudioSource[] bluntOnBodySounds;
	
	[Tooltip("One of these audio sources will be randomly chosen when a blunt weapon (like a sledgehammer) collides with the road.")]
	public AudioSource[] bluntOnRoadSounds;
	
	[Tooltip("One of these audiosources will be randomly chosen when a blunt metal weapon deflects another blunt metal weapon.")]
	public AudioSource[] bluntMetalOnBluntMetalSounds;

	[Tooltip("One of these audiosources will be randomly chosen when a sharp metal weapon collides with a wood weapon.")]
	public AudioSource[] swordOnWoodWeaponSounds;
	
	[Tooltip("One of these audiosources will be randomly chosen when a wood weapon collides with a baton or other wood weapon.")]
	public AudioSource[] woodOnWoodWeaponSounds;
	
	[Tooltip("One of these audiosources will be randomly chosen when a wood weapon collides with a blunt metal weapon such as a pipe.")]
	public AudioSource[] metalBluntOnWoodWeaponSounds;
	
	[Tooltip("One of these audio sources will be randomly chosen when a blunt METAL weapon (like a sledgehammer) collides with a rider's skull.")]
	public AudioSource[] skullCrackingSounds;
	
	[Tooltip("One of these audio sources will be randomly chosen when a wood weapon (like a baseball bat) collides with a rider's skull.")]
	public AudioSource[] woodWeaponOnSkullSounds;
	
	[Tooltip("One of these audio sources will be randomly chosen when kick hits a bike.")]
	public AudioSource[] kickMetalSounds;

	[Tooltip("One of these audio sources will play when a metal weapon deflects another metal weapon.")]
	public AudioSource[] metalOnMetalDeflectSounds;
	
	[Tooltip("One of these audio sources will play when a bike smashes through a wooden fence.")]
	public AudioSource[] woodShatterSounds;

	[Tooltip("One of these audio sources will play when a helmet hits the road.")]
	public AudioSource[] helmetHitRoadSounds;

	[Tooltip("One of these audio sources will play when a wooden weapon (like a baseball bat) hits the road.")]
	public AudioSource[] woodWeaponOnRoadSounds;

	
	/// <summary>
	/// Start time of the current half-second window for ComplexVisualEffectQuotaNotYetReached. It
	/// starts at 0, so the first window runs from game start until Time.time passes 0.5.
	/// </summary>
	private float beginningOfCurrentHalfSecond;
	/// <summary>
	/// Count of quota checks that returned true inside the current window. The call that opens a
	/// new window resets it to 1.
	/// </summary>
	private int visualEffectsGeneratedDuringCurrentHalfSecond;
	/// <summary>
	/// Running total of every true answer from the quota check; nothing else in this class reads
	/// it.
	/// </summary>
	private int DEBUGtotalVisualEffectsGenerated;
	/// <summary>
	/// Upper bound on true answers per window. The tenth allowed call brings the count to 10, and
	/// the eleventh call in the same window returns false.
	/// </summary>
	private int MaxVisualEffectsAllowedPerHalfSecond = 10;
	private Dictionary<AudioSource, float> originalAudioVolumes = new Dictionary<AudioSource, float>();	//each impact sound's own volume, before the first impact scaled it
	
	// Use this for initialization
	
	// AWAKE
	
	void Awake() {
		// Assigned in Awake so the handle exists before any Start method of objects loaded
		// alongside it runs, because Unity calls those Awakes first.
		impactEffectsScript = this;
		
	}
	
	/// <summary>
	/// Returns at once; the freeze runs later as a coroutine on this component. delayBeforePause is
	/// counted in 60 fps frames, and pauseTime is counted in real seconds.
	/// </summary>
	public void DoImpactPause(float delayBeforePause, float pauseTime) {
		StartCoroutine(ImpactPause(delayBeforePause, pauseTime));
	}
	
	/// <summary>
	/// Waits, saves the time scale if no freeze is active, sets the scale to 0, spins frame by
	/// frame on real time for pauseDuration seconds, and then restores the saved scale.
	/// </summary>
	private IEnumerator ImpactPause(float delayBeforePause, float pauseDuration) {
		// The delay is delayBeforePause * 60 * Time.deltaTime seconds, with deltaTime read once
		// when that line runs. A value of 0.5 at 60 fps (deltaTime about 0.0167) waits about 0.5
		// s; at 30 fps (about 0.033) it waits about 1 s.
		if(bAllowImpactPauses) {
			//delay before the pause starts to make sure the user's brain
			//registers the effect before the pause.
			yield return new WaitForSeconds(delayBeforePause * 60f * Time.deltaTime);
			
			// Only the first of overlapping freezes records the scale. Otherwise a second freeze
			// starting during the first would save 0 and leave the game frozen after restoring it.
			if(!bCurrentlyInImpactPause) {
				timeScaleBeforePause = Time.timeScale;	
			}
			
			bCurrentlyInImpactPause = true;
			// A scale of 0 halts Time.time, scaled deltaTime and physics steps, but coroutines
			// still resume every frame, which the loop below relies on.
			Time.timeScale = 0.0f;	
			
			// Real time is used because scaled time stops while the scale is 0; a WaitForSeconds
			// here would never finish.
			float timeOfPause = Time.realtimeSinceStartup;
			while(Time.realtimeSinceStartup < (timeOfPause + pauseDuration)) {
				yield return null;	
			}
			
			// Whichever overlapping freeze finishes first restores the saved scale and clears the
			// flag. A later one that ends afterwards writes the same saved value again.
			Time.timeScale = timeScaleBeforePause;
			bCurrentlyInImpactPause = false;
		}
	}
	
	
	/// <summary>
	/// For callers with no measured speed. 10000000000 is passed on as the velocity, so effect
	/// modulators get a huge strength and scaled sounds compute a velocity ratio far above 1.
	/// </summary>
	public void CreateImpactEffect(TAGSubstance substanceTag1, TAGSubstance substanceTag2, Transform thingEffectShouldStickTo, Vector3 effectLocation, Quaternion effectRotation) {
		CreateImpactEffect(substanceTag1, substanceTag2, thingEffectShouldStickTo, effectLocation, effectRotation, 10000000000f);
		
	}
	
	
	/// <summary>
	/// Dispatch is ordered and one-sided: substanceTag1 picks the outer branch and substanceTag2
	/// the inner one. For example, Helmet first and Glass second shatters glass, while Glass first
	/// and Helmet second matches nothing and returns silently. Because `is` also accepts derived
	/// types, the first branch in the chain that fits wins.
	/// </summary>
	public void CreateImpactEffect(TAGSubstance substanceTag1, TAGSubstance substanceTag2, Transform thingEffectShouldStickTo, Vector3 effectLocation, Quaternion effectRotation, float impactVelocity) {
		
		// Unity's overloaded == also treats destroyed components as null, so a tag whose object
		// was destroyed ends the call here with no effect.
		if(substanceTag1 == null || substanceTag2 == null) {
			return;
			
		} else if(substanceTag1 is TAGSubstanceWoodWeapon) {
			
			// Most weapon pairs combine a main prefab, often with the image-distortion wave, and
			// one sound. Each GenerateEffect call tests camera visibility on its own, so one part
			// can spawn while another does not.
			if(substanceTag2 is TAGSubstanceMetalBlunt) {
				GenerateEffect(impactWoodWeaponDeflect, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(metalBluntOnWoodWeaponSounds, effectLocation);
				
				Debug.Log("blunt metal weapon deflects wood weapon!");
				
			} else if(substanceTag2 is TAGSubstancePoliceBatonWeapon) {
				GenerateEffect(impactPoliceBatonDeflect, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(woodOnWoodWeaponSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceWoodWeapon) {
				GenerateEffect(impactWoodWeaponDeflect, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(woodOnWoodWeaponSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceMetalSharp) {
				GenerateEffect(impactWoodWeaponDeflect, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(swordOnWoodWeaponSounds, effectLocation);
				
				Debug.Log("sharp metal weapon deflects wood weapon!");
				
			} else if(substanceTag2 is TAGSubstanceHelmet) {
				GenerateEffect(impactSparksPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(bluntOnHelmetSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceClothing) {
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactBodyDustPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(bluntOnBodySounds, effectLocation);
			
			} else if(substanceTag2 is TAGSubstanceSkull) {
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(bloodSplatterPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(woodWeaponOnSkullSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceGlass) {
				GenerateEffect(bigGlassShatter, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(glassShatterSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceMetalVehicle) {
				// Metal-vehicle hits from weapons play their sound at its unchanged volume, since
				// this overload ignores impactVelocity.
				GenerateEffect(impactBigSparkPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(bangOnMetalSounds, effectLocation);
				
				
			} else if(substanceTag2 is TAGSubstanceRoad) {
				// Wood weapon on road: the sound reaches its original volume at velocity 150. At
				// 75 it plays at 0.01 plus half the original volume.
				GenerateEffect(impactWoodShatterObstacle, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(woodWeaponOnRoadSounds, effectLocation, impactVelocity, 150f);
				
			} else if(substanceTag2 is TAGSubstanceDesertTerrain) {
				// Terrain hits with a wood weapon make a cloud only, with no sound call.
				GenerateEffect(impactGroundDirtCloud, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				
			} else if(substanceTag2 is TAGSubstanceSnowyTerrain) {
				GenerateEffect(impactGroundSnowCloudLight, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
			
			}
						
		} else if(substanceTag1 is TAGSubstancePoliceBatonWeapon) {
			
			// The baton branch mirrors the wood weapon one but uses the baton deflect prefab. For
			// ground it tests snowy and dirty road rather than the general road tag, and it has no
			// terrain cases.
			if(substanceTag2 is TAGSubstanceMetalBlunt) {
				GenerateEffect(impactPoliceBatonDeflect, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(metalBluntOnWoodWeaponSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceWoodWeapon) {
				GenerateEffect(impactPoliceBatonDeflect, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(woodOnWoodWeaponSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstancePoliceBatonWeapon) {
				GenerateEffect(impactPoliceBatonDeflect, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(woodOnWoodWeaponSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceMetalSharp) {
				GenerateEffect(impactPoliceBatonDeflect, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceHelmet) {
				GenerateEffect(impactSparksPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(bluntOnHelmetSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceClothing) {
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactBodyDustPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(bluntOnBodySounds, effectLocation);
			
			} else if(substanceTag2 is TAGSubstanceSkull) {
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(bloodSplatterPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(woodWeaponOnSkullSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceGlass) {
				GenerateEffect(bigGlassShatter, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(glassShatterSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceMetalVehicle) {
				GenerateEffect(impactBigSparkPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(bangOnMetalSounds, effectLocation);
				
				
			} else if(substanceTag2 is TAGSubstanceSnowyRoad) {
				GenerateEffect(impactGroundSnowCloudLight, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(woodWeaponOnRoadSounds, effectLocation, impactVelocity, 150f);
				
			} else if(substanceTag2 is TAGSubstanceDirtyRoad) {
				GenerateEffect(impactGroundDirtCloud, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(woodWeaponOnRoadSounds, effectLocation, impactVelocity, 150f);
			
			}
			
		} else if(substanceTag1 is TAGSubstanceMetalBlunt) {
			
			// Two blunt metal weapons use the metal deflect prefab without the distortion wave.
			if(substanceTag2 is TAGSubstanceMetalBlunt) {
				GenerateEffect(metalOnMetalDeflectPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(bluntMetalOnBluntMetalSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceWoodWeapon) {
				GenerateEffect(impactWoodWeaponDeflect, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(metalBluntOnWoodWeaponSounds, effectLocation);
				
				Debug.Log("Wood deflected metal weapon!");
				
			} else if(substanceTag2 is TAGSubstanceMetalSharp) {
				GenerateEffect(metalOnMetalDeflectPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstancePoliceBatonWeapon) {
				GenerateEffect(impactPoliceBatonDeflect, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(metalBluntOnWoodWeaponSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceHelmet) {
				GenerateEffect(impactSparksPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(bluntOnHelmetSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceClothing) {
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactBodyDustPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(bluntOnBodySounds, effectLocation);
			
			} else if(substanceTag2 is TAGSubstanceSkull) {
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(bloodSplatterPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(skullCrackingSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceGlass) {
				GenerateEffect(bigGlassShatter, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(glassShatterSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceMetalVehicle) {
				GenerateEffect(impactBigSparkPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(bangOnMetalSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceRoad) {
				GenerateEffect(impactBigSparkPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				// Blunt metal on road reaches full volume at velocity 100; a velocity of 50 gives
				// 0.01 + 0.5 × the original volume.
				PlayImpactAudio(bluntOnRoadSounds, effectLocation, impactVelocity, 100f);

			}
			
		} else if(substanceTag1 is TAGSubstanceMetalSharp) {
			
			if(substanceTag2 is TAGSubstanceMetalBlunt) {
				GenerateEffect(metalOnMetalDeflectPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceMetalSharp) {
				GenerateEffect(metalOnMetalDeflectPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceWoodWeapon) {
				GenerateEffect(impactWoodWeaponDeflect, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(swordOnWoodWeaponSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstancePoliceBatonWeapon) {
				GenerateEffect(impactPoliceBatonDeflect, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactImageDistortPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceHelmet) {
				// Sharp metal on helmet, clothing or skull adds no distortion wave, and clothing
				// and skull share the stabbing sounds.
				GenerateEffect(impactSparksPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(stabHelmetSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceClothing) {
				GenerateEffect(bloodSplatterPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(stabbingSounds, effectLocation);
			
			} else if(substanceTag2 is TAGSubstanceSkull) {
				GenerateEffect(bloodSplatterPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(stabbingSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceRoad) {
				GenerateEffect(impactBigSparkPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				// A sword on the road uses the highest threshold here, 200, so a velocity of 100
				// gives only 0.01 + half the original volume.
				PlayImpactAudio(swordOnRoadSounds, effectLocation, impactVelocity, 200f);
				
			} else if(substanceTag2 is TAGSubstanceGlass) {
				GenerateEffect(bigGlassShatter, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(glassShatterSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceMetalVehicle) {
				GenerateEffect(impactBigSparkPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(swordOnMetalSounds, effectLocation, impactVelocity, 150f);
				
			}
			
		} else if(substanceTag1 is TAGSubstanceShoe) {
			// Kicks use the four-argument GenerateEffect, so the dust gets the default strength of
			// 100000000, and the sound plays at its unchanged volume.
			if(substanceTag2 is TAGSubstanceMetalVehicle) {
				GenerateEffect(impactKickDust, thingEffectShouldStickTo, effectLocation, effectRotation);
				PlayImpactAudio(kickMetalSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceMetalMotorcycle) {
				GenerateEffect(impactKickDust, thingEffectShouldStickTo, effectLocation, effectRotation);
				PlayImpactAudio(kickMetalSounds, effectLocation);
				
			}
			
		} else if(substanceTag1 is TAGSubstanceHelmet) {
			if(substanceTag2 is TAGSubstanceGlass) {
				GenerateEffect(bigGlassShatter, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(glassShatterSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceMetalVehicle) {
				GenerateEffect(impactBigSparkPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				// A helmet striking a vehicle reuses the helmet-on-road sounds but unscaled, while
				// a helmet on the road below is scaled with full volume at velocity 100.
				PlayImpactAudio(helmetHitRoadSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceRoad) {
				GenerateEffect(impactBigSparkPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(helmetHitRoadSounds, effectLocation, impactVelocity, 100f);
				
			}
			
		} else if(substanceTag1 is TAGSubstanceBullet) {
			// Bullets produce visuals only; no sound is played from here for any bullet pair.
			if(substanceTag2 is TAGSubstanceHelmet) {
				GenerateEffect(impactBulletSparksPrefab, thingEffectShouldStickTo, effectLocation, effectRotation);
			} else if(substanceTag2 is TAGSubstanceClothing) {
				GenerateEffect(bloodSplatterPrefab, thingEffectShouldStickTo, effectLocation, effectRotation);
			} else if(substanceTag2 is TAGSubstanceSkull) {
				GenerateEffect(bloodSplatterPrefab, thingEffectShouldStickTo, effectLocation, effectRotation);
			}
			
		} else if(substanceTag1 is TAGSubstanceMetalMotorcycle) {
			if(substanceTag2 is TAGSubstanceMetalMotorcycle) {
				GenerateEffect(impactBigSparkPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(bikeImpactDirtCloud, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				// Bike-on-bike sound reaches full volume at velocity 50. At 100 the factor is 2,
				// giving 0.01 + 2 × the original volume.
				PlayImpactAudio(vehicleOnVehicleSounds, effectLocation, impactVelocity, 50f);
				
			} else if(substanceTag2 is TAGSubstanceMetalVehicle) {
				GenerateEffect(impactBigSparkPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(carDebris, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(vehicleOnVehicleSounds, effectLocation, impactVelocity, 50f);
				
			} else if(substanceTag2 is TAGSubstanceDirtyRoad) {
				// Ground contacts for a bike use a threshold of 10, so a velocity of 5 already
				// gives half the original volume plus 0.01.
				GenerateEffect(impactGroundDirtCloud, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactBigSparkPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(vehicleOnVehicleSounds, effectLocation, impactVelocity, 10f);
				
			} else if(substanceTag2 is TAGSubstanceSnowyRoad) {
				GenerateEffect(impactGroundSnowCloudLight, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(impactBigSparkPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(vehicleOnVehicleSounds, effectLocation, impactVelocity, 10f);
				
			} else if(substanceTag2 is TAGSubstanceDesertTerrain) {
				// The dirt cloud gets a fixed strength of 500 whatever the velocity, while the
				// debris still gets the measured velocity.
				GenerateEffect(impactGroundDirtCloud, thingEffectShouldStickTo, effectLocation, effectRotation, 500f);
				GenerateEffect(bikeOnRoadDebris, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(vehicleOnVehicleSounds, effectLocation, impactVelocity, 20f);
				
			} else if(substanceTag2 is TAGSubstanceShoe) {
				// Motorcycle against shoe makes a dirt cloud only, with no sound.
				GenerateEffect(impactGroundDirtCloud, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				
			} else if(substanceTag2 is TAGSubstanceWoodObstacle) {
				GenerateEffect(impactWoodShatterObstacle, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				GenerateEffect(bikeOnRoadDebris, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(woodShatterSounds, effectLocation, impactVelocity, 70f);
			}
			
		} else if(substanceTag1 is TAGSubstanceMetalVehicle) {
			if(substanceTag2 is TAGSubstanceMetalVehicle) {
				GenerateEffect(impactBigSparkPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				// Car debris is gated by the half-second quota while sparks and sound are not.
				// Only the vehicle-first branches call the quota, so bike debris is never limited.
				if(ComplexVisualEffectQuotaNotYetReached()) {
					GenerateEffect(carDebris, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				}
				PlayImpactAudio(carCrashSounds, effectLocation, impactVelocity, 10f);
				
			} else if(substanceTag2 is TAGSubstanceDirtyRoad) {
				// Ground clouds from car impacts use the fixed strength 500, and the debris uses
				// the real velocity.
				GenerateEffect(impactGroundDirtCloud, thingEffectShouldStickTo, effectLocation, effectRotation, 500f);
				if(ComplexVisualEffectQuotaNotYetReached()) {
					GenerateEffect(carDebris, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				}
				PlayImpactAudio(carCrashSounds, effectLocation, impactVelocity, 5f);
				
			} else if(substanceTag2 is TAGSubstanceSnowyRoad) {
				GenerateEffect(impactGroundSnowCloudLight, thingEffectShouldStickTo, effectLocation, effectRotation, 500f);
				if(ComplexVisualEffectQuotaNotYetReached()) {
					GenerateEffect(carDebris, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				}
				PlayImpactAudio(carCrashSounds, effectLocation, impactVelocity, 5f);
				
			} else if(substanceTag2 is TAGSubstanceDesertTerrain) {
				GenerateEffect(impactGroundDirtCloud, thingEffectShouldStickTo, effectLocation, effectRotation, 500f);
				if(ComplexVisualEffectQuotaNotYetReached()) {
					GenerateEffect(carDebris, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				}
				PlayImpactAudio(vehicleOnVehicleSounds, effectLocation, impactVelocity, 10f);
				
			} else if(substanceTag2 is TAGSubstanceSnowyTerrain) {
				GenerateEffect(impactGroundSnowCloudThick, thingEffectShouldStickTo, effectLocation, effectRotation, 500f);
				if(ComplexVisualEffectQuotaNotYetReached()) {
					GenerateEffect(carDebris, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				}
				PlayImpactAudio(vehicleOnVehicleSounds, effectLocation, impactVelocity, 10f);
				
			} else if(substanceTag2 is TAGSubstanceShoe) {
				GenerateEffect(impactGroundDirtCloud, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				
			} else if(substanceTag2 is TAGSubstanceWoodObstacle) {
				GenerateEffect(impactWoodShatterObstacle, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				// A car through a wood obstacle reaches full shatter volume at velocity 100, and a
				// bike at 70.
				PlayImpactAudio(woodShatterSounds, effectLocation, impactVelocity, 100f);
			}
		} else if(substanceTag1 is TAGSubstanceTire) {
			// Tire contacts make ground clouds only, with no sound.
			if(substanceTag2 is TAGSubstanceDirtyRoad) {
				GenerateEffect(bikeOnRoadDustCloud, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				
			} else if(substanceTag2 is TAGSubstanceDesertTerrain) {
				GenerateEffect(impactGroundDirtCloud, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				
			} else if(substanceTag2 is TAGSubstanceSnowyRoad) {
				GenerateEffect(impactGroundSnowCloudLight, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				
			} else if(substanceTag2 is TAGSubstanceSnowyTerrain) {
				GenerateEffect(impactGroundSnowCloudThick, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
			}
		} else if(substanceTag1 is TAGSubstanceClothing) {
			// A body on the road reaches full thud volume at velocity 80; at 40 it plays 0.01 +
			// half the original volume.
			if(substanceTag2 is TAGSubstanceDirtyRoad) {
				GenerateEffect(impactGroundDirtCloud, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(bodyOnGroundSounds, effectLocation, impactVelocity, 80f);
				
			} else if(substanceTag2 is TAGSubstanceSnowyRoad) {
				GenerateEffect(impactGroundSnowCloudLight, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
				PlayImpactAudio(bodyOnGroundSounds, effectLocation, impactVelocity, 80f);
				
			} else if(substanceTag2 is TAGSubstanceDesertTerrain) {
				// The ray starts at the clothing tag's own transform, not at effectLocation, and
				// points straight down 5 units. A road hit means the terrain contact is really
				// under a road, so no terrain dust or sound is made.
				if(!Physics.Raycast(substanceTag1.transform.position, Vector3.down, 5f, roadOnlyRayTraceMask)) {
					GenerateEffect(impactGroundDirtCloud, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
					PlayImpactAudio(bodyOnGroundSounds, effectLocation, impactVelocity, 80f);
				}
				
			} else if(substanceTag2 is TAGSubstanceSnowyTerrain) {
				if(!Physics.Raycast(substanceTag1.transform.position, Vector3.down, 5f, roadOnlyRayTraceMask)) {
					GenerateEffect(impactGroundSnowCloudThick, thingEffectShouldStickTo, effectLocation, effectRotation, impactVelocity);
					PlayImpactAudio(bodyOnGroundSounds, effectLocation, impactVelocity, 80f);
				}
				
			}
			
		} else if(substanceTag1 is TAGSubstanceWoodObstacle) {
			// With a wood obstacle as the first tag, the sound is unscaled and the effect gets the
			// default strength. Vehicle or motorcycle first with a wood obstacle second scales
			// both with velocity instead.
			if(substanceTag2 is TAGSubstanceMetalVehicle) {
				GenerateEffect(impactWoodShatterObstacle, thingEffectShouldStickTo, effectLocation, effectRotation);
				PlayImpactAudio(woodShatterSounds, effectLocation);
				
			} else if(substanceTag2 is TAGSubstanceMetalMotorcycle) {
				GenerateEffect(impactWoodShatterObstacle, thingEffectShouldStickTo, effectLocation, effectRotation);
				PlayImpactAudio(woodShatterSounds, effectLocation);
			}

		}

	}
	
	/// <summary>
	/// Overload for callers without a velocity; an effect modulator, if present, receives 100000000
	/// as its strength.
	/// </summary>
	private void GenerateEffect(GameObject effectPrefab, Transform thingEffectShouldStickTo, Vector3 effectLocation, Quaternion effectRotation) {
		GenerateEffect(effectPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, 100000000f);
	}
	
	/// <summary>
	/// Spawns only when the prefab is set and checkIfInViewOfCamera finds the point near some
	/// player's view. Once a spawn happens, thingEffectShouldStickTo must not be null, because its
	/// components are queried below.
	/// </summary>
	private void GenerateEffect(GameObject effectPrefab, Transform thingEffectShouldStickTo, Vector3 effectLocation, Quaternion effectRotation, float impactVelocity) {
		if(effectPrefab && (checkIfInViewOfCamera(effectLocation))) {;
			// The pooled object comes back through `as GameObject`, and the code after this line
			// assumes the result is not null.
			GameObject impactEffectInstance = RRSpawnPool.rrSpawnPool.Spawn(effectPrefab, effectLocation, effectRotation) as GameObject;
			
			//check to see if this object has an effect modulator script.
			//If so, let's tell it how strong the impact effect should be.
			if(impactEffectInstance.GetComponent<EffectModulator>()) {
				// The strength passed is the raw impactVelocity, or the fixed or default value
				// from the caller. How it shapes the effect is decided by EffectModulator.
				impactEffectInstance.GetComponent<EffectModulator>().SetEffectStrength(impactVelocity);
			}
		
			
			//Check to see if we actually have a collider script and a rigidbody,
			//because maybe we want to have a visual effect stick to a gameObect
			//which has no collider script.
			if(thingEffectShouldStickTo.GetComponent<ColliderScript>() && thingEffectShouldStickTo.GetComponent<ColliderScript>().GetAssociatedRigidbody()) {

				//just grabbing the velocity this way so I don't have to pass it in as another parameter.
				Vector3 velocityOfAssociatedRigidbody = thingEffectShouldStickTo.GetComponent<ColliderScript>().GetAssociatedRigidbody().velocity;
				//if the impact effect is something like a cloud of dust, we want it to use a constant velocity script (I know this is repetitive - it sucks, but what can ya do?)
				//That way, when the cloud of dust flies off the screen, we can tell it to stop generating
				
				if(impactEffectInstance.rigidbody) {
					// Reached when the struck object has a ColliderScript with an associated
					// rigidbody. The effect is not parented but takes that body's velocity at
					// spawn time; an effect with its own rigidbody gets the velocity set directly,
					// and physics moves it from then on.
					impactEffectInstance.rigidbody.velocity = velocityOfAssociatedRigidbody;
					
				} else {
					// An effect without a rigidbody gets a ConstantVelocityScript with the same
					// velocity and 1.25f as its second argument. The component is added at spawn
					// time, so the prefab needs none of its own.
					impactEffectInstance.AddComponent<ConstantVelocityScript>().SetConstantVelocity(velocityOfAssociatedRigidbody, 1.25f);
				}

			//Want to do this in most cases.
			} else {
				// Parenting makes the effect follow the struck transform. Setting parent keeps the
				// world position and rotation given at spawn, so the effect starts exactly at the
				// impact point.
				impactEffectInstance.transform.parent = 	thingEffectShouldStickTo;
			
			}
		}
	}
	
	/// <summary>
	/// Plays one randomly chosen source at whatever volume it currently has; unlike the scaled
	/// overload, it never writes the volume.
	/// </summary>
	private void PlayImpactAudio(AudioSource[] audioSourceArray, Vector3 soundLocation) {
		AudioSource effectAudio = RRStaticFunctions.ChooseRandomAudioSource(audioSourceArray);
		if(effectAudio) {
			// Because the same AudioSource is reused, moving it also relocates a sound that may
			// still be playing from an earlier impact.
			effectAudio.transform.position = soundLocation;
			effectAudio.RRPlay();
			
		} else {
			// The warning names the array by its first entry and falls back to an empty name when
			// the array is null, empty or that entry is missing. Passing this gameObject as
			// context lets the console select it.
			string arrayName = (audioSourceArray != null && audioSourceArray.Length > 0 && audioSourceArray[0]) ? audioSourceArray[0].name : "";
			Debug.Log("Warning! No audio sources in your audio source array " + arrayName + " for this impact effect!  You need to drag and drop some in, in the inspector", gameObject);
		}
	}
	
	//this is just so we don't generate too many visual effects in any given second, and make things too heavy to process.
	private bool ComplexVisualEffectQuotaNotYetReached() {
		// Opens a new window when more than 0.5 s of game time has passed since the last one
		// opened, and counts this call as the first one of the new window. Example: a window
		// opened at 10.0; calls up to 10.5 share it, and a call at 10.6 opens the next window at
		// 10.6. Time.time stops during a freeze, so the window does not advance then.
		if(Time.time > beginningOfCurrentHalfSecond + .5f) {
			beginningOfCurrentHalfSecond = Time.time;
			visualEffectsGeneratedDuringCurrentHalfSecond = 1;	
			DEBUGtotalVisualEffectsGenerated ++;
			return true;
			
		} else {
			// Within a window, refuses once ten calls have been allowed. Refused calls are not
			// counted, so the window still ends 0.5 s after it opened.
			if(visualEffectsGeneratedDuringCurrentHalfSecond >= MaxVisualEffectsAllowedPerHalfSecond) {
				return false;	
			}
			visualEffectsGeneratedDuringCurrentHalfSecond ++;
			DEBUGtotalVisualEffectsGenerated ++;
			return true;	
		}
	}
	
	
	//in this one, we pass in the max velocity that would be considered "loudest".  We want audio to say quiet for slow collisions.
	private void PlayImpactAudio(AudioSource[] audioSourceArray, Vector3 soundLocation, float impactVelocity, float impactVelocityForMaxVolume) {
		// The volume is derived from the source's first recorded volume, so repeated impacts do
		// not compound the reduction.
		AudioSource effectAudio = RRStaticFunctions.ChooseRandomAudioSource(audioSourceArray);
		if(effectAudio != null) {
			effectAudio.transform.position = soundLocation;
			if(!originalAudioVolumes.ContainsKey(effectAudio)) {
				originalAudioVolumes[effectAudio] = effectAudio.volume;	//not while it plays an earlier impact at its reduced volume
			}
			float originalEffectAudioVolume = originalAudioVolumes[effectAudio];
			// volume = 0.01 + original × impactVelocity / impactVelocityForMaxVolume. A zero
			// velocity still gives 0.01, and velocities above the threshold push past the
			// original. Example: original 0.8, velocity 60, threshold 80 gives 0.01 + 0.6 = 0.61.
			effectAudio.volume = .01f + (originalEffectAudioVolume * impactVelocity/impactVelocityForMaxVolume);
			effectAudio.RRPlay(effectAudio.volume);
			// Each play starts its own restore coroutine. If the source is replayed before its
			// clip ends, both coroutines wait for the same playback to stop, and both write the
			// recorded original.
			StartCoroutine(ResetAudioSourceVolume(effectAudio, originalEffectAudioVolume));
		}
	}
	
	private IEnumerator ResetAudioSourceVolume(AudioSource myAudioSource, float resetVolume) {
		// Polls once per frame. The volume stays reduced while isPlaying is true and is restored
		// on the first frame it reads false.
		while(myAudioSource.isPlaying) {
			yield return null;	
		}
		myAudioSource.volume = resetVolume;
	}
	
	//We don't want to waste resources on visual effects that we can't see or hear.  So only generate them when the camera can see them
	private bool checkIfInViewOfCamera(Vector3 positionToCheck) {
		// Tests against every entry in AIGameController's playerTransforms, each of which needs an
		// ActorReferencesScript whose camera script has a camera. With no players the result is
		// false, and no effect spawns.
		bool bInViewOfAnyCamera = false;
		
		foreach(Transform player in AIGameController.AIGameControllerScript.playerTransforms) {
			Camera myViewCamera = player.GetComponent<ActorReferencesScript>().myCameraNitroScript.camera;
			//get to in the world space of the player view camera
			Vector3 visualEffectViewportSpace = myViewCamera.WorldToViewportPoint(positionToCheck);
			
			//If the visual effect is within the viewport, that means it's visible to the player.  The reason I use the 1.1f and -.1f is because we
			//still want to see the far edge of a big dust cloud, even if its position technically outside our view.  Likewise, during initially generation, it may still be close to the camera but
			//technically outside our viewport - in this case, we just want to see the RIM of a heat distortion wave or something.
			if(visualEffectViewportSpace.x < 1.1f && visualEffectViewportSpace.x > -0.1f && visualEffectViewportSpace.y < 1.1f && visualEffectViewportSpace.y > -.1f && visualEffectViewportSpace.z < 200f && visualEffectViewportSpace.z > -50f) {
				// Viewport x and y of 0 to 1 are on screen, and z is the distance in world units
				// in front of the camera, so the point must be under 200 ahead and no more than 50
				// behind. Example: (1.05, 0.5, 30) passes, and (0.5, 0.5, 250) fails. One camera
				// seeing the point is enough, so the loop stops here.
				bInViewOfAnyCamera = true;
				break;	
			}
		}	
		
		return bInViewOfAnyCamera;
	}
}
