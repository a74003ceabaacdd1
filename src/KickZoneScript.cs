/*
 * Sets the kicking-zone flag on an actor's AI bike controller while that actor's collider is
 * inside this trigger, and clears the flag when it leaves.
 */
using UnityEngine;

public class KickZoneScript : MonoBehaviour
{
	
	void OnTriggerExit(Collider other)
	{
		// Colliders without an ActorReferencesScript are ignored on both enter and exit.
		if(other.transform.GetComponent<ActorReferencesScript>() != null)
		{
			other.transform.GetComponent<ActorReferencesScript>().AIBikeControllerScript.isAIInKickingZone = false;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.transform.GetComponent<ActorReferencesScript>() != null)
		{
			other.transform.GetComponent<ActorReferencesScript>().AIBikeControllerScript.isAIInKickingZone = true;
		}
	}
}
