using UnityEngine;
using System.Collections;

public class SpawnerScript : PimpedMonoBehaviour
{
	[Tooltip("Objects in the scene that we want to deactivate at startup and then reactivate a the player enters a triggerbox")]
	public GameObject[] objectsToSpawn;
	
	[Tooltip("How long we wait, after startup, to deactivate the objects that we're going to 'spawn'.  Usually you'll just want this to be 0.  That said, we'll keep the actor activatedfor at least the first frame.")]
	public float TimeUntilInitialDeactivateAfterFirstFrame;
	
	void Start() 
	{
		StartCoroutine( DeactivateSpawnableObjects() );
	}
	
	public IEnumerator DeactivateSpawnableObjects()
	{
		//we wait at least one frame, or else our actor will disappear frame 1 of the game
		yield return null;
		
		// Deactivation happens one frame plus this delay after Start; null slots are skipped.
		yield return new WaitForSeconds(TimeUntilInitialDeactivateAfterFirstFrame);
		foreach(GameObject myObject in objectsToSpawn)
		{
			if(myObject != null)
			{
				myObject.SetActive(false);
			}
		}
	}
	
	public void ActivateSpawnableObjects()
	{
		foreach(GameObject spawnedObject in objectsToSpawn)
		{
			if(spawnedObject != null)
			{	
				spawnedObject.SetActive(true);
			}
		}
	}
	
	//a player's bike (not an AI's) enters our triggerbox: the objects come back, once
	void OnTriggerEnter(Collider thingThatEnteredTrigger)
	{
		if(thingThatEnteredTrigger.GetComponent<TAGPlayer>())
		{
			// Disabling the trigger stops later entries from activating the objects again.
			collider.enabled = false;
			ActivateSpawnableObjects();
		}
	}
}
