/*
 * Tells the linked object's time-trial mission that the finish line was crossed whenever a
 * collider carrying the given tag enters this trigger.
 */
using UnityEngine;

public class FinishZoneScript : MonoBehaviour {
	
	public GameObject associatedRRMission;

	void OnTriggerEnter(Collider myCollider)
	{
		if(myCollider.gameObject.tag == "玩家")
		{
			associatedRRMission.GetComponent<TimeTrialMissionScript>().FinishLineCrossed();
		}
	}
}
