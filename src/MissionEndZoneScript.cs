/*
 * Reports bikes that enter this trigger to whichever mission registered itself through
 * SetCorrespondingMissionScript; until a mission registers, entries are ignored.
 */
using UnityEngine;

public class MissionEndZoneScript : PimpedMonoBehaviour
{
	MissionScript correspondingMission;
	
	public void SetCorrespondingMissionScript(MissionScript myMission)
	{
		correspondingMission = myMission;
	}
	
	void OnTriggerEnter(Collider myCollider)
	{
		// Only colliders carrying a TAGBike component are reported.
		if(myCollider.gameObject.GetComponent<TAGBike>() != null && correspondingMission)
		{
			correspondingMission.EndZoneReached(myCollider.transform.GetComponent<ActorReferencesScript>());
		}
	}
}
