/*
 * Runs a mission that is won when a player's actor reaches the escape zone. StartupMission
 * registers this mission with the zone, and the zone calls EndZoneReached for bikes that enter. A
 * match against the scene controller's player actors shows the win text, advances the level and
 * ends the mission. OnGUI then draws that message.
 */
using UnityEngine;

public class SurvivalMissionScript : MissionScript
{
	[Tooltip("The triggerbox we'll use to determine when our player has finished the mission")]
	public MissionEndZoneScript playerEscapeZone;

	[Tooltip("This GUI element will hold the data for diplaying the message that the player has reached the escape zone.")]
	public SimpleGUITextString survivalMissionWinGUIString;
	[Tooltip("The message thats displays when the mission ends in a win condition")]
	public string MissionWinText;
	
	bool displayMissionEndMessage = false;
	
	void Start()
	{
		
		// Unlike the kill missions, it starts itself only when no overseer exists, without
		// checking the scene controller's mission list.
		if(RROverseerScript.rrOverseerScript == null)
		{
			Debug.Log("WARNING!!! The scene doesn't have an RROverseer gameobject. Starting up mission on its own",gameObject);
			StartupMission();
		}

	}
	
	public override void StartupMission()
	{
		base.StartupMission();
		
		SetupPlayerEscapeZone();
	}
	
	void SetupPlayerEscapeZone()
	{
		if(playerEscapeZone)
		{
			playerEscapeZone.SetCorrespondingMissionScript(this);
		}
		else
		{
			Debug.Log("WARNING!!! Our mission doesn't have an escape zone assigned.  This is needed so the player has a place to reach in order to escape.",gameObject);
		}
	}
	
	/// <summary>
	/// Actors that are not in the player list are ignored, so enemies reaching the zone change
	/// nothing.
	/// </summary>
	public override void EndZoneReached(ActorReferencesScript actorThatReachedEndzone)
	{
		//we want to find the actor that reached the endzone, match it agains the player's actors, and then end the mission
		if(RRStaticFunctions.IsValueInUnspecifiedTypeArray(SceneControllerScript.sceneControllerScript.GetPlayerActorsListArray(), actorThatReachedEndzone) == true)
		{
			displayMissionEndMessage = true;
			survivalMissionWinGUIString.text = MissionWinText;
			
			AdvanceToNextLevel();
			
			EndTheMission();
		}
	}
	
	public override void OnGUI()
	{
		base.OnGUI();
		if(displayMissionEndMessage == true)
		{
			mainGUIScript.DrawGUIStringForAllPlayers( survivalMissionWinGUIString );
		}
	}
	
	
	
}
