using UnityEngine;

//A time trial: reach the finish zone (FinishZoneScript) in time.
//The clock counts down on the HUD from the moment the mission starts up; a player reaching the finish zone before it runs
//out wins and the game goes on to the next level; if it runs out first, the mission is failed and the level restarts.
public class TimeTrialMissionScript : MissionScript {
	
	[Tooltip("The GUI Element style for the message thats displays when the mission ends, win or lose")]
	public SimpleGUITextString endMissionGUIString;
	[Tooltip("The message thats displays when the finish line is reached in time")]
	public string MissionWinText;
	[Tooltip("The message thats displays when the time runs out before the finish line is reached")]
	public string MissionFailText;
	
	[Tooltip("The GUI Element style for the amount of time left on the clock before the mission ends.")]
	public SimpleGUITextString timeClockGUIString;
	
	[Tooltip("How long the player has to reach the finish line before he fails the mission.")]
	public float MissionDuration = 60;
	
	float timeLeftInMission;
	bool clockRunning = false;
	bool displayMissionEndMesage = false;
	
	void Start() {
		// When the overseer is missing, the check stops there without touching the scene
		// controller. Otherwise a listed mission is expected to be started by the scene
		// controller.
		if(RROverseerScript.rrOverseerScript == null || !(RRStaticFunctions.IsValueInUnspecifiedTypeArray(SceneControllerScript.sceneControllerScript.AllMissionsInScene, this) )) {
			Debug.Log("WARNING!!! The scene doesn't have an RROverseer gameobject OR this particular mission isn't listed in the SceneController object. So this mission is starting itself up.",gameObject);
			StartupMission();
		}
	}
	
	public override void StartupMission() {
		// The base setup runs before the clock starts.
		base.StartupMission();
		
		timeLeftInMission = MissionDuration;
		clockRunning = true;
	}
	
	void Update() {
		// The clock runs only after StartupMission and stops once missionOver is set.
		if (clockRunning && !missionOver) {
			// The clamp keeps the HUD from showing negative time, and makes the check below fail
			// the mission on the frame it reaches zero.
			timeLeftInMission = Mathf.Max(0f, timeLeftInMission - Time.deltaTime);
			timeClockGUIString.text = RRStaticFunctions.ConvertTimeToSecondsAndDeciSecondsString(timeLeftInMission);
			
			if (timeLeftInMission <= 0f) {
				MissionEnded(MissionFailText);
			}
		}
	}
	
	//a player reached the finish zone
	public void FinishLineCrossed() {
		// A second crossing, or one after the time ran out, does nothing.
		if (clockRunning && !missionOver) {
			AdvanceToNextLevel();
			MissionEnded(MissionWinText);
		}
	}
	
	void MissionEnded(string endMessage) {
		// missionOver is set first, so Update and FinishLineCrossed are already shut off when
		// EndTheMission runs.
		missionOver = true;
		displayMissionEndMesage = true;
		endMissionGUIString.text = endMessage;
		
		EndTheMission();
	}
	
	public override void OnGUI() {
		base.OnGUI();
		
		if (clockRunning) {	//the clock shows once the mission has started up (and stays, stopped, after it ends)
			mainGUIScript.DrawGUIStringForAllPlayers( timeClockGUIString );
			
			if(displayMissionEndMesage == true) {
				mainGUIScript.DrawGUIStringForAllPlayers( endMissionGUIString );
			}
		}
	}
}
