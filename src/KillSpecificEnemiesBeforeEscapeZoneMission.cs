/*
 * Runs a mission that is won when enough listed enemies die, and lost when too many of them reach
 * an escape zone alive. StartupMission prepares the target list and counters, registers this
 * mission with the escape zone and starts a polling coroutine. The zone calls back EndZoneReached,
 * which removes the escaping biker and checks the fail rule. The win path and the fail path share
 * EnemiesKilledSoFar and the missionOver flag. OnGUI draws the remaining-kills counter and, once
 * set, the end message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KillSpecificEnemiesBeforeEscapeZoneMission : MissionScript
{
	[Tooltip("The triggerbox we'll use to determine when the mission is over.  When your targets reach this zone, they can no longer be killed.")]
	public MissionEndZoneScript enemyEscapeZone;
	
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
	
	[Tooltip("When this many of the enemies on our list of enemiesToKill die, you win the mission")]
	public int RequiredKillsToWin = 1;
	
	/// <summary>
	/// Holds the distinct enemies seen dead, so TakeEnemyDeathCount can skip any enemy it has
	/// already counted.
	/// </summary>
	List<ActorReferencesScript> EnemiesKilledSoFar;
	int EnemiesEscapedSoFar;
	/// <summary>
	/// Counts the non-null entries of enemiesToKill once at startup; the fail rule uses this count
	/// instead of the array length, which may include blank slots.
	/// </summary>
	int numberOfActualEnemiesInEnemiesListAtMissionStart;
	
	bool displayMissionEndMesage = false;
	float DurationBetweenDeathChecks = 0.8f;
	float WaitTimeTilDisplayWinMessage = 2; // time between kill requirement being met and mission end GUI message being displayed.
	
	/// <summary>
	/// The mission starts itself only when there is no overseer, or when the scene controller does
	/// not list this mission.
	/// </summary>
	void Start()
	{
		//if the RROverseer is null in the scene, then this is either the level editor or we we're testing this script on its own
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
		
		// Blank inspector slots stay null; if the array is empty or every slot is null, the
		// mission's own actor list becomes the target list.
		foreach(ActorReferencesScript myBiker in enemiesToKill)
		{
			if(myBiker != null)
			{
				emptyEnemiesToKillList = false;
			}
		}
		
		if(enemiesToKill.Length ==0 || emptyEnemiesToKillList == true)
		{
			enemiesToKill = actorsInMission;
		}
		
		EnemiesKilledSoFar = new List<ActorReferencesScript>();
		EnemiesEscapedSoFar = 0;
		// Nothing has been killed yet, so the index is RequiredKillsToWin; numberTextures
		// therefore needs at least RequiredKillsToWin + 1 entries.
		enemiesRemainingNumberGUITexture.texture = numberTextures[RequiredKillsToWin - EnemiesKilledSoFar.Count];
		
		// Must run after the fallback above so that it counts the final target list.
		CountActualEnemiesInEnemiesArray();
		
		StartCoroutine( CheckForEnemyDeaths() );
		
		SetupEscapeZone();
		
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
	
	void SetupEscapeZone()
	{
		if(enemyEscapeZone)
		{
			enemyEscapeZone.SetCorrespondingMissionScript(this);
		}
		else
		{
			Debug.Log("WARNING!!! Our mission doesn't have an escape zone assigned.  This is needed to know when enemies have escaped the player's grasp and the mission should fail!.",gameObject);
		}
	}
	
	/// <summary>
	/// Polls every DurationBetweenDeathChecks seconds until missionOver is true. On a win,
	/// missionOver is set before the pause, so the loop ends after this pass; the win text, the
	/// level advance and EndTheMission all come after the delay.
	/// </summary>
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
	
	/// <summary>
	/// Counts an enemy once, and only when it is non-null, its GameObject is active, and its health
	/// tracker reports it dead; inactive enemies are never counted as kills.
	/// </summary>
	void TakeEnemyDeathCount()
	{
		for(int i =0; i < enemiesToKill.Length; i++)
		{
			if(enemiesToKill[i] != null && enemiesToKill[i].gameObject.activeSelf && enemiesToKill[i].HealthTrackerPrefab.GetIfAlive() == false && EnemiesKilledSoFar.Contains(enemiesToKill[i]) == false)
			{
				EnemiesKilledSoFar.Add(enemiesToKill[i]);
				
				// Example: with RequiredKillsToWin 3 and 4 kills, max(0, -1) gives 0, which keeps
				// the texture index in range once extra enemies die.
				int killsStillRequired = Mathf.Max(0,RequiredKillsToWin - EnemiesKilledSoFar.Count);
				enemiesRemainingNumberGUITexture.texture = numberTextures[killsStillRequired];
			}
		}
	}
	
	public override void OnGUI()
	{
		base.OnGUI();

		mainGUIScript.DrawGUIImageForAllPlayers( enemiesRemainingBaseGUITexture );
		mainGUIScript.DrawGUIImageForAllPlayers( enemiesRemainingNumberGUITexture );

		if(displayMissionEndMesage == true)
		{
			mainGUIScript.DrawGUIStringForAllPlayers( endMissionGUIString );
		}
		
	}
	
	/// <summary>
	/// Only a listed enemy that is still alive counts as an escape; it is passed to the scene
	/// controller's destroyBiker, and then the fail rule is checked again.
	/// </summary>
	public override void EndZoneReached(ActorReferencesScript actorThatReachedEndzone)
	{
		if(RRStaticFunctions.IsValueInUnspecifiedTypeArray(enemiesToKill, actorThatReachedEndzone) == true && actorThatReachedEndzone.HealthTrackerPrefab.GetIfAlive())
		{
			EnemiesEscapedSoFar++;
			SceneControllerScript.sceneControllerScript.destroyBiker(actorThatReachedEndzone.gameObject);
			
			CheckForMissionFail();
		}
		
		//we don't care if the player reaches the endzone for this mission.  For other missions, we might need to add in special cases for them
	}
	
	void CheckForMissionFail()
	{
		//we need to check for ai deaths first so they're counted as deceased, not fails!
		TakeEnemyDeathCount();
		
		// Fails once escapes exceed the number of enemies that can be spared. Example: with 5 real
		// targets and 3 required kills, 2 escapes are allowed; the third escape fails the mission
		// unless 3 kills have already happened.
		if(EnemiesKilledSoFar.Count < RequiredKillsToWin && EnemiesEscapedSoFar > numberOfActualEnemiesInEnemiesListAtMissionStart - RequiredKillsToWin)
		{
			missionOver = true;
			displayMissionEndMesage = true;
			endMissionGUIString.text = MissionFailText;
			
			EndTheMission();
		}
	}
	
}
