using UnityEngine;
using System.Collections;
using System.Collections.Generic;// needed for the lists, etc we use with waypoints.
/// <summary>
/// A mission owns a container of actors and spawners. It shows objective and settings text when it
/// starts, and later loads a level after a delay.
/// </summary>
public class MissionScript : PimpedMonoBehaviour
{
    [Tooltip("The dummy game object that you can use as the parent of this mission and all its associated game object.  The RROverseer will activate the container when this mission is chosen,thereby automatically activating everything inside the container.")]
    public GameObject MissionContainer;
    [Tooltip("A list of all actors in this mission.  These will all be added to the AllMotorcycleRiders list.")]
    public ActorReferencesScript[] actorsInMission;
    [Tooltip("This GUI element will hold the data for diplaying a message when the race begins")]
    public SimpleGUITextString missionObjectiveGUIText;
    [Tooltip("This GUI element will hold the data for diplaying the difficulty, graphics settings, etc for our ALPHA version.")]
    public SimpleGUITextString alphaSettingsGUIText;
    [Tooltip("Where the player should start, when this missions starts up.  This parameter is OPTIONAL.  If nothing's here, the player actor will simply retains his position in the scene")]
    public Transform playerStartingPosition;
    [Tooltip("This message will be added to the main tutorial script when this mission starts up.  Allows us to have specific tutorials that go with specific missions.")]
    public TutorialScript.TutorialMsg[] missionTutorialMsgs;
    protected GUIScript mainGUIScript;
    //what are we displaying to player.
    protected bool displayMissionObjective = false;
    //how long to show mission objective on the screen. this is when the game starts.
    [Tooltip("How long the mission objective GUI element will display, after this mission object is created.")]
    public float DurationForTextMissionObjective = 5f;




    //time after the finish line is reached, until the win sequence begins
    //If player loses, this is the time between game over being displayed, and the level restarting.
    [Tooltip("how long, after the mission ends, before we restart our scene.")]
    public float TimeAfterOverBeforeRestart = 6f;

    //have we already restarted the game?
    protected bool restartGameOnce = false;
    //flag that we've reached our mission's goal.  
    protected bool missionOver = false;
    //have we already told the overseer that the level was beaten?
    private bool callThisOnce = false;
    protected virtual void Awake()
    {


        // With no container, actorsInMission keeps whatever was assigned in the inspector.
        if (MissionContainer != null)
        {
            // Passing true includes inactive children, so actors parked inactive in the container
            // are still collected.
            actorsInMission = MissionContainer.GetComponentsInChildren<ActorReferencesScript>(true);
            SpawnerScript[] arrayOfSpawners = MissionContainer.GetComponentsInChildren<SpawnerScript>(true);
            foreach(SpawnerScript thisSpawner in arrayOfSpawners)
            {
              // Each spawner's list becomes every actor under the spawner's parent, inactive ones
              // included, and replaces any list set in the inspector. The spawner must have a
              // parent.
              ActorReferencesScript[] arrayOfObjectsToSpawn =   thisSpawner.transform.parent.GetComponentsInChildren<ActorReferencesScript>(true);
                thisSpawner.objectsToSpawn = new GameObject[arrayOfObjectsToSpawn.Length];
                for(int i=0;i<arrayOfObjectsToSpawn.Length;i++) thisSpawner.objectsToSpawn[i] = arrayOfObjectsToSpawn[i].gameObject;
                // The coroutine runs on this mission, so it stops if this component is disabled or
                // destroyed.
                StartCoroutine(thisSpawner.DeactivateSpawnableObjects());
             
            }
        }
    }
    //this should be called by the RROverseer after it updates all the references to the actors that exist in this mission
    // within the RROverseer AllmotorcycleRiders list.
    public virtual void StartupMission()
    {
        Debug.Log("任务开始 " + gameObject.name + "!", gameObject);
       
       
        //make sure we reposition players to starting position, if we want to use that.
        RepositionPlayerForAlphaBuild();

	//perform a few checks, properly initalize values, start the related coroutines associthis this mission.
        if (SceneControllerScript.sceneControllerScript == false)
        {
            // Without a scene controller the game is paused, and no references, tutorials or
            // objective text are set up.
            Debug.Log("WARNING!!!! No gamecontroller object found in your scene!  You can't have a mission without a game controller!", gameObject);
            RRStaticFunctions.Pause();
       

            return;
        }
        else
        {
            // References come first because drawing the objective uses mainGUIScript once the
            // coroutine below raises the display flag.
            SetupReferences();
            SetupMissionTutorialMessages();
            StartCoroutine(DisplayMissionStartGUI());

        }

    } 


    //Work around for problems with the alpha version of RR and gaming capture software.
    private void RepositionPlayerForAlphaBuild()
    {

        // The start point is optional. Players move only when both it and the scene controller
        // exist, and each player's camera pivot is snapped after the move. Every pivot needs a
        // PlayerCameraPivotScript.
        if(playerStartingPosition && SceneControllerScript.sceneControllerScript)
        {
            Debug.Log("该任务重新定位玩家起始位置 ", gameObject);
            foreach(ActorReferencesScript thisPlayer in SceneControllerScript.sceneControllerScript.playerActors)
            {
                thisPlayer.transform.position= playerStartingPosition.position;
                thisPlayer.transform.rotation= playerStartingPosition.rotation;
                thisPlayer.myCameraPivot.GetComponent<PlayerCameraPivotScript>().SnapCameraPivotObjectToGoalPos();
            }
        }
        return;
    }

    //find some handy references we'll use during the mission
    private void SetupReferences()
    {
        //useful for making guitext objects
        mainGUIScript = SceneControllerScript.sceneControllerScript.GetComponent<GUIScript>();
        return;
    }

    //this function should be called at the start, because all tutorial strings should be created as a mission objective as well.
    private void SetupMissionTutorialMessages()
    {
        // An empty array adds nothing. The array must not be null, since reading Length would
        // throw.
        if(missionTutorialMsgs.Length>0)
        {
            TutorialScript mainTutorialScript = SceneControllerScript.sceneControllerScript.GetComponent<TutorialScript>();
            foreach(TutorialScript.TutorialMsg thisMsg in missionTutorialMsgs)
            {
                // Each message gets its own coroutine, all started in the same frame.
                StartCoroutine(mainTutorialScript.AddAndDisplayNewTutorialMessage(thisMsg));
            }
        }
        return;
    }


    //how long should we display a mission objective when the mission starts.
    protected IEnumerator DisplayMissionStartGUI()
    {
        //don't display any GUI till all other game systems are ready.
        while (SceneControllerScript.sceneControllerScript.isGameFinishedLoading == false)
        {
            // Polls ten times a second until the scene controller reports loading is finished.
            yield return new WaitForSeconds(.1f);//.1 second resolution.Doesn't have to be that busy.
        }
        // The text is filled in before the flag is raised, so the first drawn frame already shows
        // it.
        setupAlphaBuildMissionStartText();
        //start displaying the messages once we're ready
        displayMissionObjective = true;

        //wait amount of time
        yield return new WaitForSeconds(DurationForTextMissionObjective);
        
        //stop displaying the Mission Objective.
        displayMissionObjective = false;

    }


    private void setupAlphaBuildMissionStartText()
    {
        // Levels 1 to 10 each set their own text; any other value leaves the existing text
        // unchanged. Level 4 picks its text by whether exactly one player is active.
        if (RROverseerScript.rrOverseerScript.alphaBuildLevel == 1)
        {
            alphaSettingsGUIText.text = ("难度：简单\n\r交通流量：仅限右侧车道\n\r交通密度：中raffic Density: Medium");
        }
        else if (RROverseerScript.rrOverseerScript.alphaBuildLevel == 2)
        {
            alphaSettingsGUIText.text = ("难度：容易\r\n交通流量：右侧车道行驶\r\n交通密度：中等 of Race\r\nTraffic Density: Medium");
        }
        else if (RROverseerScript.rrOverseerScript.alphaBuildLevel == 3)
        {
            alphaSettingsGUIText.text = ("尽量不要吹嘘自己！");

        }
        else if (RROverseerScript.rrOverseerScript.alphaBuildLevel == 4)
        {
            if (RROverseerScript.rrOverseerScript.activePlayers == 1)
            {
                alphaSettingsGUIText.text = ("管状炸弹！ ");
            }
            else
            {
                alphaSettingsGUIText.text = ("赢得比赛！");
            }

        }
        else if (RROverseerScript.rrOverseerScript.alphaBuildLevel == 5)
        {
            alphaSettingsGUIText.text = ("疯狂的赛车模式！ ");

        }
        else if (RROverseerScript.rrOverseerScript.alphaBuildLevel == 6)
        {
            alphaSettingsGUIText.text = ("炸毁一切！ ");

        }
        else if (RROverseerScript.rrOverseerScript.alphaBuildLevel == 7)
        {
            alphaSettingsGUIText.text = ("准备迎接汽车风暴！ ");

        }
        else if (RROverseerScript.rrOverseerScript.alphaBuildLevel == 8)
        {
            alphaSettingsGUIText.text = ("所有的车辆仇恨你！ ");

        }
        else if (RROverseerScript.rrOverseerScript.alphaBuildLevel == 9)
        {
            alphaSettingsGUIText.text = ("准备迎接汽车风暴！ ");

        }
        else if (RROverseerScript.rrOverseerScript.alphaBuildLevel == 10)
        {
            alphaSettingsGUIText.text = ("所有的车辆仇恨你另加疯狂模式\r\n交通密度：非常高 ");

        }

    }

    //function to perform button handling, etc
    public virtual void OnGUI()
    {
        // While paused, none of the mission GUI is drawn.
        if (SceneControllerScript.sceneControllerScript.isGamePaused == true)
        {
            return;
        }


        if (displayMissionObjective)
        {
            DisplayMissionObjectiveOnGUI();

            return;
        }

       
    }


    private void DisplayMissionObjectiveOnGUI()
    {
        mainGUIScript.DrawGUIStringForAllPlayers(missionObjectiveGUIText);
        mainGUIScript.DrawGUIStringForAllPlayers(alphaSettingsGUIText);
        return;
    }

    protected void AdvanceToNextLevel()
    {
        // callThisOnce blocks repeat reports. It stays false when there is no overseer, so a later
        // call can still report.
        if (RROverseerScript.rrOverseerScript != null && !callThisOnce)
        {
            callThisOnce =true;
            //will call DestroyMissionActors();... unless the player has reached the level cap.
            RROverseerScript.rrOverseerScript.beatTheLevel();
      
        }
    }

    protected void EndTheMission()
    {
        //reload the scene after a few seconds. :->
        restartGameOnce = true;
        // The restart runs as a coroutine on this mission, so destroying the mission during the
        // delay cancels it.
        StartCoroutine(RestartGame());
    }

    //perform the delay, and then call the rroverseer to handle level changes.
    //if there's no rroverseer, just reload the scene.
    // this function should be called by the mission, when everything's done executing.
    IEnumerator RestartGame()
    {
        //give us a delay, in case we're playing an animation or returning to the starting position before we restart.
        yield return new WaitForSeconds(TimeAfterOverBeforeRestart);
        //if there is an overseer, let the overseer determine which level to load.
        //this is because we may have randomized our mission for replay-ability.
        if (RROverseerScript.rrOverseerScript != null && RROverseerScript.rrOverseerScript.shouldWeUseTheOverseer == true)
        {
            // The overseer's alphaBuildLevel is used as the index into levelNames, so it must be
            // within that array.
            Application.LoadLevel(RROverseerScript.rrOverseerScript.levelNames[RROverseerScript.rrOverseerScript.alphaBuildLevel]);
        }
        // if there's no overseer, just restart the current level.
        else
        {
            // With no overseer, or when it is not in use, the current scene reloads by name.
            Application.LoadLevel(Application.loadedLevelName);
        }
    }


    //one-stop shop for killing all the actors associthis with this mission.
    //useful if we want to  play an animation, run this function, play an animation, and so on.
    //or to just shut down a mission without using any sort of intro animation.
    public void DestroyMissionActors()
    {
        Debug.Log("摧毁任务角色" + gameObject.name + "\u00A0因为它没有被使用 ", gameObject);
        foreach (ActorReferencesScript thisActor in actorsInMission)
        {
			// Unity's overloaded null check also treats already-destroyed actors as null, so they
			// are skipped.
			if(thisActor!=null)
			{
            // DestroyImmediate removes the actor now rather than at end of frame, so later code in
            // the same frame no longer finds it.
            DestroyImmediate(thisActor.gameObject);
			}
        }
        return;
    }
    /// <summary>
    /// Does nothing by default; derived missions override it to react to an actor reaching the end
    /// zone.
    /// </summary>
    public virtual void EndZoneReached(ActorReferencesScript actorThatReachedEndzone)
    {
        return;
    }
}
