// What the example's `print race` and `print targets` report: the mission playing as the HUD and the editor's inspector
// show it (the racers' places, the kill missions' counters and clocks).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static GameState;

public static class MissionState
{
    // The race: each racer by his place (the place is final once he crossed the finish line), and the players' money.
    public static string Race()
    {
        RaceMissionScript race = RROverseerScript.rrOverseerScript ? RROverseerScript.rrOverseerScript.currentMissionPlaying as RaceMissionScript : null;
        if (race == null) return "no race";
        List<string> racers = new List<string>();
        foreach (AIBikeController ai in race.ActorsInTheRace.Where(a => a != null).OrderBy(a => a.currentRacePosition))
        {
            ActorReferencesScript actor = ai.bikeScript.GetComponent<ActorReferencesScript>();
            racers.Add(ai.currentRacePosition + " " + actor.name + (ai.lockRacerPosition ? " finished" : "")
                + (ai.isPlayer ? " money " + actor.myPlayerResourcesObj.currentMoney : ""));
        }
        return string.Join(", ", racers);
    }

    // The kill mission: kills needed and made, targets escaped, the clock (if it has one); each target alive, dead or gone.
    public static string Targets()
    {
        MissionScript mission = RROverseerScript.rrOverseerScript ? RROverseerScript.rrOverseerScript.currentMissionPlaying : null;
        if (!(mission is KillSpecificEnemiesBeforeEscapeZoneMission) && !(mission is KillSpecificEnemiesBeforeTimeMission)) return "no kill mission";
        ActorReferencesScript[] targets = Field<ActorReferencesScript[]>(mission, "enemiesToKill");
        List<ActorReferencesScript> killed = Field<List<ActorReferencesScript>>(mission, "EnemiesKilledSoFar");
        string clock = mission is KillSpecificEnemiesBeforeTimeMission ? " clock " + F1(Field<float>(mission, "timeLeftInMission")) : "";
        return "killed " + (killed == null ? 0 : killed.Count) + "/" + Field<int>(mission, "RequiredKillsToWin")
            + " escaped " + Field<int>(mission, "EnemiesEscapedSoFar") + clock + ":"
            + string.Concat(targets.Select(t => t == null ? " gone" : " " + t.name + (t.HealthTrackerPrefab.GetIfAlive() ? " alive" : " dead")));
    }

    static T Field<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
    }
}
