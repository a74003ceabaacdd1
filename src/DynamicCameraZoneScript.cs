/*
 * Tracks which bikes are inside this trigger volume and reports the one farthest from the zone's
 * centre. A collider that has both TAGBike and GameObjectReferenceScript adds, on entry, the
 * transform of the object its GameObjectReferenceScript points at, and removes it on exit.
 * CheckForFallenBikersInZone prunes destroyed or knocked-off riders, and
 * GetFarthestActorInTriggerZone reads the list. At Start the zone destroys its own GameObject for
 * AI actors other than FakePlayerAI.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicCameraZoneScript : PimpedMonoBehaviour 
{
	[Tooltip("We need this reference to disable this object if this actor is AI-controlled")]
	public ActorReferencesScript actorReferences;

	GameObject thingThatEnteredTriggerDEBUG;
	
	/// <summary>
	/// The list allows duplicates, so two matching colliders pointing at one actor add it twice,
	/// and each exit removes only one entry.
	/// </summary>
	List<Transform> actorsInTriggerZone = new List<Transform>();
	
	void Start () 
	{
		CheckIfAIControlled();
	}
	
	void CheckIfAIControlled()
	{
		if (actorReferences.myInputManager.inputDevice == InputManagerScript.EnumInputDevice.AI &&
		    actorReferences.AIBikeControllerScript.typeOfAI != AIBikeController.AIType.FakePlayerAI)
		{
			Destroy(gameObject);
		}
	}
	
	void OnTriggerEnter(Collider thingThatEnteredTrigger)
	{

		if (thingThatEnteredTrigger.GetComponent<TAGBike>() &&  thingThatEnteredTrigger.GetComponent<GameObjectReferenceScript>())
		{
			actorsInTriggerZone.Add(thingThatEnteredTrigger.GetComponent<GameObjectReferenceScript>().myObject.transform);
		}
	}
	
	void OnTriggerExit(Collider thingThatExitedTrigger)
	{
		if (thingThatExitedTrigger.GetComponent<TAGBike>() &&  thingThatExitedTrigger.GetComponent<GameObjectReferenceScript>())
		{
			actorsInTriggerZone.Remove(thingThatExitedTrigger.GetComponent<GameObjectReferenceScript>().myObject.transform);
		}
	}
	
	public void CheckForFallenBikersInZone()
	{
		if (actorsInTriggerZone.Count == 0)
		{
			return;
		}
		
		// Every removal is followed by a return, so the foreach never goes on over a changed list.
		// A knocked-off rider restarts the scan by recursion, while a null entry ends the call and
		// later entries wait for the next call.
		foreach (Transform x in actorsInTriggerZone)
		{
			if (x == null)
			{
				actorsInTriggerZone.Remove(x);
				return;
			} 
			else if (x.GetComponent<ActorReferencesScript>().myBikeScript.bKnockedOffBike)
			{
				actorsInTriggerZone.Remove(x);
				CheckForFallenBikersInZone();
				return;
			}
		}
	}
	
	public Transform GetFarthestActorInTriggerZone()
	{
		if (actorsInTriggerZone.Count > 0)
		{
			float currentActorDistanceToTriggerZone = 0;
			float currentFarthestActorDistance = 0;
			Transform currentFarthestActor = null;
			
			foreach (Transform x in actorsInTriggerZone)
			{
				if (x)
				{
					currentActorDistanceToTriggerZone = 
						(transform.position - x.position).magnitude;
					
					// Because the comparison is strict against a starting value of zero, an actor
					// exactly at the zone's position is never chosen. With distances 3 and 7, the
					// actor at 7 is returned.
					if (currentActorDistanceToTriggerZone > currentFarthestActorDistance)
					{
						currentFarthestActorDistance = currentActorDistanceToTriggerZone;
						currentFarthestActor = x;
					}
				}
			}
			
			return currentFarthestActor;
		}
		return null;
	}
}
