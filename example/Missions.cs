// A level's missions. Each sits in its container (MissionContainer) with the riders and zones that belong to it; the
// overseer picks one by the alpha build level (SceneControllerScript.AllMissionsInScene, in the order
// RROverseerScript.ChooseMissionForThisAlphaBuildLevel reads it), activates its container and deactivates the others.
using UnityEngine;

public static class Missions
{
    static float Along(int marker) { return marker * Road.MarkerSpacing; }

    // A race against AI riders to the finish line 1.3 km down the road (the road goes on to 3 km).
    public static RaceMissionScript Race(string name, float bend, ActorPrefabs p, Weapon[] weapons, int racers)
    {
        GameObject container = Scenes.Obj(name + "Container");
        GameObject missionObject = Scenes.Obj(name, container);
        GameObject finish = Zone("FinishLine", missionObject, Road.Centre(Along(13), bend));
        FinishLineRaceScript finishLine = Serialized.Add<FinishLineRaceScript>(finish);
        for (int i = 0; i < racers; i++)
        {
            Vector3 grid = Road.Centre(Along(1) + 30f + 10f * (i / 2), bend) + new Vector3(i % 2 == 0 ? -4f : 4f, 0f, 0f);
            AIRider("Racer" + (i + 1), container, grid, i % 2 == 0 ? AIBikeController.AIType.AttackingAI : AIBikeController.AIType.KickAI, p, weapons[i % weapons.Length]);
        }
        return Serialized.Add<RaceMissionScript>(missionObject, m =>
        {
            Common(m, container, "赢得比赛！");
            m.raceFinishLineZone = finishLine;
            m.raceFinishedGUITextTop = Hud.Text("", 0.4f, 0.6f, 40);
            m.raceFinishedGUITextBottom = Hud.Text("", 0.4f, 0.5f, 24);
            m.racePositionGUITexture = Hud.Image(null, 0.9f, 0.95f, 120f, 90f);
            m.racePositionTextures = Numbered("RacePosition", 1, racers + 4);   // a place for every AI racer and up to four players
            m.WaitTillDisplayRacerPositions = 5f;
        });
    }

    // Kill the marked riders before they reach the escape zone 1.3 km down the road.
    public static KillSpecificEnemiesBeforeEscapeZoneMission KillBeforeEscape(string name, float bend, ActorPrefabs p, Weapon[] weapons)
    {
        GameObject container = Scenes.Obj(name + "Container");
        GameObject missionObject = Scenes.Obj(name, container);
        GameObject escape = Zone("EscapeZone", missionObject, Road.Centre(Along(13), bend));
        MissionEndZoneScript escapeZone = Serialized.Add<MissionEndZoneScript>(escape);
        Targets(container, bend, p, weapons, 3);
        return Serialized.Add<KillSpecificEnemiesBeforeEscapeZoneMission>(missionObject, m =>
        {
            Common(m, container, "在他们逃跑之前干掉他们！");
            m.enemyEscapeZone = escapeZone;
            KillCounter(out m.endMissionGUIString, out m.enemiesRemainingBaseGUITexture, out m.enemiesRemainingNumberGUITexture, out m.numberTextures);
            m.MissionWinText = "任务完成！";
            m.MissionFailText = "他们逃跑了。任务失败！";
            m.RequiredKillsToWin = 2;
        });
    }

    // Kill the marked riders before the clock runs out.
    public static KillSpecificEnemiesBeforeTimeMission KillBeforeTime(string name, float bend, ActorPrefabs p, Weapon[] weapons)
    {
        GameObject container = Scenes.Obj(name + "Container");
        GameObject missionObject = Scenes.Obj(name, container);
        Targets(container, bend, p, weapons, 3);
        return Serialized.Add<KillSpecificEnemiesBeforeTimeMission>(missionObject, m =>
        {
            Common(m, container, "在时间用完之前干掉他们！");
            KillCounter(out m.endMissionGUIString, out m.enemiesRemainingBaseGUITexture, out m.enemiesRemainingNumberGUITexture, out m.numberTextures);
            m.timeClockGUIString = Hud.Text("", 0.47f, 0.95f, 36);
            m.MissionWinText = "任务完成！";
            m.MissionFailText = "时间到了。任务失败！";
            m.RequiredKillsToWin = 3;
            m.MissionDuration = 90f;
        });
    }

    // Reach the escape zone alive, with riders after you.
    public static SurvivalMissionScript Survival(string name, float bend, ActorPrefabs p, Weapon[] weapons)
    {
        GameObject container = Scenes.Obj(name + "Container");
        GameObject missionObject = Scenes.Obj(name, container);
        GameObject escape = Zone("EscapeZone", missionObject, Road.Centre(Along(28), bend));
        MissionEndZoneScript escapeZone = Serialized.Add<MissionEndZoneScript>(escape);
        AIRider("Chaser1", container, Road.Centre(Along(1), bend) + new Vector3(-4f, 0f, 0f), AIBikeController.AIType.AttackingAI, p, weapons[0]);
        AIRider("Chaser2", container, Road.Centre(Along(1), bend) + new Vector3(4f, 0f, 0f), AIBikeController.AIType.StrongAttackAI, p, weapons[1 % weapons.Length]);
        Ambush(container, bend, p, weapons);
        return Serialized.Add<SurvivalMissionScript>(missionObject, m =>
        {
            Common(m, container, "活着到达终点！");
            m.playerEscapeZone = escapeZone;
            m.survivalMissionWinGUIString = Hud.Text("", 0.4f, 0.6f, 40);
            m.MissionWinText = "你活下来了！";
        });
    }

    // Reach the finish zone before the clock runs out.
    public static TimeTrialMissionScript TimeTrial(string name, float bend)
    {
        GameObject container = Scenes.Obj(name + "Container");
        GameObject missionObject = Scenes.Obj(name, container);
        GameObject finish = Zone("FinishZone", missionObject, Road.Centre(Along(20), bend));
        Serialized.Add<FinishZoneScript>(finish, f => f.associatedRRMission = missionObject);
        return Serialized.Add<TimeTrialMissionScript>(missionObject, m =>
        {
            Common(m, container, "在时间用完之前到达终点！");
            m.endMissionGUIString = Hud.Text("", 0.4f, 0.6f, 40);
            m.timeClockGUIString = Hud.Text("", 0.47f, 0.95f, 36);
            m.MissionWinText = "你及时赶到了！";
            m.MissionFailText = "时间到了。任务失败！";
            m.MissionDuration = 75f;
        });
    }

    static void Common(MissionScript m, GameObject container, string objective)
    {
        m.MissionContainer = container;
        m.missionObjectiveGUIText = Hud.Text(objective, 0.4f, 0.75f, 36);
        m.alphaSettingsGUIText = Hud.Text("", 0.4f, 0.65f, 20);
        m.DurationForTextMissionObjective = 5f;
        m.TimeAfterOverBeforeRestart = 6f;
    }

    static void KillCounter(out SimpleGUITextString endMessage, out SimpleGUITexture remaining, out SimpleGUITexture number, out Texture2D[] numbers)
    {
        endMessage = Hud.Text("", 0.4f, 0.6f, 40);
        remaining = Hud.Image("EnemiesRemaining", 0.85f, 0.95f, 160f, 50f);
        number = Hud.Image(null, 0.95f, 0.95f, 50f, 50f);
        numbers = Numbered("Number", 0, 9);
    }

    static void Targets(GameObject container, float bend, ActorPrefabs p, Weapon[] weapons, int count)
    {
        for (int i = 0; i < count; i++)
        {
            AIRider("Target" + (i + 1), container, Road.Centre(Along(3) + 20f * i, bend) + new Vector3(i % 2 == 0 ? -4f : 4f, 0f, 0f),
                AIBikeController.AIType.AttackingAI, p, weapons[i % weapons.Length]);
        }
    }

    // Riders waiting down the road with their spawner and its trigger box across the road before them: the mission hands
    // the spawner the riders of its group, which it hides just after the start and calls back when a player's bike
    // rides into the box.
    static void Ambush(GameObject container, float bend, ActorPrefabs p, Weapon[] weapons)
    {
        GameObject ambush = Scenes.Obj("Ambush", container);
        GameObject spawner = Zone("AmbushSpawner", ambush, Road.Centre(Along(14), bend));
        Serialized.Add<SpawnerScript>(spawner);
        AIRider("Ambusher1", ambush, Road.Centre(Along(16), bend) + new Vector3(-4f, 0f, 0f), AIBikeController.AIType.StrongAttackAI, p, weapons[2 % weapons.Length]);
        AIRider("Ambusher2", ambush, Road.Centre(Along(16), bend) + new Vector3(4f, 0f, 0f), AIBikeController.AIType.AttackingAI, p, weapons[3 % weapons.Length]);
    }

    static ActorReferencesScript AIRider(string name, GameObject container, Vector3 position, AIBikeController.AIType ai, ActorPrefabs p, Weapon weapon)
    {
        return ActorPrefabs.Actor(name, container, position, InputManagerScript.EnumInputDevice.AI, ai, p.thugRiderModel, p, weapon);
    }

    // A trigger across the road, with the mesh that marks it in the editor (hidden at start).
    static GameObject Zone(string name, GameObject parent, Vector3 position)
    {
        GameObject go = Art.Model(name, parent, position + new Vector3(0f, 2f, 0f));
        Scenes.Add<InvisibleOnStart>(go);
        Scenes.Add<BoxCollider>(go, c => { c.size = new Vector3(Road.Width + 20f, 6f, 4f); c.isTrigger = true; });
        return go;
    }

    static Texture2D[] Numbered(string name, int first, int last)
    {
        Texture2D[] textures = new Texture2D[last - first + 1];
        for (int i = 0; i < textures.Length; i++) textures[i] = Art.Texture(name + (first + i));
        return textures;
    }
}
