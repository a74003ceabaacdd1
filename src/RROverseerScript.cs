/*
 * Keeps one persistent manager across scene loads that picks the mission a scene plays and
 * configures each level's loadout, difficulty and traffic. Awake keeps only the first instance,
 * assigns input devices to four player slots from connected XInput pads with mouse and keyboard as
 * the fallback, and loads the saved graphics setting. On each scene start,
 * OverSeerSceneStartupMethods chooses a mission from alphaBuildLevel and activates it while
 * deactivating the others. It then merges the mission's actors into the scene controller's rider
 * list, runs the controller's setup, hands each player its device and applies the level settings
 * before starting the mission. alphaBuildLevel is the shared state behind both the mission choice
 * and the level setup, and beatTheLevel advances it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using RosettaUtility;
using Random = UnityEngine.Random;
using Steamworks;
using JsonFx.Json;
using AssemblyCSharp;
using XInputDotNetPure;


public class RROverseerScript : PimpedMonoBehaviour
{
	
	
	/// <summary>
	/// When false, SetupCurrentAlphaBuildLevel returns right after its mission cleanup, skipping
	/// music, weapons, difficulty and traffic.
	/// </summary>
	[Tooltip("Whether or not we should load levels from the overseer")] public bool shouldWeUseTheOverseer;

    public bool firstRun = true;

	/// <summary>
	/// Set once a lookup finds nothing; after that the property returns null without searching
	/// again, even if an instance appears later.
	/// </summary>
	private static bool attemptedToFindRROverseerObj;
	
	
	private static RROverseerScript rrOverseerScriptPrivate = null;
	/// <summary>
	/// Finds the instance on first access and caches it, so later reads skip the scene search.
	/// </summary>
	public static RROverseerScript rrOverseerScript 
	{
        get
        {
            if (!attemptedToFindRROverseerObj && rrOverseerScriptPrivate == null)
            {
                rrOverseerScriptPrivate = FindObjectOfType<RROverseerScript>();
                if (rrOverseerScriptPrivate == null) //if its still null after trying to find the private instance, abort trying to find it in the future.
                {
                    attemptedToFindRROverseerObj = true; //this flag is to abort mission should we fail to find the instance
                }
            }
            return rrOverseerScriptPrivate;
        }
	}
	

    //This tracks how many players are currently active in the scene.  Used for determining scene restarts.
	[Tooltip("This tracks how many players are currently active in the scene.  Used for determining scene restarts.")] public int activePlayers = 1;
    /// <summary>
    /// Cached copy of the "Graphics" preference, filled in Awake and kept in step by
    /// SaveGraphicsSetting.
    /// </summary>
    string graphicsQuality = string.Empty;
    GameObject killEnemiesMission;
    GameObject raceMission;


    [Tooltip("Our alpha build has 10 or so levels.  This represents the level that we'll start on when we hit Play")]
    public int alphaBuildLevel = 1;


    /// <summary>
    /// Copied into activePlayers at every scene startup, so SetPlayerCount takes effect at the next
    /// scene load.
    /// </summary>
    public int playerCount = 1;

    [HideInInspector]
    public string[] levelNames;

	/// <summary>
	/// Set by the first overseer to wake; any overseer that wakes later finds it set and destroys
	/// its own GameObject.
	/// </summary>
	public static GameObject theOneTrueRROverseer;



	void Awake() {
        CheckForOtherOverSeerObjects();

        // Sixteen entries: index 0 holds a filler name, and indices 1 to 15 alternate between two
        // scene names, so one scene appears under several indices.
        levelNames = new string[16];
        levelNames[0] = "Filler";
        levelNames[1] = "Alpha-dressRehersal";
        levelNames[2] = "WinterLevelTesting_02";
        levelNames[3] = "Alpha-dressRehersal";
        levelNames[4] = "WinterLevelTesting_02";
        levelNames[5] = "Alpha-dressRehersal";
        levelNames[6] = "WinterLevelTesting_02";
        levelNames[7] = "Alpha-dressRehersal";
        levelNames[8] = "WinterLevelTesting_02";
        levelNames[9] = "WinterLevelTesting_02";
        levelNames[10] = "WinterLevelTesting_02";
        levelNames[11] = "WinterLevelTesting_02";
        levelNames[12] = "Alpha-dressRehersal";
        levelNames[13] = "Alpha-dressRehersal";
        levelNames[14] = "Alpha-dressRehersal";
        levelNames[15] = "WinterLevelTesting_02";

    }

    /// <summary>
    /// Positions into WeaponListScript.possibleMeleeWeaponsToEquip used when handing out starting
    /// weapons; metalBatIndex keeps its default of 0, and each index must stay below that array's
    /// length.
    /// </summary>
    private int metalBatIndex;
    private int pipeIndex = 1;
    private int swordIndex = 2;
    private int sledgeHammerIndex = 3;
    private int tireIronIndex = 4;
    private int shovelIndex = 5;
    private int pipeBombIndex = 6;
    private int stickyBombIndex = 7;
    private int policeBatonIndex = 8;
    private int nailBatIndex = 9;
    private int grenadeLauncherIndex = 10;



	void CheckForOtherOverSeerObjects()
	{

        // Allocated before the duplicate check, so even an instance that is about to be destroyed
        // has a four-slot array; slot i serves player i+1.
        playerInputs = new string[4];

        if (theOneTrueRROverseer != null)
		{
			Destroy(gameObject);
		}
		else
		{
			theOneTrueRROverseer = gameObject;
			DontDestroyOnLoad(this); //we dont set it to null on scene change, don't destroy the overseer on this scene change.

            // A first run has no saved value, so "High" is stored as the default; later runs read
            // the saved string back.
            if (!PlayerPrefs.HasKey("Graphics"))
            {
                graphicsQuality = "High";
                PlayerPrefs.SetString("Graphics", graphicsQuality);
                PlayerPrefs.Save();
            }
            else
            {
                graphicsQuality = PlayerPrefs.GetString("Graphics");
            }
            
            // The device list always ends with mouse and keyboard, so it has at least one entry
            // and index 0 is always valid.
            string[] newDevices = DetermineConnectedInputDevices();
            int myNewIndex = 0;

            PlayerPrefs.SetString("P1_controls", newDevices[myNewIndex]);
            playerInputs[0] = newDevices[myNewIndex];
            // Each slot takes the next device until the last one is reached, and the remaining
            // slots reuse it. Example: one pad gives [pad, Mouse+Keyboard], so P1 gets the pad and
            // P2 to P4 all get mouse and keyboard; with no pads, all four slots get mouse and
            // keyboard.
            if (newDevices.Length != myNewIndex + 1) myNewIndex++; //if we have still have devices to iterate over
            playerInputs[1] = newDevices[myNewIndex];
            PlayerPrefs.SetString("P2_controls", newDevices[myNewIndex]);
            if (newDevices.Length != myNewIndex + 1) myNewIndex++;
            playerInputs[2] = newDevices[myNewIndex];
            PlayerPrefs.SetString("P3_controls", newDevices[myNewIndex]);
            if (newDevices.Length != myNewIndex + 1) myNewIndex++;
            playerInputs[3] = newDevices[myNewIndex];
            PlayerPrefs.SetString("P4_controls", newDevices[myNewIndex]);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Four entries, one per player slot, filled in Awake and changed by updateControls.
    /// </summary>
    public string[] playerInputs;
    /// <summary>
    /// Zero-based playerIndex maps to a one-based preference key, e.g. index 2 writes
    /// "P3_controls"; valid indices are 0 to 3 because the array has four slots. This method does
    /// not notify the GUI itself; the next scene startup passes the value on.
    /// </summary>
    public void updateControls(int playerIndex, string nameOfInputDevice)
    {
        playerInputs[playerIndex] = nameOfInputDevice;
        PlayerPrefs.SetString("P" + (playerIndex + 1).ToString() + "_controls", nameOfInputDevice);
        PlayerPrefs.Save();
    }


	// Use this for initialization
	void Start () 
	{
		// In the Demo1_Down scene the startup steps are skipped at Start; loads that go through
		// OnLevelWasLoaded run them whatever the scene name.
		if (Application.loadedLevelName != "Demo1_Down") OverSeerSceneStartupMethods();
	}
	
	/// <summary>
	/// Because the overseer survives scene changes, this surviving instance receives the call after
	/// each later scene load.
	/// </summary>
	void OnLevelWasLoaded(int myLevel)
	{
		OverSeerSceneStartupMethods();
	}

    public bool lowOrVeryLowGraphicsQuality;



    /// <summary>
    /// Set by ChooseMissionForThisAlphaBuildLevel at each scene startup; it is null when no mission
    /// matches the level.
    /// </summary>
    public MissionScript currentMissionPlaying;

    [Tooltip("used to show the control selection gui when the game first loads")]
    public bool firstTimeShowingPauseMenu = true; //used to show the control selection gui when the game first loads

    /// <summary>
    /// Polls XInput slots one to four in order and adds a label for each connected pad, then
    /// appends mouse and keyboard last. If the XInput call throws, any pads already added are kept
    /// and the failure shows only in the log.
    /// </summary>
    private string[] DetermineConnectedInputDevices()
    {
        List<string> devices = new List<string>();
        try
        {
            //check for controllers, xbox controllers first since they are supported via XInput straight from Microsoft.  Other controllers such as PS3 will have to be xinput compatible somehow...maybe?

            GamePadState state = GamePad.GetState(XInputDotNetPure.PlayerIndex.One);
            if (state.IsConnected) //our old xbox 360 controller verification thing didnt work, so we use the xinput dll instead
            {
                devices.Add("游戏手柄 1");
            }

            GamePadState state2 = GamePad.GetState(XInputDotNetPure.PlayerIndex.Two);
            if (state2.IsConnected) //our old xbox 360 controller verification thing didnt work, so we use the xinput dll instead
            {
                devices.Add("游戏手柄 2 ");
            }

            GamePadState state3 = GamePad.GetState(XInputDotNetPure.PlayerIndex.Three);
            if (state3.IsConnected)
            {
                devices.Add("游戏手柄 3");
            }

            GamePadState state4 = GamePad.GetState(XInputDotNetPure.PlayerIndex.Four);
            if (state4.IsConnected)
            {
                devices.Add("游戏手柄4 ");
            }
        }
        catch (Exception e) 
        {
            Debug.Log("XINPUT DLL FUCKUP (PROBABLY) !!!  USING MOUSE AND KEYBOARD ONLY!");
        }
        
        // Added outside the try so it is present even when polling fails; the slot assignment in
        // CheckForOtherOverSeerObjects relies on the array never being empty.
        devices.Add("Mouse+Keyboard");
        

        return devices.ToArray();
    }

	void OverSeerSceneStartupMethods()
	{
		// Only the instance stored in theOneTrueRROverseer runs the startup steps.
		if (gameObject == theOneTrueRROverseer)
        {



            // The mission is chosen first and switched on, and only then are the others switched
            // off, because deactivation compares each mission against currentMissionPlaying.
            ChooseMissionForThisAlphaBuildLevel();
			if (currentMissionPlaying != null) ActivateChosenMissionInScene();
			DeactivateUnchosenMissionsInScene();


            //setup the chosen missions in Scene Controller
            if (SceneControllerScript.sceneControllerScript != null) //some scenes don't even have a scene controller, such as main menu.  don't apply this stuff in that case.
			{

                // Mission actors join the rider list before SetupGame runs, and
                // SetupCurrentAlphaBuildLevel later reads that same list to arm the players.
                if (currentMissionPlaying != null) SetupAllActorArrayFromCurrentMission();

                SceneControllerScript.sceneControllerScript.SetupGame();


                // Saved graphics settings are reapplied on every scene load, after SetupGame.
                SceneControllerScript.sceneControllerScript.gameObject.GetComponent<QualityControlScript>().ApplySavedGraphicsSettings();

                int playerInputsIndex = 0;
                GUIScript myGUI = SceneControllerScript.sceneControllerScript.GetComponent<GUIScript>();
                // Player actors are matched to playerInputs by position, so the first player gets
                // slot 0; with only four entries in the array, this assumes at most four player
                // actors.
                foreach (ActorReferencesScript player in SceneControllerScript.sceneControllerScript.playerActors)
                {
                    myGUI.InformInputManagerOfDeviceChange(playerInputs[playerInputsIndex], playerInputsIndex);
                    playerInputsIndex++;
                }


                activePlayers = playerCount;

                SetupCurrentAlphaBuildLevel();
            }
            else
            {
                // Reached when the scene has no scene controller; the mission choice is already
                // null in that case, so nothing starts below.
                Debug.Log("目前场景中未找到场景控制器对象！！！！", gameObject);
                RRStaticFunctions.Pause();
            }

            // MissionScript is a Unity object, so this test is false for both a null mission and a
            // destroyed one.
            if (currentMissionPlaying)
			{
				currentMissionPlaying.StartupMission();
			}
			
		}
	}
	
	/// <summary>
	/// Maps alphaBuildLevel to an index in AllMissionsInScene. Odd levels 1, 3, 5, 7 and 9 take
	/// index (level-1)/2 directly. Even levels 2, 4, 6 and 8 reuse the index of the odd level
	/// before them, but only when the array is long enough, and level 10 takes index 6 when there
	/// are at least seven missions. Levels 11 and above, and 0 or below, match nothing.
	/// </summary>
	void ChooseMissionForThisAlphaBuildLevel()
	{
		// Cleared first so a choice from the previous scene never carries over, including on the
		// early returns below.
		currentMissionPlaying = null;
		if (SceneControllerScript.sceneControllerScript == null) return; //no scene controller, such as main menu: OverSeerSceneStartupMethods reports it
		if (SceneControllerScript.sceneControllerScript.AllMissionsInScene.Length == 0)
		{
			Debug.Log("WARNING!!!!!! Our RROverseer is trying to activate a mission in this scene in the scene controller, but the mission isn't listed in the SceneController script!",gameObject);
			return;
		}
		
        if (alphaBuildLevel == 1)
        {
            currentMissionPlaying = SceneControllerScript.sceneControllerScript.AllMissionsInScene[0]; //race my neighbours
        }
        else if (alphaBuildLevel == 2)
        {
            if (SceneControllerScript.sceneControllerScript.AllMissionsInScene.Length >= 2)
                currentMissionPlaying = SceneControllerScript.sceneControllerScript.AllMissionsInScene[0];
        }
        else if (alphaBuildLevel == 3)
        {
            currentMissionPlaying = SceneControllerScript.sceneControllerScript.AllMissionsInScene[1]; //placeholder
        }

        else if (alphaBuildLevel == 4)
        {
            if (SceneControllerScript.sceneControllerScript.AllMissionsInScene.Length >= 2)
                currentMissionPlaying = SceneControllerScript.sceneControllerScript.AllMissionsInScene[1];
        }
        else if (alphaBuildLevel == 5)
        {
            currentMissionPlaying = SceneControllerScript.sceneControllerScript.AllMissionsInScene[2];
        }
        else if (alphaBuildLevel == 6)
        {
            if (SceneControllerScript.sceneControllerScript.AllMissionsInScene.Length >= 3)
                currentMissionPlaying = SceneControllerScript.sceneControllerScript.AllMissionsInScene[2];
        }
        else if (alphaBuildLevel == 7)
        {
            currentMissionPlaying = SceneControllerScript.sceneControllerScript.AllMissionsInScene[3];
        }
        else if (alphaBuildLevel == 8)
        {
            if (SceneControllerScript.sceneControllerScript.AllMissionsInScene.Length >= 4)
                currentMissionPlaying = SceneControllerScript.sceneControllerScript.AllMissionsInScene[3];
        }
         else if (alphaBuildLevel == 9)
        {
            currentMissionPlaying = SceneControllerScript.sceneControllerScript.AllMissionsInScene[4];
        }
        else if (alphaBuildLevel == 10)
        {
            if (SceneControllerScript.sceneControllerScript.AllMissionsInScene.Length >= 7)
                currentMissionPlaying = SceneControllerScript.sceneControllerScript.AllMissionsInScene[6];
        }

		// Example: level 6 in a scene with two missions, or level 11 in any scene, ends here with
		// a warning and a pause.
		if (currentMissionPlaying == null)
		{
			Debug.Log("WARNING!!!!!! Our RROverseer is trying to activate a mission in this scene, but the mission isn't listed in the SceneController script!", gameObject);
            RRStaticFunctions.Pause();
            return;
		}
	}

    
	/// <summary>
	/// Requires currentMissionPlaying to be non-null, which the caller checks. A missing
	/// MissionContainer is logged but does not stop the mission.
	/// </summary>
	void ActivateChosenMissionInScene()
	{
		currentMissionPlaying.gameObject.SetActive(true);
		if (currentMissionPlaying.MissionContainer)
        {
			currentMissionPlaying.MissionContainer.SetActive(true); //each mission has a mission container object, which is a parented object that holds all our game objects that are only supposed to spawn in that mission
            
        }
		else
		{
            Debug.Log("WARNING! The Overseer has chosen a mission " + currentMissionPlaying.gameObject.name + " that doesn't have a mission container.  Certain actors associated with that mission may not have activated!", currentMissionPlaying.gameObject);
		}
	}

	//The Overseer Script tells Scene Controller what we're playing, so make sure we don't try to set any other mission objects in a scene to active, since they're inactive at start		
	void DeactivateUnchosenMissionsInScene()
	{
		// Nothing to do without a scene controller.
		if (SceneControllerScript.sceneControllerScript == null) return;
		foreach(MissionScript mission in SceneControllerScript.sceneControllerScript.AllMissionsInScene)
		{
			if (mission && mission != currentMissionPlaying) //if mission isn't the one we chose, deactivate it so its police objects and such don'et spawn on the scene while a different mission is playing.
			{
                // Each unchosen mission removes its actors before its GameObject is switched off.
                if (mission != null) mission.DestroyMissionActors();
				mission.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Appends each actor of the current mission to the scene controller's AllMotorcycleRiders
	/// unless it is already there, so repeated calls add no duplicates. Requires both the current
	/// mission and the scene controller to exist.
	/// </summary>
	void SetupAllActorArrayFromCurrentMission()
	{
		foreach(ActorReferencesScript missionActor in currentMissionPlaying.actorsInMission)
		{
			if (SceneControllerScript.sceneControllerScript.AllMotorcycleRiders.Contains(missionActor) == false)
			{
				SceneControllerScript.sceneControllerScript.AllMotorcycleRiders.Add(missionActor);
			}
		}
	}

    /// <summary>
    /// Refers to the same list object as the scene controller's AllMotorcycleRiders, not a copy, so
    /// it includes the mission actors added earlier during startup.
    /// </summary>
    List<ActorReferencesScript> allRidersActorRefs;
    void getBikersList()
    {
        allRidersActorRefs = SceneControllerScript.sceneControllerScript.AllMotorcycleRiders;
    }

    /// <summary>
    /// Runs once per scene startup, after SetupGame, and only when a scene controller exists. With
    /// the overseer enabled, it sets the music, then arms each non-AI rider for the current
    /// alphaBuildLevel and sets the difficulty label, AI difficulty and traffic.
    /// </summary>
    void SetupCurrentAlphaBuildLevel()
    {
        // When the overseer is off and both the race and kill-enemies objects exist and are
        // active, the kill-enemies one is switched off so that only one runs.
        if (!shouldWeUseTheOverseer && raceMission != null && killEnemiesMission != null && raceMission.activeInHierarchy == true && killEnemiesMission.activeInHierarchy == true) killEnemiesMission.SetActive(false);
            

        if (!shouldWeUseTheOverseer) return;

        if (SceneControllerScript.sceneControllerScript.musicOn)
        {
            // Random.Range with int arguments excludes the maximum, so the index runs from 0 to
            // Length-1; with three tracks it is 0, 1 or 2.
            GameObject[] musicTracksArray = SceneControllerScript.sceneControllerScript.musicTracks;
            //pick a random track and turn it to true, so it plays when the level starts up.
            musicTracksArray[Random.Range(0, musicTracksArray.Length)].SetActive(true);
        }
        else
        {
            GameObject[] musicTracksArray = SceneControllerScript.sceneControllerScript.musicTracks;
            foreach (GameObject track in musicTracksArray)
            {
                if (track) track.SetActive(false);
            }
            Debug.Log("Note: music is currently disabled.  Turn it on in the Scene Controller script if you'd like.");
        }

        getBikersList();

        // Looked up on this GameObject; the index fields above select entries from this array.
        Weapon[] myWeapons = this.GetComponent<WeaponListScript>().possibleMeleeWeaponsToEquip;
        int playerIndex = 0; //used for when the bikers are ai vs real players

        
        if (alphaBuildLevel == 1)
        {


            foreach (ActorReferencesScript biker in allRidersActorRefs)
            {

                // Only human-controlled riders are armed; AI riders are not touched here.
                if (biker.myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI)
                {

                    WeaponSelectionScript ws = biker.myCombatObject.GetComponent<WeaponSelectionScript>();

                    ws.AcquireNewWeapon(myWeapons[nailBatIndex], false);
                    // In every level branch, SetupStartingWeapon is called after the weapons have
                    // been acquired.
                    ws.SetupStartingWeapon();
                    
                }
            }

            // In every level the difficulty label uses font size 15 and shows a multi-line
            // description of difficulty and traffic.
            GUIScript.guiScript.difficultyString.standardFontSize = 15;
            GUIScript.guiScript.difficultyString.text = "难度：简单\n\r交通流量：仅限右侧车道\n\r交通密度：中";

            AIGameController.AIGameControllerScript.bikeDifficulty = AIBikeController.AIDifficulty.Easy;

            // Traffic is configured only when a traffic controller exists in the scene.
            if (TrafficControllerScript2.trafficControllerScript2 != null)
            {
                TrafficControllerScript2.trafficControllerScript2.changeTrafficSystem(TrafficControllerScript2.TrafficDensity.Medium, TrafficControllerScript2.TrafficDirection.RightLaneOnly, 40.0f, false);
            }


        }
        else if (alphaBuildLevel == 2)
        {


            foreach (ActorReferencesScript biker in allRidersActorRefs)
            {
               
                if (biker.myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI)
                {

                    WeaponSelectionScript ws = biker.myCombatObject.GetComponent<WeaponSelectionScript>();

                    ws.AcquireNewWeapon(myWeapons[swordIndex], false);
                    ws.SetupStartingWeapon();

                }

            }

            GUIScript.guiScript.difficultyString.standardFontSize = 15;
            GUIScript.guiScript.difficultyString.text = "难度：普通\n\r交通流量：比赛所有方向\n\r交通密度：中";

            AIGameController.AIGameControllerScript.bikeDifficulty = AIBikeController.AIDifficulty.Normal;

            if (TrafficControllerScript2.trafficControllerScript2 != null)
            {
                TrafficControllerScript2.trafficControllerScript2.changeTrafficSystem(TrafficControllerScript2.TrafficDensity.Medium, TrafficControllerScript2.TrafficDirection.AllInRaceDirection, 45.0f, false);
            }

        }
        else if (alphaBuildLevel == 3)
        {
            

            foreach (ActorReferencesScript biker in allRidersActorRefs)
            {
               
                if (biker.myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI)
                {
                    WeaponSelectionScript ws = biker.myCombatObject.GetComponent<WeaponSelectionScript>();
                    
                    ws.AcquireNewWeapon(myWeapons[stickyBombIndex], false);
                    ws.SetupStartingWeapon();

                    // Level 3 gives each human rider 25 nitro, and level 4 does the same.
                    biker.myPlayerResourcesObj.AddToNitro(25.0f);

                }

            }

            GUIScript.guiScript.difficultyString.standardFontSize = 15;
            GUIScript.guiScript.difficultyString.text = "难度：普通\n\r交通流量：普通流量\n\r交通密度：中";

            AIGameController.AIGameControllerScript.bikeDifficulty = AIBikeController.AIDifficulty.Normal;

            if (TrafficControllerScript2.trafficControllerScript2 != null)
            {
                TrafficControllerScript2.trafficControllerScript2.changeTrafficSystem(TrafficControllerScript2.TrafficDensity.Medium, TrafficControllerScript2.TrafficDirection.NormalFlow, 45.0f, false);
            }

        }
        else if (alphaBuildLevel == 4)
        {

            
            foreach (ActorReferencesScript biker in allRidersActorRefs)
            {
                
                if (biker.myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI)
                {

                    WeaponSelectionScript ws = biker.myCombatObject.GetComponent<WeaponSelectionScript>();
                    // The static accessor normally returns this same instance, so this reads the
                    // activePlayers value set during startup: a single player gets the pipe bomb
                    // as well as the metal bat, while more players get only the bat.
                    if (rrOverseerScript.activePlayers == 1) ws.AcquireNewWeapon(myWeapons[pipeBombIndex], false);
                    ws.AcquireNewWeapon(myWeapons[metalBatIndex], false);
                    ws.SetupStartingWeapon();

                    biker.myPlayerResourcesObj.AddToNitro(25.0f);
                }
            }

            GUIScript.guiScript.difficultyString.standardFontSize = 15;
            GUIScript.guiScript.difficultyString.text = "难度：难\n\r交通流量：比赛所有方向\n\r交通密度：标准";

            AIGameController.AIGameControllerScript.bikeDifficulty = AIBikeController.AIDifficulty.Hard;

            if (TrafficControllerScript2.trafficControllerScript2 != null)
            {
                TrafficControllerScript2.trafficControllerScript2.changeTrafficSystem(TrafficControllerScript2.TrafficDensity.Medium, TrafficControllerScript2.TrafficDirection.AllInRaceDirection, 45.0f, false);
            }
        }
        
        
        else if (alphaBuildLevel == 5)
        {

            foreach (ActorReferencesScript biker in allRidersActorRefs)
            {
                
                if (biker.myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI)
                {
                    WeaponSelectionScript ws = biker.myCombatObject.GetComponent<WeaponSelectionScript>();
                    ws.AcquireNewWeapon(myWeapons[sledgeHammerIndex], false);
                    ws.SetupStartingWeapon();

                }
            }

            GUIScript.guiScript.difficultyString.standardFontSize = 15;
            GUIScript.guiScript.difficultyString.text = "难度：极难\n\r交通流量：疯狂模式\n\r交通密度：最大";

            AIGameController.AIGameControllerScript.bikeDifficulty = AIBikeController.AIDifficulty.VeryHard;


            if (TrafficControllerScript2.trafficControllerScript2 != null)
            {
                TrafficControllerScript2.trafficControllerScript2.changeTrafficSystem(TrafficControllerScript2.TrafficDensity.VeryVeryHigh, TrafficControllerScript2.TrafficDirection.CrazyMode, 45.0f, false);
            }
        }
        else if (alphaBuildLevel == 6)
        {

            foreach (ActorReferencesScript biker in allRidersActorRefs)
            {
                
                if (biker.myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI)
                {
                    WeaponSelectionScript ws = biker.myCombatObject.GetComponent<WeaponSelectionScript>();
                    ws.AcquireNewWeapon(myWeapons[stickyBombIndex], false);
                    
                    
                    ws.SetupStartingWeapon();
                    
                }
            }

            GUIScript.guiScript.difficultyString.standardFontSize = 15;
            GUIScript.guiScript.difficultyString.text = "难度：极难\n\r交通流量：比赛所有方向\n\r交通密度：低";

            AIGameController.AIGameControllerScript.bikeDifficulty = AIBikeController.AIDifficulty.VeryHard;

            
            if (TrafficControllerScript2.trafficControllerScript2 != null)
            {
                TrafficControllerScript2.trafficControllerScript2.changeTrafficSystem(TrafficControllerScript2.TrafficDensity.Low, TrafficControllerScript2.TrafficDirection.AllInRaceDirection, 45.0f, false);
            }
        }
        else if (alphaBuildLevel == 7)
        {

            foreach (ActorReferencesScript biker in allRidersActorRefs)
            {
               
                if (biker.myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI)
                {

                    WeaponSelectionScript ws = biker.myCombatObject.GetComponent<WeaponSelectionScript>();
                    
                    ws.AcquireNewWeapon(myWeapons[pipeIndex], false);
                    ws.SetupStartingWeapon();

                    // Level 7 sets the initial HP on each human rider's HealthTrackerPrefab to 40.
                    biker.HealthTrackerPrefab.initialHP = 40.0f;
                }

            }

            GUIScript.guiScript.difficultyString.standardFontSize = 15;
            GUIScript.guiScript.difficultyString.text = "难度：极难\n\r交通流量：下雨\n\r交通密度：最大";

            AIGameController.AIGameControllerScript.bikeDifficulty = AIBikeController.AIDifficulty.VeryHard;
           
            if (TrafficControllerScript2.trafficControllerScript2 != null)
            {
                TrafficControllerScript2.trafficControllerScript2.changeTrafficSystem(TrafficControllerScript2.TrafficDensity.VeryVeryHigh, TrafficControllerScript2.TrafficDirection.CrazyMode, 45.0f, false);
                // Levels 7, 9 and 10 also turn on the traffic controller's rain mode after
                // changing the traffic system.
                TrafficControllerScript2.trafficControllerScript2.activateCarRainMode();
            }
        }
        else if (alphaBuildLevel == 8)
        {

            foreach (ActorReferencesScript biker in allRidersActorRefs)
            {
               
                if (biker.myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI)
                {

                    WeaponSelectionScript ws = biker.myCombatObject.GetComponent<WeaponSelectionScript>();
                    ws.AcquireNewWeapon(myWeapons[shovelIndex], false);
                    ws.SetupStartingWeapon();

                }

            }

            GUIScript.guiScript.difficultyString.standardFontSize = 15;
            GUIScript.guiScript.difficultyString.text = "难度：极难\n\r交通密度：最大\n\r所有车辆都在追赶你";

            AIGameController.AIGameControllerScript.bikeDifficulty = AIBikeController.AIDifficulty.VeryHard;
         
            
            if (TrafficControllerScript2.trafficControllerScript2 != null)
            {
                // Level 8 is the first branch to pass true as the last argument, and levels 10 and
                // 11 do the same.
                TrafficControllerScript2.trafficControllerScript2.changeTrafficSystem(TrafficControllerScript2.TrafficDensity.VeryVeryHigh, TrafficControllerScript2.TrafficDirection.NormalFlow, 45.0f, true);
            }
        }
        else if (alphaBuildLevel == 9)
        {


            foreach (ActorReferencesScript biker in allRidersActorRefs)
            {
               
                if (biker.myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI)
                {
                    WeaponSelectionScript ws = biker.myCombatObject.GetComponent<WeaponSelectionScript>();
                    ws.AcquireNewWeapon(myWeapons[stickyBombIndex], false);


                    ws.SetupStartingWeapon();

                }
            }
            GUIScript.guiScript.difficultyString.standardFontSize = 15;
            GUIScript.guiScript.difficultyString.text = "难度：极难\n\r交通流量：下雨\n\r交通密度：最大";

            AIGameController.AIGameControllerScript.bikeDifficulty = AIBikeController.AIDifficulty.VeryHard;
          
            
            if (TrafficControllerScript2.trafficControllerScript2 != null)
            {
                TrafficControllerScript2.trafficControllerScript2.changeTrafficSystem(TrafficControllerScript2.TrafficDensity.VeryVeryHigh, TrafficControllerScript2.TrafficDirection.CrazyMode, 45.0f, false);
                TrafficControllerScript2.trafficControllerScript2.activateCarRainMode();
            }
        }
        else if (alphaBuildLevel == 10)
        {

           foreach (ActorReferencesScript biker in allRidersActorRefs)
            {
                
                if (biker.myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI)
                {
                    WeaponSelectionScript ws = biker.myCombatObject.GetComponent<WeaponSelectionScript>();
                    ws.AcquireNewWeapon(myWeapons[shovelIndex], false);
                    ws.SetupStartingWeapon();

                    biker.myPlayerResourcesObj.SubtractFromNitro(-10); //negative subtraction will be added
                }
            }

            GUIScript.guiScript.difficultyString.standardFontSize = 15;
            GUIScript.guiScript.difficultyString.text = "难度：极难\n\r交通流量：疯狂模式\n\r交通密度：极高\n\r所有车辆都在追赶你";

            AIGameController.AIGameControllerScript.bikeDifficulty = AIBikeController.AIDifficulty.VeryHard;

            if (TrafficControllerScript2.trafficControllerScript2 != null)
            {
                TrafficControllerScript2.trafficControllerScript2.changeTrafficSystem(TrafficControllerScript2.TrafficDensity.VeryVeryHigh, TrafficControllerScript2.TrafficDirection.AllOncoming, 55.0f, true);
                TrafficControllerScript2.trafficControllerScript2.activateCarRainMode();
            }
            
        }



        else if (alphaBuildLevel == 11)
        {

            foreach (ActorReferencesScript biker in allRidersActorRefs)
            {
                
                if (biker.myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI)
                {
                    WeaponSelectionScript ws = biker.myCombatObject.GetComponent<WeaponSelectionScript>();
                    ws.AcquireNewWeapon(myWeapons[pipeIndex], false);
                    ws.SetupStartingWeapon();

                    biker.myPlayerResourcesObj.SubtractFromNitro(-10); //negative subtraction will be added
                }




            }



            GUIScript.guiScript.difficultyString.standardFontSize = 15;
            GUIScript.guiScript.difficultyString.text = "难度：极难\n\r交通流量：所有迎面而来的车辆\n\r交通密度：超级高\n\r所有车辆都在追赶你";

            AIGameController.AIGameControllerScript.bikeDifficulty = AIBikeController.AIDifficulty.VeryHard;
          
            
            if (TrafficControllerScript2.trafficControllerScript2 != null)
            {
                // Level 11 differs from level 10 in its third argument, 70 instead of 55, and does
                // not turn on rain mode.
                TrafficControllerScript2.trafficControllerScript2.changeTrafficSystem(TrafficControllerScript2.TrafficDensity.VeryVeryHigh, TrafficControllerScript2.TrafficDirection.AllOncoming, 70.0f, true);
            }
        }

        
         else if (Application.loadedLevelName == "WinterLevelTesting_02_Tornado")
        {

            // Only reached when alphaBuildLevel is outside 1 to 11 and the loaded scene is
            // WinterLevelTesting_02_Tornado; it sets traffic density to None and AI difficulty to
            // VeryHard without arming anyone.
            TrafficControllerScript2.trafficControllerScript2.changeTrafficSystem(TrafficControllerScript2.TrafficDensity.None, TrafficControllerScript2.TrafficDirection.LeftLaneOnly, 0.0f, false);

            AIGameController.AIGameControllerScript.bikeDifficulty = AIBikeController.AIDifficulty.VeryHard;
          
            
        }
        
    }


    public void beatTheLevel()
    {
        // Advances one level at a time and wraps 8 back to 1, so starting from 1 it cycles through
        // 1 to 8, while a value already above 8 keeps counting up. The new value is used at the
        // next scene startup.
        if (alphaBuildLevel != 8) alphaBuildLevel++;
        else if (alphaBuildLevel == 8) alphaBuildLevel = 1; 
    }



    public string GetSavedGraphicsQuality()
    {
        // Returns the cached value without reading PlayerPrefs again.
        return graphicsQuality;
    }

    public void SetPlayerCount(int newPlayerCount)
    {
        // Takes effect when the next scene startup copies it into activePlayers.
        playerCount = newPlayerCount;
    }

     
    public void SaveGraphicsSetting(string newGraphicsQuality)
    {
        // Updates the cache and saves the preference at once, so both GetSavedGraphicsQuality and
        // the next launch see the new value.
        graphicsQuality = newGraphicsQuality;
        PlayerPrefs.SetString("Graphics", graphicsQuality);
        PlayerPrefs.Save();
    }

    

}
