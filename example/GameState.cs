// What the example's `print` command reports: the game's state as a player or the editor would read it.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class GameState
{
    public static string Describe(string[] what)
    {
        switch (what.Length == 0 ? "" : what[0])
        {
            case "level": return Application.loadedLevelName + " (" + Application.loadedLevel + ")";
            case "time": return "time " + F(Time.time) + " timeScale " + F(Time.timeScale);
            case "prefs": return PlayerPrefs.GetString(what[1]);
            case "player": return Player(int.Parse(what[1]));
            case "mission": return Mission();
            case "actors": return Actors();
            case "cameras": return Cameras();
            default: return "unknown: try level, time, prefs <key>, player <n>, mission, actors, cameras";
        }
    }

    // Player n's bike as the HUD and the editor would show it: where it is and where it heads, its speed along its
    // heading, reverse gear, nitro (on/off and what is left), fallen off.
    static string Player(int n)
    {
        ActorReferencesScript player = SceneControllerScript.sceneControllerScript.playerActors[n - 1];
        BikeScript bike = player.myBikeScript;
        Vector3 p = bike.transform.position;
        return "player " + n + " position " + F(p.x) + " " + F(p.y) + " " + F(p.z)
            + " heading " + F(bike.transform.eulerAngles.y) + " speed " + F(bike.GetForwardSpeed())
            + (bike.bInReverseGear ? " reverse" : "") + " nitro " + F(player.myPlayerResourcesObj.GetCurrentNitro())
            + (bike.bNitroOn ? " on" : " off") + (bike.bKnockedOffBike ? " knocked off" : "");
    }

    // The overseer's level and the mission it chose; the missions of the scene controller that are switched off.
    static string Mission()
    {
        RROverseerScript overseer = Object.FindObjectOfType<RROverseerScript>();
        SceneControllerScript scene = Object.FindObjectOfType<SceneControllerScript>();
        if (overseer == null || scene == null) return "no level";
        string off = string.Join(", ", scene.AllMissionsInScene.Where(m => m != null && !m.gameObject.activeSelf).Select(m => m.name));
        return "alphaBuildLevel " + overseer.alphaBuildLevel + ", playing " + (overseer.currentMissionPlaying ? overseer.currentMissionPlaying.name : "none")
            + ", switched off: " + (off.Length > 0 ? off : "none");
    }

    // Each rider in the scene: who controls him and what he was assembled from.
    static string Actors()
    {
        List<string> lines = new List<string>();
        foreach (ActorReferencesScript a in Object.FindObjectsOfType<ActorReferencesScript>().OrderBy(a => a.name))
        {
            Weapon weapon = a.myWeaponSelectionScript.GetCurrentSelectedWeapon();
            lines.Add("\n  " + a.name + " " + a.myInputManager.inputDevice
                + " rider " + Name(a.riderPrefab) + " bike " + Name(a.MotorcyclePrefab)
                + " hp " + F(a.HealthTrackerPrefab.GetCurrentHP()) + "/" + F(a.HealthTrackerPrefab.GetMaxHP())
                + " weapon " + (weapon ? weapon.weaponName : "none")
                + (a.myCamera ? " camera " + a.myCamera.name : ""));
        }
        return lines.Count + string.Concat(lines);
    }

    // The cameras that draw: where each one's viewport is on the screen (x, y, width, height from the bottom left).
    static string Cameras()
    {
        List<string> lines = new List<string>();
        foreach (Camera c in Object.FindObjectsOfType<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ThenBy(c => -c.rect.y))
        {
            Transform owner = c.transform.parent;
            lines.Add("\n  " + c.name + (owner ? " on " + owner.name : "") + " rect (" + F(c.rect.x) + ", " + F(c.rect.y) + ", "
                + F(c.rect.width) + ", " + F(c.rect.height) + ") depth " + F(c.depth) + (c.tag == "MainCamera" ? " MainCamera" : ""));
        }
        return lines.Count + string.Concat(lines);
    }

    static string Name(Object o)
    {
        return o ? o.name : "none";
    }

    static string F(float f)
    {
        return f.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
