using UnityEngine;

//The race's finish line (a trigger): reports each racer who crosses it to the race mission.
public class FinishLineRaceScript : PimpedMonoBehaviour {
	
	private RaceMissionScript raceMissionScript;
	
	public void SetRaceMissionScript(RaceMissionScript myRaceMissionScript) {
		raceMissionScript = myRaceMissionScript; // filled in issue 9
	}
}
