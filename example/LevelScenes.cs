// The level scenes that RROverseerScript.levelNames names. A level holds its road and traffic manager, the scene
// controller object (SceneControllerScript, the network prototype's server (Online.cs) and the level's other
// managers), the four player riders the scene
// controller lists (the overseer keeps as many as there are players), and its missions with their AI riders, in the
// order the overseer picks them by alpha build level:
//
//   Alpha-dressRehersal (levels 1, 3, 5, 7):          0 race, 1 kill before the escape zone (sticky bombs: "try not
//                                                     to blow yourself up"), 2 crazy race, 3 car storm survival
//   WinterLevelTesting_02 (levels 2, 4, 6, 8, 9, 10): 0 race, 1 race, 2 kill before the time is up ("blow everything
//                                                     up"), 3 time trial ("all the vehicles hate you"), 4 car storm
//                                                     survival, 5 kill before the escape zone (no level picks it),
//                                                     6 survival (level 10)
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class LevelScenes
{
    // The inspector values the input script set (`set`), as one would in the editor before Play: the component, its
    // field, the value.
    public static readonly List<string[]> Inspector = new List<string[]>();

    public static void BuildAlphaDressRehersal()
    {
        const float bend = 30f;
        ActorPrefabs p = ActorPrefabs.Build("DustStorm");
        Weapon[] all = Weapons.OverseerList();
        Weapon[] aiWeapons = AIWeapons(all);
        Road.Build(false, bend);
        SceneController(p, bend, all,
            Missions.Race("RaceMission", bend, p, aiWeapons, 5),
            Missions.KillBeforeEscape("KillTheGangMission", bend, p, aiWeapons),
            Missions.Race("CrazyRaceMission", bend, p, aiWeapons, 5),
            Missions.Survival("CarStormSurvivalMission", bend, p, aiWeapons));
    }

    public static void BuildWinterLevelTesting()
    {
        const float bend = -30f;
        ActorPrefabs p = ActorPrefabs.Build("SnowFlurry");
        Weapon[] all = Weapons.OverseerList();
        Weapon[] aiWeapons = AIWeapons(all);
        Road.Build(true, bend);
        SceneController(p, bend, all,
            Missions.Race("RaceMission", bend, p, aiWeapons, 5),
            Missions.Race("SecondRaceMission", bend, p, aiWeapons, 4),
            Missions.KillBeforeTime("BlowEverythingUpMission", bend, p, aiWeapons),
            Missions.TimeTrial("VehiclesHateYouMission", bend),
            Missions.Survival("CarStormSurvivalMission", bend, p, aiWeapons),
            Missions.KillBeforeEscape("KillTheGangMission", bend, p, aiWeapons),
            Missions.Survival("CrazyVehiclesSurvivalMission", bend, p, aiWeapons));
    }

    // The weapons the AI riders start with: metal bat, pipe, police baton, tire iron (prefabs of the overseer's list).
    static Weapon[] AIWeapons(Weapon[] all)
    {
        return new Weapon[] { all[0], all[1], all[8], all[4] };
    }

    // The scene controller object with the level's managers, and the four players it lists.
    static void SceneController(ActorPrefabs p, float bend, Weapon[] all, params MissionScript[] missions)
    {
        GameObject controller = Scenes.Obj("SceneController");
        GameObject music = Scenes.Obj("Music", controller);
        GameObject[] tracks = new GameObject[3];
        for (int i = 0; i < tracks.Length; i++)
        {
            tracks[i] = Scenes.Obj("MusicTrack" + (i + 1), music);
            Art.Sound(tracks[i], "MusicTrack" + (i + 1), false).loop = true;
            tracks[i].SetActive(false);
        }

        InputManagerScript.EnumInputDevice[] devices =
        {
            InputManagerScript.EnumInputDevice.MOUSE_KEYBOARD, InputManagerScript.EnumInputDevice.GAMEPAD_1,
            InputManagerScript.EnumInputDevice.GAMEPAD_2, InputManagerScript.EnumInputDevice.GAMEPAD_3,
        };
        ActorReferencesScript[] players = new ActorReferencesScript[devices.Length];
        for (int i = 0; i < players.Length; i++)
        {
            Vector3 start = Road.Centre(Road.MarkerSpacing + 10f, bend) + new Vector3(Road.Lane(i), 0f, 0f);
            players[i] = ActorPrefabs.Actor("Player" + (i + 1), null, start, devices[i], AIBikeController.AIType.None, p.playerRiderModel, p);
            players[i].gameObject.tag = "玩家";
        }
        p.aiStateTextMesh.GetComponent<LookAtCamera>().cameraToLookAt = players[0].cameraLocation;   // where his camera sits

        Serialized.Add<SceneControllerScript>(controller, s =>
        {
            s.musicOn = true;
            s.AllMissionsInScene = missions;
            s.AllMotorcycleRiders = new System.Collections.Generic.List<ActorReferencesScript>(players);
            s.RearViewMirrorStandardDimensions = new Rect(0.35f, 0.78f, 0.3f, 0.2f);
            s.musicTracks = tracks;
            s.resetPositionDEBUG = Scenes.Obj("ResetPosition", controller, Road.Centre(Road.MarkerSpacing + 10f, bend) + Vector3.up).transform;
            s.bikeOnlineSpawnPoints = Online.SpawnPoints(controller, bend);
        });
        Online.Server(controller);
        Hud.Setup(Serialized.Add<GUIScript>(controller));
        Serialized.Add<QualityControlScript>(controller);
        Serialized.Add<TutorialScript>(controller, t =>
        {
            t.tutorialMessageFormat = Hud.Text("", 0.3f, 0.4f, 24);
            t.builtInTutorialMessages = new[]
            {
                new TutorialScript.TutorialMsg { keyboardOnly = true, pauseGame = true, tutorialText = "油门加速，鼠标左右键挥动武器。按回车键继续。" },
                new TutorialScript.TutorialMsg { gamepadOnly = true, timeTilDisplay = 3f, tutorialText = "右扳机加速，连按两次开启氮气。按A键继续。" }
            };
        });
        Serialized.Add<ImpactEffectsScript>(controller, i =>
        {
            i.bAllowImpactPauses = true;
            i.roadOnlyRayTraceMask = ProjectSettings.Mask(ProjectSettings.Road);
            Effects.Impacts(i, controller);
        });
        Serialized.Add<AIGameController>(controller, a =>
        {
            a.textMeshPrefab = p.aiStateTextMesh;
            a.debugDrawPathfindingIndices = false;
        });
        Serialized.Add<RRSpawnPool>(controller);
        Pickups.Build(bend, all);
        foreach (string[] set in Inspector)
        {
            System.Type type = typeof(SceneControllerScript).Assembly.GetType(set[0]);
            FieldInfo field = type.GetField(set[1]);
            foreach (Object c in Object.FindObjectsOfType(type))
                field.SetValue(c, System.Convert.ChangeType(set[2], field.FieldType, CultureInfo.InvariantCulture));
        }
    }
}
