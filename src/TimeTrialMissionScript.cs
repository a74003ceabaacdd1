using UnityEngine;

//A time trial: reach the finish zone (FinishZoneScript) in time.
public class TimeTrialMissionScript : MissionScript {
	
	public void FinishLineCrossed() {
		// filled in issue 9
	}
}
