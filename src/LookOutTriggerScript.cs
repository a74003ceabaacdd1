/*
 * Raises an on-screen warning flag when an object on the MeleeTarget layer enters this trigger
 * while the rider's camera is turned far from the bike's heading. Entry sets the flag and which
 * side the object is on. When that same object leaves, a coroutine clears the flag after
 * MinTimeToDisplayWarning, and a GUI polls the two getters.
 */
using UnityEngine;
using System.Collections;

public class LookOutTriggerScript : MonoBehaviour 
{
	public float floatDEBUG1;
	public float floatDEBUG2;
	
	public float MinTimeToDisplayWarning = 1;
	
	public float MinLookAwayAngleForWarning = 70;
	public Transform PlayerBike;
	public Transform PlayerCameraPivot;
	
	bool bShowOncomingObjectWarning;
	bool bOncomingObjectOnRightSide;
	
	Transform objectInOurWay;
	
	void Start () 
	{}
	
	void OnTriggerEnter(Collider colThatEnteredTrigger)
	{
		if (colThatEnteredTrigger.gameObject.layer == LayerMask.NameToLayer("MeleeTarget"))
		{
			objectInOurWay = colThatEnteredTrigger.transform;
			
			CheckIfNotificationNeeded();
		}
	}
	
	void OnTriggerExit(Collider colThatExitedTrigger)
	{
		if (colThatExitedTrigger.transform == objectInOurWay && bShowOncomingObjectWarning)
		{
			StartCoroutine(DisableOnComingObjectWarning());
		}
	}
	
	void CheckIfNotificationNeeded()
	{
		// DeltaAngle gives the signed shortest yaw difference: a bike at 10 and a camera at 100
		// give 90, which exceeds the default of 70.
		if ( Mathf.Abs(Mathf.DeltaAngle(PlayerBike.rotation.eulerAngles.y,PlayerCameraPivot.rotation.eulerAngles.y)) > 
			 MinLookAwayAngleForWarning)
		{
			bShowOncomingObjectWarning = true;
			
			// A negative difference marks the right side, for example a bike at 100 and a camera
			// at 10, which give -90.
			if (Mathf.DeltaAngle(PlayerBike.rotation.eulerAngles.y,PlayerCameraPivot.rotation.eulerAngles.y) < 0)
			{
				bOncomingObjectOnRightSide = true;
			}
			else
			{
				bOncomingObjectOnRightSide = false;
			}
		}
	}
	
	IEnumerator DisableOnComingObjectWarning()
	{
		yield return new WaitForSeconds(MinTimeToDisplayWarning);
		bShowOncomingObjectWarning = false;
	}
	
	public bool GetWarningStatus()
	{
		return bShowOncomingObjectWarning;
	}
	
	public bool GetWarningSideOfScreen()
	{
		return bOncomingObjectOnRightSide;
	}
}
