/*
 * Positions a chase camera against its pivot each frame by adding two eased offsets to a stored
 * base position. One offset is a nitro pushback opposite the bike's forward direction. The other
 * is a dynamic zoom back along the camera's own view while another rider is in a trigger zone.
 * ToggleNitroBlur switches the nitro state, while Update polls the zone on a timer and then
 * rebuilds localPosition through ChangeCameraLocalPosition. SetDefaultLocalPosition should run
 * first, because the base position starts at Vector3.zero and every frame overwrites localPosition
 * from it.
 */
using UnityEngine;

public class CameraScript : PimpedMonoBehaviour
{

	[TooltipAttribute("The player's bike.  We need to be able to compare its forward transform with our camera's to decide how to move the camera when we engage nitro.")]	
	public Transform myBike;
	[TooltipAttribute("The pivot object that this camera is attached to.  It should be the parent of this object, unless the developers changed somethign.")]	
	public Transform myCameraPivotObject;
	[TooltipAttribute("The zone around our bike that keeps track of enemies around us.  We'll use it to zoom the camera out automatically when enemies are on our sides.")]
	public DynamicCameraZoneScript dynamicZoomTriggerZone;
	
	public Transform Ball1DEBUG;
	
	public AmplifyMotionEffect myAmplifyMotionScript;
	
	
	[TooltipAttribute("If this is true, the camera will shake when we use nitro.")]	
	public bool nitroCameraShake;
	[TooltipAttribute("The amount of motionscale we'll apply to our blur effect when using nitro")]	
	public float NitroBlurMotionScale = 20.0f;
	[TooltipAttribute("How far the camera should be knocked backward (based on its forward transform) when nitro is engaged, when the camera is tilted 100% behind the player.If the player happens to be pointing the camera in a different direction when he engages nitro, the pushback effect will be reduced.")]	
	public float MaxCameraNitroPushBackDistance = 5.0f;
	[TooltipAttribute("How fast the camera moves backward when we engage nitro.  Remember that this is multiplied by Time.deltaTime")]	
	public float CameraNitroPushBackLerpSpeed = 10.0f;
	[TooltipAttribute("How fast the camera returns to its default position when nitro is turned off.  Remember that this is multiplied by Time.deltaTime")]	
	public float CameraNitroOffReturnSpeed = 5.0f;
	
	[TooltipAttribute("The farthest back that the dynamic zoom can pull back the camera.  Note: the final sum of all camera manipulations might still move the camera backfarther than this")]	
	public float CameraDynamicZoomMaxDist = 10.0f;
	[TooltipAttribute("How fast the camera moves when it 'zooms' dynamically, when an enemy is nearby")]	
	public float CameraDynamicZoomLerpSpeed = 4.0f;
	[TooltipAttribute("How fast the camera removes the dynamic zoom, when there are no more nearby enemies in our trigger zone.")]	
	public float CameraDynamicZoomEndLerpSpeed = 0.5f;
	[TooltipAttribute("How many seconds we'll wait between checking to see who's in our dynamic camera trigger zone")]	
	public float TimeBetweenNearbyEnemyChecks = 0.5f;
	
	private bool doNitroCameraReposition = false;
	
	private float TimeBetweenNitroShakes = 0.1f;
	
	private Vector3 defaultLocalPosition;
	
	private CameraShakeScriptNoCoroutines myCameraShakeScript;
	
	/// <summary>
	/// Motion scale read from the blur effect in Start and put back when nitro is turned off.
	/// </summary>
	private float defaultBlurMotionScale;
	
	private bool nitroEngaged = false;
	
	private float currentCameraPushbackZPos = 0;
	
	private float momentOfLastNearbyEnemyCheck;
	
	private Transform currentFarthestActorInDynamicZone;
	
	private BikeScript bikeScriptOfCurrentFarthestActorInDynamicZone;
	
	private bool doDynamicZoomCameraReposition = false, dynamicZoneFound = false;
	
	private Vector3 currentNitroCameraOffset, currentDynamicZoomCameraOffset;
	
	private float currentNitroCameraOffsetZ, currentDynamicZoomDistance;
	
	
	public void SetDefaultLocalPosition(float cameraMoveForwardAmount)
	{
		// Moves along the camera's own forward axis, converted into the pivot's local space
		// because localPosition is relative to the parent; a negative amount moves back. It starts
		// from the current localPosition, so repeated calls add up.
		defaultLocalPosition = transform.localPosition + myCameraPivotObject.InverseTransformDirection(transform.forward) * cameraMoveForwardAmount;
		transform.localPosition = defaultLocalPosition;
	}
	
	public void SetDynamicZoomTriggerZone(DynamicCameraZoneScript dynamicCameraZone)
	{
		dynamicZoomTriggerZone = dynamicCameraZone;
	}
	
	
	// Use this for initialization
	void Start () 
	{
		defaultBlurMotionScale = myAmplifyMotionScript.MotionScale;
		myCameraShakeScript = GetComponent<CameraShakeScriptNoCoroutines>();
		
		// Random.value lies in 0..1, so with the default 0.5 s interval each camera's first zone
		// check lands somewhere between 0.5 s and 1.5 s.
		momentOfLastNearbyEnemyCheck = UnityEngine.Random.value; //kind of a hack, do this so the AI cameras with a ton of stuff to do aren't doing this check on the same exact frame.
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		// Polls the trigger zone only every TimeBetweenNearbyEnemyChecks seconds; between polls
		// the zoom keeps easing toward the last result.
		if(Time.time > momentOfLastNearbyEnemyCheck + TimeBetweenNearbyEnemyChecks)
		{
			momentOfLastNearbyEnemyCheck = Time.time;
			CheckForNearbyEnemies();
		}
		
		ChangeCameraLocalPosition();
		
		if(nitroEngaged && nitroCameraShake)
		{
		}
	}

	void CheckForNearbyEnemies()
	{
		// Runs the zone's fallen-biker check before reading the farthest actor; the zoom flag
		// follows whether that read returns an actor.
		dynamicZoomTriggerZone.CheckForFallenBikersInZone();
		if(dynamicZoomTriggerZone.GetFarthestActorInTriggerZone() != null)
		{
			currentFarthestActorInDynamicZone = dynamicZoomTriggerZone.GetFarthestActorInTriggerZone();
			bikeScriptOfCurrentFarthestActorInDynamicZone = currentFarthestActorInDynamicZone.GetComponent<BikeScript>();
			doDynamicZoomCameraReposition = true;
		}
		else
		{
			doDynamicZoomCameraReposition = false;
		}
	}

	
	void ChangeCameraLocalPosition()
	{
		//if we're currently pushing back our camera
		if(doNitroCameraReposition)
		{
			//zoom our camera out
			currentNitroCameraOffsetZ = Mathf.Lerp(currentNitroCameraOffsetZ, MaxCameraNitroPushBackDistance, CameraNitroPushBackLerpSpeed * Time.deltaTime);
			
			// Lerp with t = speed × deltaTime closes a fixed fraction of the gap each frame: with
			// 10 and a 0.016 s frame, t = 0.16, so from 0 toward 5 the depth becomes 0.8. Negating
			// the bike's forward in pivot space pushes the camera behind the bike whichever way
			// the camera faces.
			currentNitroCameraOffset = -myCameraPivotObject.InverseTransformDirection(myBike.transform.forward * currentNitroCameraOffsetZ);
		}
		else
		{
			// At 0.05 or less the easing stops, and the last computed offset stays in place.
			if(currentNitroCameraOffsetZ > 0.05)
			{
				currentNitroCameraOffsetZ = Mathf.Lerp(currentNitroCameraOffsetZ, 0, CameraNitroOffReturnSpeed * Time.deltaTime);
				
				currentNitroCameraOffset = -myCameraPivotObject.InverseTransformDirection(myBike.transform.forward * currentNitroCameraOffsetZ);
			}
		}
		
		
		
		if(doDynamicZoomCameraReposition)
		{
			// The target is the distance to the farthest actor minus 1, clamped to
			// 0..CameraDynamicZoomMaxDist. An actor 6 units away gives 5, which is reached at 4 ×
			// deltaTime, about 0.32 after one 0.016 s frame from 0. An actor 15 units away is
			// capped at 10.
			currentDynamicZoomDistance = Mathf.Lerp(currentDynamicZoomDistance, Mathf.Clamp(DistanceToFarthestActorInDynamicZone() - 1, 0, CameraDynamicZoomMaxDist), CameraDynamicZoomLerpSpeed * Time.deltaTime);
			
			currentDynamicZoomCameraOffset = myCameraPivotObject.InverseTransformDirection(transform.forward) * currentDynamicZoomDistance;
		}
		else
		{
			if(currentDynamicZoomDistance > 0.01)
			{
				currentDynamicZoomDistance = Mathf.Lerp(currentDynamicZoomDistance, 0, CameraDynamicZoomEndLerpSpeed * Time.deltaTime);
				currentDynamicZoomCameraOffset = myCameraPivotObject.InverseTransformDirection(transform.forward) * currentDynamicZoomDistance;
			}
		}
		
		// The zoom offset points along the camera's forward, so subtracting it pulls the camera
		// back along its view; the nitro offset is already negated.
		transform.localPosition = defaultLocalPosition + currentNitroCameraOffset - currentDynamicZoomCameraOffset;
		
		
		
	}
	
	/// <summary>
	/// Returns 0 when there is no actor or the actor was knocked off its bike, so the zoom target
	/// clamps to 0 and the camera eases back in.
	/// </summary>
	float DistanceToFarthestActorInDynamicZone()
	{
		//Get his position and return the distance
		if(currentFarthestActorInDynamicZone)
			if(!bikeScriptOfCurrentFarthestActorInDynamicZone.bKnockedOffBike)
				return (myBike.position - currentFarthestActorInDynamicZone.position).magnitude;
			else
				return 0.0f;
		else
			return 0.0f;
	}
	
	void ToggleNitroRepositionCamera(bool nitroToggle)
	{
		doNitroCameraReposition = nitroToggle;
	}
	
	/// <summary>
	/// Public nitro switch: swaps the blur motion scale between NitroBlurMotionScale and the value
	/// captured in Start, and starts or stops the pushback easing.
	/// </summary>
	public void ToggleNitroBlur(bool nitroBlurToggle)
	{
		nitroEngaged = nitroBlurToggle;
		if(nitroBlurToggle)
		{
			myAmplifyMotionScript.MotionScale = NitroBlurMotionScale;
			ToggleNitroRepositionCamera(true);

		}
		else
		{
			myAmplifyMotionScript.MotionScale = defaultBlurMotionScale;
			ToggleNitroRepositionCamera(false);
		}
	}
}
