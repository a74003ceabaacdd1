/*
 * Sets up and runs a local scene of motorcycle riders, and keeps a static reference to itself that
 * other scripts read. SetupGame, which Start calls only when no overseer exists, first prunes the
 * rider list to the overseer's player count. It then builds the AI and player lists, starts actors
 * and traffic, and assigns cameras, split-screen viewports, mirror viewports and zoom, marking
 * loading done only at the end. The order of those steps matters, because later steps read
 * playerActors, playerCount and the camera fields that earlier steps fill. Once loading is done,
 * Update re-ranks racers every few frames, handles the restart and level-cycling keys, and toggles
 * pause with a screen fade and a saved time scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using XInputDotNetPure;

public class SceneControllerScript : PimpedMonoBehaviour
{
    private int intDEBUG1;
    private float floatDEBUG1;
    private Vector3 vector3DEBUG;
    bool boolDEBUG1;

    /// <summary>
    /// Assigned in Awake; ServerLogic reads its online spawn points through this reference.
    /// </summary>
    public static SceneControllerScript sceneControllerScript;

    [Tooltip("Turn off to disable music")]
    public bool musicOn;
	
	/// <summary>
	/// Starts true, but Awake clears it when a RaceMissionScript exists in the scene.
	/// GameHasFinishedLoadingSoWeCanStart sets it back to true.
	/// </summary>
	[Tooltip(" SAM this variable shouldn't be public. Find a way to do a get set method so it doesn't appear in the inspector. ")]
	public bool playHasStarted=true;
	

    [Tooltip("When the RROverseer moves from scene to scene, it will look to the GameController for a list of possible missions in each scene")]
    public MissionScript[] AllMissionsInScene;

    [Tooltip("List of all entities (AI and player controlled) whose relative position we'll want to keep track of.  Used extensively for AI algorithms.  At runtime, the overseer will add other actors based on the current mission that's playing.")]
    public List<ActorReferencesScript> AllMotorcycleRiders;

    /// <summary>
    /// Created empty in Awake, appended to by buildAllMotorcycleAIList during SetupGame, and pruned
    /// by destroyBiker.
    /// </summary>
    public List<AIBikeController> AllMotorcycleRidersAIScripts;
    /// <summary>
    /// Created empty in Awake and handed out as the same list object by GetOutofBoundsBikeIds.
    /// </summary>
    List<int> outOfBoundsBikeIDs;

    [HideInInspector]
    public List<ActorReferencesScript> playerActors;

    [Tooltip("The dimensions for our rear-view mirror rectangle windows.  Note: These dimensions will change based on how we splitup the screen for splitscreen mode. X = x position of upper left corner (0-1), Y = y position of upper left corner (0-1), W = percentage of the camera width (0-1), H = percentage of the camera width (0-1)")]
    public Rect RearViewMirrorStandardDimensions;

    /// <summary>
    /// Filled in order from playerActors by SetupCameraReferences and left null for players beyond
    /// playerCount. The null checks in the field-of-view and split-screen code rely on that.
    /// </summary>
    Camera playerOneCamera, playerTwoCamera, playerThreeCamera, playerFourCamera;

    /// <summary>
    /// SetupGame overwrites this with true only when the overseer reports more than one player.
    /// Without an overseer it keeps this default.
    /// </summary>
    bool bStartInSplitscreen = true;

    string currentSceneDEBUG;

    [Tooltip("If this is true, AI actors will have their current AI state display above their heads.  This is for debug purposes only")]
    public bool showAIStatesDEBUG;

    [Tooltip("If this is true, in the editor, we'll see a line drawn from an AI to the actor that he's currently trying to match speeds with.  For debug purposes only.")]
    public bool showAIMagnetingDEBUG;

    [HideInInspector]
    public bool isGamePaused;
    [HideInInspector]
    public bool isGameUnpausing;
    [HideInInspector]
    public bool isGameFinishedLoading;

    [HideInInspector]
    public bool bCurrentlyInSplitscreen;

    [Tooltip("Where, in the scene, our bikes will be repositioned if we press the 'R' key.  Just a little thing for game testing.")]
    public Transform resetPositionDEBUG;

    int currentSpawnPointIndex;

    /// <summary>
    /// Number of non-null playerActors, set by TakePlayerCount. It decides which cameras are
    /// assigned and which viewport layout is used.
    /// </summary>
    int playerCount;

    bool bBulletTimeDEBUGOn = false;

    /// <summary>
    /// Physics step captured in SetupGame so bullet time can scale it and later restore it.
    /// </summary>
    float initFixedDeltaTimeDEBUG;

    [Tooltip("The overseer object will choose a track from this list, at random, when it loads a level")]
    public GameObject[] musicTracks;

    [Tooltip("Ignore this for now.  Does something related to online code.")]
    public GameObject[] bikeOnlineSpawnPoints;

    [Tooltip("Ignore this for now")]
    public bool isServer;

    [Tooltip("Ignore this for now")]
    public bool isOnlineGame;
    
    [Tooltip("This is only used in code")]
    public bool isThisTheFirstRun;

    int DEBUGnumberOfSetupMethodCalls = 0;

    public bool DEBUG_GetRidOfEnemyIndicators;

    //Lets help keep track of the race order, if this is a race
    bool thisIsARace = false;
    /// <summary>
    /// Set on the first call of getRacerOrder; from then on the cached thisIsARace result is reused
    /// without checking the mission again.
    /// </summary>
    bool didWeDoARaceCheck = false;
    //Temporary variables for race setup
    RaceMissionScript thisRaceMission;
    List<AIBikeController> racerScripts;

    float DEBUGtimeScale;
    
    
    void Awake()
    {
        // Assigned first so scripts whose Awake or Start runs later can reach this instance.
        sceneControllerScript = this;
        outOfBoundsBikeIDs = new List<int>();
        
        // A race mission in the scene holds play until loading finishes.
        if(FindObjectOfType(typeof(RaceMissionScript)))
        {
            playHasStarted = false;
        }

        AllMotorcycleRidersAIScripts = new List<AIBikeController>();

        // Online games set uLink's network emulation values: bandwidth 56, a 0.01 chance each of
        // loss and duplicates, and latency between 0.2 and 0.4.
        if (isOnlineGame)
        {
            uLink.Network.emulation.maxBandwidth = 56;
            uLink.Network.emulation.chanceOfLoss = 0.01f;
            uLink.Network.emulation.chanceOfDuplicates = 0.01f;
            uLink.Network.emulation.minLatency = 0.2f;
            uLink.Network.emulation.maxLatency = 0.4f;
        }
        
    }

    /// <summary>
    /// Last step of SetupGame. It re-enables play and consumes the overseer's firstRun flag, so
    /// only the first loaded scene counts as a first run. It then sets the flag that Update waits
    /// for, fades in from black over 2 seconds and, on a first run, queues the pause menu.
    /// </summary>
    public void GameHasFinishedLoadingSoWeCanStart()
    {
        //Start the mission...and other things we might want once the game has finished loading
		playHasStarted = true;
		
		RROverseerScript overseer = RROverseerScript.rrOverseerScript;
        

        if(overseer != null && overseer.firstRun)
        {
            overseer.firstRun = false;
            isThisTheFirstRun = true;
        }

        isGameFinishedLoading = true;
        
        CameraFade.StartAlphaFade( Color.black, true, 2f, 0f, () =>
        {
        });
        
        if(sceneControllerScript.isThisTheFirstRun)
        {
            // The 1.5 second wait opens the pause menu part-way through the 2 second fade-in.
            StartCoroutine(showFirstPauseMenu());
        }
    }
    
    IEnumerator showFirstPauseMenu()
    {
        yield return new WaitForSeconds(1.5f);
        if(sceneControllerScript.isThisTheFirstRun)
        {    
            // Only raises a flag; CheckForPauseGameToggle, called from Update, acts on it and
            // clears it.
            pauseFromCode = true;
        }
    }

    //In case we forget to hook up our overseer in editor, or we just want to run a level and get abunch of performance
    //out of it, this is a failsafe that will at least start our scene if it isn't at 100% performance or without an 
    //overseer
    void Start()
    {
        if (RROverseerScript.rrOverseerScript == null)
        {
            Debug.Log("WARNING!!! The scene doesn't have an RROverseer gameobject.  You should really add one, there are probably bugs if an overseer is not present!!!");
            // Without an overseer, the scene sets itself up here, and the player list is not
            // culled.
            SetupGame();
        }
    }

    public void SetupGame()
    {
        Screen.showCursor = false;

        if (!GameObject.Find("RRTrafficManager"))
            print("该场景中没有RRTrafficManager。没有它所有车辆立刻隐藏它们自己。");
		

        // Captured before any bullet-time call so DeactivateBulletTimeDEBUG can restore it.
        initFixedDeltaTimeDEBUG = Time.fixedDeltaTime;

        // Remembered so RestartScene can reload this scene when no overseer picks the level.
        currentSceneDEBUG = Application.loadedLevelName;

        // Runs once before culling so CullPlayersList meets no null entries. It runs again after,
        // because culling nulls out the surplus player riders.
        CleanupAllMotorcycleRidersList();
        
        if(RROverseerScript.rrOverseerScript!=null)
        {
            // Example: with a player count of 2, the first two non-AI riders in list order stay,
            // and the third and fourth are destroyed and their slots nulled.
            CullPlayersList(RROverseerScript.rrOverseerScript.playerCount);
            
            if(RROverseerScript.rrOverseerScript.playerCount > 1)
            {
            	bStartInSplitscreen = true;
            }
            else
            {
            	bStartInSplitscreen = false;
            }
        }

        CleanupAllMotorcycleRidersList();

        BuildAllAIScriptsList();
        AIGameController.AIGameControllerScript.secondarySetup(); //Just calls setupAllAIs, but after the Array has been set up here

        BuildPlayerActorsList();

        // Any actor in the scene that is missing from AllMotorcycleRiders is destroyed before the
        // listed actors start.
        DestroyAllActorsNotInSceneController();
        if (DEBUG_GetRidOfEnemyIndicators)
        {
            DestroyAllEnemyIndicators();
        }
		// At this point the list holds no nulls, which the loop in StartupActors needs.
		StartupActors();
		
		if (TrafficControllerScript2.trafficControllerScript2)
        {
        	TrafficControllerScript2.trafficControllerScript2.StartupTraffic();
        }

        // Both components get an array copy of the player list as built just above.
        GetComponent<TutorialScript>().SetPlayerActorsArray(playerActors.ToArray());
        GetComponent<QualityControlScript>().SetPlayersArray(playerActors.ToArray());

        // Quality settings are applied here only when the scene runs without an overseer.
        if (RROverseerScript.rrOverseerScript == null)
        {
            GetComponent<QualityControlScript>().ApplyCurrentQualitySettings();
        }

        if (playerActors.Count > 1 && !bStartInSplitscreen)
            Debug.Log("WARNING!!!!! Multiple player-controlled actors are in the AllMotorcyclesArray but startInSplitscreen is false.  Was that your intent?");

        // Must come before the camera steps, which index playerActors up to playerCount.
        TakePlayerCount();
        ConfigureTerrain();
        ConfigureAudioListener();
        
        SetupCameraReferences();
        CheckPlayerOneCameraDepth(playerOneCamera);

        buildAllMotorcycleAIList();

        // Split screen is used only when the overseer asked for it and more than one player actor
        // exists. Otherwise player one gets the full screen and the other cameras are disabled.
        if (bStartInSplitscreen)
        {
            if (playerCount > 1)
            {
                ToggleSplitScreenMode(true);
            }
            else
            {
                ToggleSplitScreenMode(false);
            }
        }
        else
        {
            ToggleSplitScreenMode(false);
        }

        // Viewports are set after the mode toggle, and mirrors after viewports, because each
        // mirror is given its player camera's rect.
        SetupCameraViewPortsOnScreen();
        SetupRearViewMirrorPortsOnScreen();

		SetFieldsOfViewAndDefaultZoomForCameras();

        GetComponent<GUIScript>().SetupGUIScript();//Need to call this at the end of setup
        // Called last so isGameFinishedLoading, which gates Update, turns true only once
        // everything above is ready.
        GameHasFinishedLoadingSoWeCanStart();
    }

    /// <summary>
    /// Replaces the AI controller's list with one AI script per rider, player riders included, in
    /// AllMotorcycleRiders order. secondarySetup needs this list built first.
    /// </summary>
    void BuildAllAIScriptsList()
    {
        AIGameController.AIGameControllerScript.AllAIScripts = new List<AIBikeController>();

        foreach (ActorReferencesScript myActor in AllMotorcycleRiders)
        {
            AIGameController.AIGameControllerScript.AllAIScripts.Add(myActor.AIBikeControllerScript);
        }
    }
    
    /// <summary>
    /// Keeps the first howManyPlayersToInclude non-AI riders in list order and reactivates their
    /// bikes. Every later player rider has its bike and camera pivot destroyed and its slot set to
    /// null, for CleanupAllMotorcycleRidersList to remove.
    /// </summary>
    void CullPlayersList(int howManyPlayersToInclude)
    {
        int playerCounter = 1;  //starts at 1 so that 1 is ~checked for.

        for (int i = 0; i < AllMotorcycleRiders.Count; i++)
        {
            if (AllMotorcycleRiders[i].myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI)
            {
               	AllMotorcycleRiders[i].myBikeScript.gameObject.SetActive(true);

                if (playerCounter > howManyPlayersToInclude)
                {
                    // Stops the rider's AI coroutines before its objects are destroyed.
                    AllMotorcycleRiders[i].AIBikeControllerScript.StopAllCoroutines();
                    
                    Destroy(AllMotorcycleRiders[i].myBikeScript.gameObject);
                    Destroy(AllMotorcycleRiders[i].myCameraPivot.gameObject);
                    AllMotorcycleRiders[i] = null;
                }

                playerCounter++;
            }
        }

// Changed to 5 since a player is counted as number 1
        if(playerCounter != 5)
        {
            // After the loop, playerCounter is one more than the number of player riders seen,
            // culled ones included. Exactly four players leave it at 5.
            Debug.Log("!!!!! There are either not enough or too many player bikes in this scene!  There must be exactly four player bikes in the scene: " + playerCounter + " 场景中的玩家");
        }
    }

    /// <summary>
    /// Removes null entries, such as the slots CullPlayersList nulls out, so later loops can use
    /// every entry.
    /// </summary>
    void CleanupAllMotorcycleRidersList()
    {
        AllMotorcycleRiders.RemoveAll(item => item == null);
    }

    /// <summary>
    /// Puts each active rider into a fixed slot by input device (keyboard 0, gamepads 1 to 4), then
    /// compacts the slots into playerActors. Player order therefore follows device order, not list
    /// order. Example: riders on GAMEPAD_2 and MOUSE_KEYBOARD give [keyboard, gamepad 2]. If two
    /// riders share a device, only the later one is kept. Every active non-AI rider gets a
    /// TAGPlayer component.
    /// </summary>
    void BuildPlayerActorsList()
    {
        ActorReferencesScript[] tempArray = new ActorReferencesScript[5];
        
        playerActors = new List<ActorReferencesScript>();

        foreach (ActorReferencesScript possibleActor in AllMotorcycleRiders)
        {
            if (possibleActor!=null && possibleActor.gameObject.activeSelf)
            {
                switch (possibleActor.myInputManager.inputDevice)
                {
                    case InputManagerScript.EnumInputDevice.MOUSE_KEYBOARD:
                        tempArray[0] = possibleActor;
                        break;
                    case InputManagerScript.EnumInputDevice.GAMEPAD_1:
                        tempArray[1] = possibleActor;
                        break;
                    case InputManagerScript.EnumInputDevice.GAMEPAD_2:
                        tempArray[2] = possibleActor;
                        break;
                    case InputManagerScript.EnumInputDevice.GAMEPAD_3:
                        tempArray[3] = possibleActor;
                        break;
                    case InputManagerScript.EnumInputDevice.GAMEPAD_4:
                        tempArray[4] = possibleActor;
                        break;
                }

				if (possibleActor.myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI)
				{
				    possibleActor.gameObject.AddComponent<TAGPlayer>();
				}

            }
            else if (!possibleActor.gameObject.activeSelf)
            {
                Debug.Log("在你的AllMot中有无效玩家角色orcyclesArray.  Just letting you know", gameObject);
            }
        }

        //supress the error messages that show up later when we didn't account for not having a player actor hooked up to a particular profile number

        playerActors.AddRange(tempArray);

        // Dropping the empty device slots keeps the keyboard-first order without gaps.
        playerActors.RemoveAll(item => item == null);

        // With no player at all, the game is paused at once.
        if (playerActors.Count < 1)
        {
            Debug.Log("WARNING!!!!! There are no identified player actors in the game.  You need to have at least one player in the appropriate list in the gameControllerScript!!", gameObject);

            RRStaticFunctions.PauseGame(this);
        }
    }

    /// <summary>
    /// Destroys the object of every ActorReferencesScript in the scene that is not in
    /// AllMotorcycleRiders. The name can still be logged after Destroy because Unity defers
    /// destruction to the end of the frame.
    /// </summary>
    void DestroyAllActorsNotInSceneController()
    {
        ActorReferencesScript[] ActorsInScene = FindObjectsOfType<ActorReferencesScript>();
        
        for (int i = 0; i < ActorsInScene.Length; i++)
        {
            if (!AllMotorcycleRiders.Contains(ActorsInScene[i]))
            {
                Destroy(ActorsInScene[i].gameObject);
                Debug.Log("摧毁角色" + ActorsInScene[i].gameObject.name + " because its startup sequence was not executed from the Scene controller object.  If you don't want him destroyedlist him in a mission object or the scene controller itself", gameObject);
            }
        }
    }

    /// <summary>
    /// For each actor, destroys the object of the first EnemyIndicatorScript found in its children.
    /// Runs only when DEBUG_GetRidOfEnemyIndicators is set.
    /// </summary>
    void DestroyAllEnemyIndicators()
    {
        Debug.Log("WARNING!!!! All enemy indicator arrows are being destroyed for the purpose of taking SCREENSHOTS!", gameObject);

        ActorReferencesScript[] ActorsInScene = FindObjectsOfType<ActorReferencesScript>();

        for (int i = 0; i < ActorsInScene.Length; i++)
        {
            if (ActorsInScene[i].GetComponentInChildren<EnemyIndicatorScript>())
            {
                Destroy(ActorsInScene[i].GetComponentInChildren<EnemyIndicatorScript>().gameObject);
            }
        }
    }

    /// <summary>
    /// Starts every listed rider, after the list has been cleaned of nulls and the AI lists have
    /// been built.
    /// </summary>
    void StartupActors()
    {
        foreach (ActorReferencesScript myActor in AllMotorcycleRiders)
        {
            myActor.StartActor();
        }

    }

    /// <summary>
    /// Counts non-null entries. Because BuildPlayerActorsList already removed nulls, this equals
    /// playerActors.Count.
    /// </summary>
    void TakePlayerCount()
    {
        playerCount = 0;

        for (int i = 0; i < playerActors.Count; i++)
        {
            if (playerActors[i] != null)
            {
                playerCount++;
            }
        }

        if (playerCount == 1 && bStartInSplitscreen)
        {
            Debug.Log("WARNING: THERE'S ONLY 1 PLAYER ASSIGNED TO THE GAMECONTROLLER, BUT StartInSplitscreen IS ON!!!!");
        }
    }

    /// <summary>
    /// Removes the biker's AI script from AllMotorcycleRidersAIScripts, then destroys the object.
    /// The biker must carry an ActorReferencesScript.
    /// </summary>
    public void destroyBiker(GameObject Biker)
    {
        AllMotorcycleRidersAIScripts.Remove(Biker.GetComponent<ActorReferencesScript>().myAIbikeControlScript);
        Destroy(Biker);
    }

    /// <summary>
    /// Ranks racers in a race mission. They are sorted by the road node behind each bike, highest
    /// first, and adjacent racers on the same node swap when the second is ahead. Positions are
    /// then numbered from 1 in that order. Racers with a locked position keep their value but still
    /// use up a number.
    /// </summary>
    public void getRacerOrder()
    {
        
        //do a race check to see if there is a race going on
        if (!didWeDoARaceCheck)
        {
            if (RROverseerScript.rrOverseerScript && RROverseerScript.rrOverseerScript.currentMissionPlaying)
            {
                // Exact type comparison, so a subclass of RaceMissionScript does not count as a
                // race.
                if (RROverseerScript.rrOverseerScript.currentMissionPlaying.GetType() == typeof(RaceMissionScript))
                {
                    thisIsARace = true;
                    thisRaceMission = RROverseerScript.rrOverseerScript.currentMissionPlaying as RaceMissionScript;

                    racerScripts = thisRaceMission.ActorsInTheRace;
                }
            }
            didWeDoARaceCheck = true;
        }


        //if this isn't a race, we don't need to go updating any racing positions
        if (!thisIsARace)
        {
            return;
        }

        // order them by checkpoint number
        if (racerScripts.Count > 1)
        {
            if (racerScripts[0] == null)
            {
                Debug.Log("WARNING!!!!!! In the game controller script, you have empty values in the AllMotorcycleRiders array!!!!");
            }
            // Comparing i2 against i1 sorts in descending order, so nodes [3, 7, 5] become [7, 5,
            // 3]. List.Sort is not stable, so tied racers come out in any order, and the loop
            // below settles adjacent ties.
            racerScripts.Sort((i1, i2) => i2.roadNodeBehindBikeIndex.CompareTo(i1.roadNodeBehindBikeIndex));
        }
        else
        {
            return;
        }
        int i = 0;
        float distanceToNextRacer;
        bool nextRacerIsAhead = false;
        
        
        // find any with tied checkpoint numbers
        // if tied, loop through the two tied and decide who is first with vector3.transform.position
        for (; i + 1 != racerScripts.Count; i++)
        {
            if (racerScripts[i].roadNodeBehindBikeIndex == racerScripts[i + 1].roadNodeBehindBikeIndex) //if theres 3+ tied, this'll break
            {
                // Checks whether racer i+1 is in front of racer i, using racer i's road markers
                // and offsets, and swaps them if so. This is a single pass from front to back.
                nextRacerIsAhead = RRStaticFunctions.isTargetVector3InFrontOfTransform(racerScripts[i].transform, racerScripts[i + 1].transform, racerScripts[i + 1], racerScripts[i].AIRoadMarkers, racerScripts[i].roadNodeInFrontOfBikeIndex, racerScripts[i].roadNodeBehindBikeIndex, racerScripts[i].distanceFromCenterOfRoad, racerScripts[i].directionToRoadCenter, out distanceToNextRacer);
                if (nextRacerIsAhead)
                {
                    AIBikeController tempBikeController = racerScripts[i];
                    racerScripts[i] = racerScripts[i + 1];
                    racerScripts[i + 1] = tempBikeController;
                }
            }
        }
        // set them in their race position
        i = 1;
        foreach (AIBikeController myAI in racerScripts)
        {
            // Example: with racers A, B and C where B is locked, A gets 1, B keeps its old value,
            // and C gets 3.
            if (!myAI.lockRacerPosition)
            {
                myAI.currentRacePosition = i;
            }
            i++;
        }
    }


    /// <summary>
    /// Takes each player's camera from playerActors in order. Only player one's camera is tagged
    /// MainCamera, so Camera.main can find it.
    /// </summary>
    void SetupCameraReferences()
    { 
        if (playerCount >= 1)
        {
            playerOneCamera = playerActors[0].myCamera;
            playerOneCamera.tag = "MainCamera";
        }

        if (playerCount >= 2)
        {
            playerTwoCamera = playerActors[1].myCamera;
        }

        if (playerCount >= 3)
        {
            playerThreeCamera = playerActors[2].myCamera;
        }

        if (playerCount == 4)
        {
            playerFourCamera = playerActors[3].myCamera;
        }
    }

    /// <summary>
    /// Only warns. It finds the highest depth among all cameras and compares it with the given
    /// camera's depth. A tie passes, e.g. player one at 0 and another camera also at 0.
    /// </summary>
    void CheckPlayerOneCameraDepth(Camera newMainCamera)
    {
        float deepestDepth = -999;
        float playerCameraDepth = -999;

        Object[] allCamerasInScene = FindObjectsOfType(typeof(Camera));
        foreach (Camera cam in allCamerasInScene)
        {
            if (cam.depth > deepestDepth)
            {
                deepestDepth = cam.depth;
            }

            if (cam == newMainCamera)
            {
                playerCameraDepth = cam.depth;
            }
        }

        if (playerCameraDepth != deepestDepth)
            Debug.Log("Some random camera in the level may be taking precedence over the player 1 camera.  Just letting you know, in case this wasn't intentional.");
    }

    /// <summary>
    /// Appends one AI script per rider to AllMotorcycleRidersAIScripts, which Awake created empty.
    /// </summary>
    void buildAllMotorcycleAIList()
    {
        if (AllMotorcycleRiders.Count > 0 && AllMotorcycleRiders[0] == null)
        {
            Debug.Log("WARNING!!!!! There are empty entries in the AllMotorcycleRiders array in object: " + gameObject.name + ".  This could be causing major errors");
        }

        foreach (ActorReferencesScript myActor in AllMotorcycleRiders)
        {
            AllMotorcycleRidersAIScripts.Add(myActor.AIBikeControllerScript);
        }
    }

    /// <summary>
    /// Puts the scene's listener on player one only, so every view hears audio from that rider.
    /// </summary>
    void ConfigureAudioListener()
    {
        if (playerCount > 0)
        {
            if (playerActors[0].gameObject.activeSelf)
            {
                playerActors[0].gameObject.AddComponent<AudioListener>();
            }
            else
            {
                Debug.Log("WARNING!!!!! The only identified player actor in your scene is deactivated!!", gameObject);
            }
        }
    }

    /// <summary>
    /// Moves the first Terrain found onto the layer named Terrain and adds TAGBounceBike to it. A
    /// scene without terrain is left as is.
    /// </summary>
    void ConfigureTerrain()
    {
        Terrain terrain = FindObjectOfType(typeof(Terrain)) as Terrain;

        if (terrain)
        {
            terrain.gameObject.layer = LayerMask.NameToLayer("Terrain");

            terrain.gameObject.AddComponent<TAGBounceBike>();
        }
    }

    int updateIterator = 0;
    public bool pauseFromCode;
    
    void Update()
    {

        // Nothing runs until GameHasFinishedLoadingSoWeCanStart has set the flag.
        if (!isGameFinishedLoading)
        {
            return;
        }

        

        // Between calls updateIterator runs from 1 to 5, so getRacerOrder runs on every fifth
        // loaded frame, the first time on the sixth.
        if (updateIterator > 4) //so it'll iterate up to 5 times before it checks for a race, could clean this up better
        {
            SceneControllerScript.sceneControllerScript.getRacerOrder();
            updateIterator = 0;
        }

        updateIterator++;
        



        if (Input.GetKeyDown(KeyCode.X))
        {
            RestartScene();
        }

        // H steps alphaBuildLevel up by one and wraps from 8 back to 1. It only changes which
        // level RestartScene loads next.
        if (Input.GetKeyDown(KeyCode.H) && RROverseerScript.rrOverseerScript != null && RROverseerScript.rrOverseerScript.alphaBuildLevel == 8)
        {
            RROverseerScript.rrOverseerScript.alphaBuildLevel = 1;
        }
        else if (Input.GetKeyDown(KeyCode.H) && RROverseerScript.rrOverseerScript != null)
        {
            RROverseerScript.rrOverseerScript.alphaBuildLevel += 1;
        }

        
        
        CheckForPauseGameToggle();
    }
    
    /// <summary>
    /// When the overseer is in use, loads levelNames at alphaBuildLevel; otherwise reloads the
    /// scene name captured in SetupGame.
    /// </summary>
    void RestartScene()
    {
        if (RROverseerScript.rrOverseerScript!=null && RROverseerScript.rrOverseerScript.shouldWeUseTheOverseer)
        {
            Application.LoadLevel(RROverseerScript.rrOverseerScript.levelNames[RROverseerScript.rrOverseerScript.alphaBuildLevel]);
        }
        else
        {
            Application.LoadLevel(currentSceneDEBUG);        
        }
        
    }

    /// <summary>
    /// Time scale saved when pausing, so unpausing restores a bullet-time scale instead of forcing
    /// 1.
    /// </summary>
    float unpausedGameTimeScale;

    /// <summary>
    /// Toggles pause at most once per frame. Any player's pause button, Escape or pauseFromCode
    /// triggers it, and the break stops the next player from toggling it back in the same frame.
    /// With no player actors the loop body never runs, so Escape and pauseFromCode are not acted
    /// on.
    /// </summary>
    void CheckForPauseGameToggle()
    {

        foreach (ActorReferencesScript myActor in playerActors)
        {
            if (myActor.myInputManager.pauseButtonPressed || Input.GetKeyDown(KeyCode.Escape) || pauseFromCode)
            {
            	pauseFromCode = false;
                // Unpausing is deferred. isGameUnpausing stays true during the 0.25 second fade,
                // and the time scale and isGamePaused are restored only in the fade's completion
                // callback.
                if (isGamePaused)
                {
                    Screen.showCursor = false;
                    isGameUnpausing = true;
                    CameraFade.StartAlphaFade( new Color(0,0,0,.7f), true, .25f, 0f, ()=>{
                    
                    isGamePaused = false;
                    isGameUnpausing = false;
                    
                    Time.timeScale = unpausedGameTimeScale;
                    if(RROverseerScript.rrOverseerScript!=null)
                    {
                        RROverseerScript.rrOverseerScript.firstTimeShowingPauseMenu = false;
                    }
                    
                    });
                }
                else
                {
                    Screen.showCursor = true;
                        
                    ShutoffAllGamepadRumble();

                    // Saving the scale before zeroing it lets a pause taken during bullet time
                    // return to bullet time.
                    unpausedGameTimeScale = Time.timeScale;

                    isGamePaused = true;

                    Time.timeScale = 0;

                    CameraFade.StartAlphaFade( new Color(0,0,0,.7f), false, .5f);
                }

                break;
            }
        }
    }

    //-------------------------------------------------------------------------------------

    public void ActivateBulletTimeDEBUG(float newTimeScale)
    {
        // The physics step is scaled with the time scale; e.g. 0.25 with a 0.02 base step gives
        // 0.005.
        bBulletTimeDEBUGOn = true;
        Time.timeScale = newTimeScale;
        Time.fixedDeltaTime = newTimeScale * initFixedDeltaTimeDEBUG;
    }

    public void DeactivateBulletTimeDEBUG()
    {
        bBulletTimeDEBUGOn = false;
        // Restores a scale of 1, not any scale that was in effect before bullet time started.
        Time.timeScale = 1f;
        Time.fixedDeltaTime = initFixedDeltaTimeDEBUG;
    }

    //-------------------------------------------------------------------------------------

    private void ToggleSplitScreenMode(bool splitScreenToggle)
    {
        if (splitScreenToggle)
        {
            EnableSplitScreenMode();
        }
        else
        {
            DisableSplitScreenMode();
        }
    }

    /// <summary>
    /// Enables cameras two to four, up to playerCount, and leaves player one's camera as it is.
    /// Viewports are set later by SetupCameraViewPortsOnScreen.
    /// </summary>
    void EnableSplitScreenMode()
    {
        bCurrentlyInSplitscreen = true;

        if (playerCount > 1)
        {
            playerTwoCamera.enabled = true;
        }

        if (playerCount > 2)
        {
            playerThreeCamera.enabled = true;
        }

        if (playerCount > 3)
        {
            playerFourCamera.enabled = true;
        }
    }

    /// <summary>
    /// Viewport rects are normalised, as x and y from the bottom-left, then width and height. Two
    /// players are stacked top and bottom. Three put player one across the top with two halves
    /// below, and four use quadrants in reading order. Any other count changes nothing.
    /// </summary>
    void SetupCameraViewPortsOnScreen()
    {
        if (playerCount == 1)
        {
            playerOneCamera.rect = new Rect(0, 0, 1f, 1f);
        }
        else if (playerCount == 2)
        {
            playerOneCamera.rect = new Rect(0, .5f, 1f, .5f);
            playerTwoCamera.rect = new Rect(0, 0, 1f, .5f);
        }
        else if (playerCount == 3)
        {
            playerOneCamera.rect = new Rect(0, .5f, 1f, .5f);
            playerTwoCamera.rect = new Rect(0, 0, .5f, .5f);
            playerThreeCamera.rect = new Rect(.5f, 0, .5f, .5f);
        }
        else if (playerCount == 4)
        {
            playerOneCamera.rect = new Rect(0, .5f, .5f, .5f);
            playerTwoCamera.rect = new Rect(.5f, .5f, .5f, .5f);
            playerThreeCamera.rect = new Rect(0, 0, .5f, .5f);
            playerFourCamera.rect = new Rect(.5f, 0, .5f, .5f);
        }
    }

    /// <summary>
    /// Passes the standard mirror dimensions together with each player camera's rect, so this must
    /// run after the viewports are set.
    /// </summary>
    void SetupRearViewMirrorPortsOnScreen()
    {
        foreach (ActorReferencesScript myActor in playerActors)
        {
            myActor.rearViewMirrorCamera.SetViewPortOnScreen(RearViewMirrorStandardDimensions, myActor.myCamera.rect);
        }
    }

    /// <summary>
    /// Runs after the viewports are final, because both adjustments read each camera's pixel size,
    /// which depends on its rect.
    /// </summary>
    void SetFieldsOfViewAndDefaultZoomForCameras()
    {
        if (playerOneCamera)
        {
            SetFieldOfView(playerOneCamera);
            SetAppropriateCameraZoomForAspectRatio(playerOneCamera);
        }

        if (playerTwoCamera)
        {
            SetFieldOfView(playerTwoCamera);
            SetAppropriateCameraZoomForAspectRatio(playerTwoCamera);
        }

        if (playerThreeCamera)
        {
            SetFieldOfView(playerThreeCamera);
            SetAppropriateCameraZoomForAspectRatio(playerThreeCamera);
        }

        if (playerFourCamera)
        {
            SetFieldOfView(playerFourCamera);
            SetAppropriateCameraZoomForAspectRatio(playerFourCamera);
        }
    }

    /// <summary>
    /// Multiplies the current vertical field of view by height over width. Each call builds on the
    /// value already set.
    /// </summary>
    void SetFieldOfView(Camera cameraToSet)
    {
        float heightOverWidth = cameraToSet.pixelHeight / cameraToSet.pixelWidth;

        cameraToSet.fieldOfView = cameraToSet.fieldOfView * heightOverWidth;
    }

    /// <summary>
    /// Picks a z offset from width over height, using the first threshold the aspect does not
    /// exceed. For example, an aspect of 1.78 gets 13.2 and 3.56 gets -3; anything above 3.6 keeps
    /// 0. The camera must carry a CameraScript.
    /// </summary>
    void SetAppropriateCameraZoomForAspectRatio(Camera playerCamera)
    {
        float fAspect = playerCamera.pixelWidth / playerCamera.pixelHeight;
        float newZOffset = 0f;

        if (fAspect <= 1.4f)
        {
            //5:4 (1.33333)
            newZOffset = 17f;
        }
        else if (fAspect <= 1.61f)
        {
            //16:10 (1.6)
            newZOffset = 14.5f;
        }
        else if (fAspect <= 1.8f)
        {
            //16:9 (1.77778)
            newZOffset = 13.2f;
        }
        else if (fAspect <= 2.7f)
        {
            //21:9 (2.33333)
            newZOffset = 1f;
        }
        else if (fAspect <= 3.3f)
        {
            //triple display - 5760x1080 
            newZOffset = 0f;
        }
        else if (fAspect <= 3.6f)
        {
            //quad display - 3560x900 
            newZOffset = -3f;
        }
        

        playerCamera.GetComponent<CameraScript>().SetDefaultLocalPosition(newZOffset);

    }

    /// <summary>
    /// Gives player one the full screen and disables each other assigned player camera.
    /// </summary>
    void DisableSplitScreenMode()
    {
        bCurrentlyInSplitscreen = false;

        if (playerOneCamera)
        {
            playerOneCamera.rect = new Rect(0, 0, 1, 1);
            playerOneCamera.enabled = true;
        }

        if (playerTwoCamera)
            playerTwoCamera.enabled = false;

        if (playerThreeCamera)
            playerThreeCamera.enabled = false;

        if (playerFourCamera)
            playerFourCamera.enabled = false;
    }

    //-------------------------------------------------------------------------------------
    public IEnumerator PlayerDied(ActorReferencesScript playerThatDied)
    {
        RROverseerScript overseer = RROverseerScript.rrOverseerScript;

        // With an overseer, each call lowers its activePlayers by one, and the scene restarts 6
        // seconds after the count drops below 1. Without an overseer, every player's health is
        // checked instead. WaitForSeconds uses scaled time, so a pause stretches the delay.
        if (overseer != null)
        {
            overseer.activePlayers--;
            if (overseer.activePlayers < 1)
            {
                yield return new WaitForSeconds(6f);
                RestartScene();
            }
        }
        else
        {
            // Example: with two players, the first death leaves one alive and nothing happens; the
            // second leaves none and starts the restart.
            int livingPlayers = 0;
            foreach (ActorReferencesScript myPlayer in playerActors)
            {
                if(myPlayer.HealthTrackerPrefab.GetIfAlive())
                {
                    livingPlayers++;
                }
            }

            if(livingPlayers == 0)
            {
                yield return new WaitForSeconds(6f);
                RestartScene();
            }
        }
    }

    /// <summary>
    /// Called when pausing, so rumble stops while time is frozen.
    /// </summary>
    public void ShutoffAllGamepadRumble()
    {
        foreach (ActorReferencesScript myActor in playerActors)
        {
            myActor.myInputManager.ShutoffGamepadRumble();
        }
    }

    /// <summary>
    /// Returns an array copy. GetPlayerActorsList returns the list itself, which
    /// BuildPlayerActorsList replaces each time it runs.
    /// </summary>
    public ActorReferencesScript[] GetPlayerActorsListArray()
    {
        return playerActors.ToArray();
    }
    public List<ActorReferencesScript> GetPlayerActorsList()
    {
        return playerActors;
    }

    public int GetPlayerCount()
    {
        return playerCount;
    }

    public List<int> GetOutofBoundsBikeIds()
    {
        return outOfBoundsBikeIDs;
    }
    
      
    }
