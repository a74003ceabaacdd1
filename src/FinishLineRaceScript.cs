using UnityEngine;
using System.Collections.Generic;

//The race's finish line (a trigger): reports each racer who crosses it to the race mission, once.
//The race mission registers itself here when it starts up (SetRaceMissionScript).
public class FinishLineRaceScript : PimpedMonoBehaviour {
	
	private RaceMissionScript raceMissionScript;
	
	private List<ActorReferencesScript> racersThatCrossedTheFinishLine = new List<ActorReferencesScript>();
	
	public void SetRaceMissionScript(RaceMissionScript myRaceMissionScript) {
		raceMissionScript = myRaceMissionScript;
	}
	
	//a bike rode into the finish line: the first time it does, the race mission hears about its rider
	void OnTriggerEnter(Collider myCollider) {
		if (myCollider.gameObject.GetComponent<TAGBike>() != null && raceMissionScript) {
			ActorReferencesScript racer = myCollider.GetComponent<ActorReferencesScript>();
			
			if (!racersThatCrossedTheFinishLine.Contains(racer)) {
				racersThatCrossedTheFinishLine.Add(racer);
				raceMissionScript.FinishLineCrossed(racer);
			}
		}
	}
}
