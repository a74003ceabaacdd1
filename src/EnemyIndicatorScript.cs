/*
 * Keeps an indicator floating above an AI-driven actor and hides it while any player is inside
 * this object's trigger. On first enable, a non-AI actor gets the indicator and this object
 * destroyed. For an AI actor, it records the indicator's offset and starts FollowActor, which
 * moves the indicator every frame while displayIndicator stays true. Trigger enter and exit keep a
 * list of nearby players, and the indicator shows again once that list is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyIndicatorScript : PimpedMonoBehaviour 
{
	#region variables
	public ActorReferencesScript	associatedActor;
	
	public GameObject				indicator;
	private	List<GameObject>		nearbyPlayers;
	
	private Vector3					relativeInitPosition;
	
	private bool displayIndicator = true;
	private bool firstTimeActivated = true;
	
	
	
	private	int DEBUGrunningCoroutine;
	#endregion
	
	#region functions
	
	private void OnEnable()
	{
		indicator.SetActive(true);
	
		if (firstTimeActivated)
		{	
			firstTimeActivated = false;
	
			if (associatedActor)
			{
				if (associatedActor.myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI)
				{
					this.enabled = false;
					Destroy(indicator);
					Destroy(gameObject);
				}
				else
				{
					nearbyPlayers = new List<GameObject>();
					// The offset is taken once. For example, an indicator at (0,3,0) and an actor
					// at (0,0,0) give (0,3,0), which FollowActor adds to the actor's position
					// every frame.
					relativeInitPosition = indicator.transform.position - associatedActor.transform.position;
					StartCoroutine(FollowActor());
				}
			}
			
			indicator.transform.forward = Vector3.up;
		}
		else if (displayIndicator)
		{
			StartCoroutine(FollowActor());
		}
	}
	
	private void OnDisable()
	{
		if (indicator)
		{
			indicator.SetActive(false);
		}
	}

	private void OnTriggerEnter(Collider colliderThatEnteredTrigger)
	{
		//if the thing that entered our trigger is a player
		if (colliderThatEnteredTrigger.GetComponent<TAGPlayer>())
		{
			// The list only exists for an AI actor, so with no associatedActor entries are skipped
			// but the indicator is still hidden.
			if (nearbyPlayers != null)
			{
				nearbyPlayers.Add(colliderThatEnteredTrigger.gameObject);
			}
			
			IndicatorOff();
		}
	}
	
	
	
	private void OnDestroy()
	{
		Destroy(indicator);
	}

	private void OnTriggerExit(Collider colliderThatExitedTrigger)
	{
		//if the thing that exited our trigger is a player
		if (colliderThatExitedTrigger.GetComponent<TAGPlayer>() && nearbyPlayers != null && nearbyPlayers.Contains(colliderThatExitedTrigger.gameObject))
		{
			nearbyPlayers.Remove(colliderThatExitedTrigger.gameObject);
			
			if (nearbyPlayers.Count == 0)
			{
				IndicatorOn();
			}
		}
	}
	
	private void IndicatorOn()
	{
		// The guard keeps a second FollowActor loop from starting while one is already running.
		if (!displayIndicator)
		{
			indicator.GetComponent<MeshRenderer>().enabled = true;
			displayIndicator = true;
		
			StartCoroutine(FollowActor());
		}
	}
	
	private void IndicatorOff()
	{
		indicator.GetComponent<MeshRenderer>().enabled = false;
		displayIndicator = false;
	}
	
	
	private IEnumerator FollowActor()
	{	
		Transform actorTransform = associatedActor.transform;
		
		DEBUGrunningCoroutine++;
		
		while(displayIndicator)
		{
			// A dead actor hides the indicator, which ends this loop after this frame's move.
			if (!associatedActor.HealthTrackerPrefab.GetIfAlive())
			{
				IndicatorOff();
			}
			
			indicator.transform.position = actorTransform.position + relativeInitPosition;
			
			yield return null;
		}
	}
	#endregion
}
