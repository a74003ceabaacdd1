/*
 * Runs a mission that is won when enough listed enemies die before a countdown runs out, and lost
 * when the countdown reaches zero. StartupMission fills the target list, then starts two
 * coroutines that share missionOver: CheckForEnemyDeaths polls for kills, and MissionCountdown
 * ticks the clock every frame and updates the time string. Whichever coroutine sets missionOver
 * first decides the outcome, because each loop checks the flag before continuing. OnGUI draws the
 * clock, the remaining-kills counter and the end message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KillSpecificEnemiesBeforeTimeMission : MissionScript
{
	[Tooltip("The specific enemies that the player can kill to finish the mission")]
	public ActorReferencesScript[] enemiesToKill;
	
	[Tooltip("The GUI Element style for the message thats displays when the mission ends, win or lose")]
	public SimpleGUITextString endMissionGUIString;
	[Tooltip("The message thats displays when the mission ends in a win condition")]
	public string MissionWinText;
	[Tooltip("The message thats displays when the mission ends in a fail condition")]
	public string MissionFailText;
	
	[Tooltip("This GUI element will hold the image 'remaining:', to let a player know about how many enemies are remaining to kill.")]
	public SimpleGUITexture enemiesRemainingBaseGUITexture;
	[Tooltip("This GUI element will hold the image of the number of enemies remaining to be killed.")]
	public SimpleGUITexture enemiesRemainingNumberGUITexture;
	[Tooltip("The images that will serve as the number of enemies left to kill")]
	public Texture2D[] numberTextures;
	
	[Tooltip("The GUI Element style for the amount of time left on the clock before the mission ends.")]
	public SimpleGUITextString timeClockGUIString;

	[Tooltip("When this many of the enemies on our list of enemiesToKill die, you win the mission")]
	public int RequiredKillsToWin = 1;
	
	[Tooltip("How long the player has to kill the required number of enemies before he fails the mission.")]
	public float MissionDuration = 20;
	
	/// <summary>
	/// Holds the seconds left; it is set to MissionDuration at startup and reduced by frame time
	/// each frame.
	/// </summary>
	float timeLeftInMission;
	
	List<ActorReferencesScript> EnemiesKilledSoFar;
	int EnemiesEscapedSoFar;
	int numberOfActualEnemiesInEnemiesListAtMissionStart; // could be a mistake in the inspector (missing a bike), so we count this at the beginning of the mission
	
	bool displayMissionEndMesage = false;
	float DurationBetweenDeathChecks = 0.8f;
	float WaitTimeTilDisplayWinMessage = 2; // time between kill requirement being met and mission end GUI message being displayed.

	/// <summary>
	/// The mission starts itself only when there is no overseer, or when the scene controller does
	/// not list this mission; the overseer check short-circuits the lookup.
	/// </summary>
	void Start()
	{
		if(RROverseerScript.rrOverseerScript == null || !(RRStaticFunctions.IsValueInUnspecifiedTypeArray(SceneControllerScript.sceneControllerScript.AllMissionsInScene, this) ))
		{
			Debug.Log("WARNING!!! The scene doesn't have an RROverseer gameobject OR this particular mission isn't listed in the SceneController object. So this mission is starting itself up.",gameObject);
			StartupMission();
		}
	}
	
	public override void StartupMission()
	{
		base.StartupMission();
		
		//make sure all the enemies aren't null! Just in case someone leaves the boxes blank in the inspector
		bool emptyEnemiesToKillList = true;
		
		foreach(ActorReferencesScript myBiker in enemiesToKill)
		{
			if(myBiker != null)
			{
				emptyEnemiesToKillList = false;
			}
		}
		
		// If the array is empty or every slot is null, the mission's own actor list becomes the
		// target list.
		if(enemiesToKill.Length ==0 || emptyEnemiesToKillList == true)
		{
			enemiesToKill = actorsInMission;
		}
		
		EnemiesKilledSoFar = new List<ActorReferencesScript>();
		EnemiesEscapedSoFar = 0;
		// Nothing has been killed yet, so the index is RequiredKillsToWin; numberTextures needs at
		// least RequiredKillsToWin + 1 entries.
		enemiesRemainingNumberGUITexture.texture = numberTextures[RequiredKillsToWin - EnemiesKilledSoFar.Count];
		
		CountActualEnemiesInEnemiesArray();
		
		StartCoroutine( CheckForEnemyDeaths() );
		
		// Must be set before the countdown starts, because StartCoroutine runs that loop's first
		// pass immediately and subtracts from this value.
		timeLeftInMission = MissionDuration;
		StartCoroutine(MissionCountdown());
		
		if(RequiredKillsToWin > enemiesToKill.Length)
		{
			Debug.Log("WARNING!!! Your kill X enemies mission requires more enemies be killed than are in its enemiesToKill array!",gameObject);
		}
	}
	
	void CountActualEnemiesInEnemiesArray()
	{
		for(int i=0;i<enemiesToKill.Length;i++)
		{
			if(enemiesToKill[i] != null)
			{
				numberOfActualEnemiesInEnemiesListAtMissionStart++;
			}
		}
	}
	
	IEnumerator CheckForEnemyDeaths()
	{
		while(missionOver == false)
		{
			TakeEnemyDeathCount();
			
			//if we meet the win condition, end the mission, setting win to true
			if(EnemiesKilledSoFar.Count >= RequiredKillsToWin)
			{
				missionOver = true;
				
				yield return new WaitForSeconds(WaitTimeTilDisplayWinMessage);
				
				displayMissionEndMesage = true;
				endMissionGUIString.text = MissionWinText;
				
				AdvanceToNextLevel();
				
				EndTheMission();
			}
			
			yield return new WaitForSeconds(DurationBetweenDeathChecks);
		}
	}
	
	void TakeEnemyDeathCount()
	{
		for(int i =0; i < enemiesToKill.Length; i++)
		{
			if(enemiesToKill[i] != null && enemiesToKill[i].gameObject.activeSelf && enemiesToKill[i].HealthTrackerPrefab.GetIfAlive() == false && EnemiesKilledSoFar.Contains(enemiesToKill[i]) == false)
			{
				EnemiesKilledSoFar.Add(enemiesToKill[i]);
				
				// Example: with 2 required kills and 3 kills, max(0, -1) gives 0, so the texture
				// index never goes negative.
				int killsStillRequired = Mathf.Max(0,RequiredKillsToWin - EnemiesKilledSoFar.Count);
				
				enemiesRemainingNumberGUITexture.texture = numberTextures[killsStillRequired];
			}
		}
	}
	public override void OnGUI()
	{
		base.OnGUI();
		
		mainGUIScript.DrawGUIStringForAllPlayers( timeClockGUIString );
		mainGUIScript.DrawGUIImageForAllPlayers( enemiesRemainingBaseGUITexture );
		mainGUIScript.DrawGUIImageForAllPlayers( enemiesRemainingNumberGUITexture );

		if(displayMissionEndMesage == true)
		{
			mainGUIScript.DrawGUIStringForAllPlayers( endMissionGUIString );
		}
		
	}
	
	/// <summary>
	/// Runs once per frame until missionOver is true. When time runs out, it ends the mission as a
	/// fail and clamps the clock to zero; for example, 0.01 s left minus a 0.02 s frame would give
	/// -0.01, but the clock shows zero.
	/// </summary>
	IEnumerator MissionCountdown()
	{
		while(missionOver == false)
		{
			timeLeftInMission -= Time.deltaTime;
			
			if(timeLeftInMission <= 0)
			{
				missionOver = true;
				
				displayMissionEndMesage = true;
				endMissionGUIString.text = MissionFailText;
				
				EndTheMission();
				
				timeLeftInMission = 0;
			}
			
			timeClockGUIString.text = RRStaticFunctions.ConvertTimeToSecondsAndDeciSecondsString(timeLeftInMission);
			
			yield return null;
		}
	}
	
	void CheckForMissionFail()
	{
		TakeEnemyDeathCount();
	}
	
}
