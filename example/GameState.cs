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
            case "graphics": return PauseState.Graphics();
            case "ai": return AI();
            case "rider": return CombatState.Rider(what[1]);
            case "popups": return CombatState.Popups();
            case "effects": return CombatState.Effects();
            case "network": return Online.State();
            case "object": return Objects(string.Join(" ", what.Skip(1)));
            case "weapons": return WeaponState.Rider(what[1]);
            case "bombs": return WeaponState.Bombs();
            case "fades": return Fades();
            case "race": return MissionState.Race();
            case "targets": return MissionState.Targets();
            case "traffic": return TrafficState.Traffic();
            default: return "unknown: try level, time, prefs <key>, player <n>, mission, actors, cameras, graphics, ai, rider <name>, popups, effects, network, object <name>, fades, weapons <rider>, bombs, race, targets, traffic";
        }
    }

    // Player n's bike as the HUD and the editor would show it: where it is and where it heads, its speed along its
    // heading, reverse gear, nitro (on/off and what is left), fallen off; and his camera.
    static string Player(int n)
    {
        ActorReferencesScript player = SceneControllerScript.sceneControllerScript.playerActors[n - 1];
        BikeScript bike = player.myBikeScript;
        Vector3 p = bike.transform.position;
        return "player " + n + " position " + P(p)
            + " heading " + F(bike.transform.eulerAngles.y) + " speed " + F(bike.GetForwardSpeed())
            + (bike.bInReverseGear ? " reverse" : "") + " nitro " + F(player.myPlayerResourcesObj.GetCurrentNitro())
            + (bike.bNitroOn ? " on" : " off") + (bike.bKnockedOffBike ? " knocked off" : "") + PlayerCamera(player);
    }

    // Where player n's camera is: how far behind his bike (along its heading) and above it, where it looks, and how far
    // its shake moves it from there.
    static string PlayerCamera(ActorReferencesScript player)
    {
        Transform bike = player.myBikeScript.transform;
        Transform camera = player.myCamera.transform;
        Vector3 offset = camera.position - bike.position;
        return " camera behind " + F(-Vector3.Dot(offset, bike.forward)) + " above " + F(offset.y) + " heading " + F(camera.eulerAngles.y)
            + " shake " + F(camera.GetComponent<CameraShakeScriptNoCoroutines>().currentShakeOffset.magnitude);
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

    // The riders the AI game controller runs: for each AI, where he is, how far from the road's centre line (and on which
    // side), his speed, heading, the road node ahead of him, gas and brake, what he steers by, the nearest player
    // (ahead of him or behind, how far) and the rider he closes in on for melee or rubber-bands to (magnet); for the
    // players, their place on the road as their AI script keeps it.
    static string AI()
    {
        List<string> lines = new List<string>();
        AIGameController game = AIGameController.AIGameControllerScript;
        foreach (AIBikeController ai in game ? game.AllAIScripts : new List<AIBikeController>())
        {
            if (ai == null || !ai.gameObject.activeInHierarchy) continue;
            BikeScript bike = ai.bikeScript;
            Vector3 p = bike.transform.position;
            string place = " position " + P(p) + " fromCentre " + F(ai.distanceFromCenterOfRoad)
                + (ai.toRightOfRoad ? " right" : " left") + " speed " + F(bike.GetForwardSpeed());
            if (ai.isPlayer)
            {
                lines.Add("\n  " + bike.name + " (player)" + place + " node " + ai.roadNodeInFrontOfBikeIndex);
                continue;
            }
            string rubberBand = "";
            if (ai.playerTransforms != null && ai.playerTransforms.Length > 0)
            {
                Transform player = ai.playerTransforms.OrderBy(t => (t.position - p).sqrMagnitude).First();
                float d;
                bool ahead = RRStaticFunctions.isTargetVector3InFrontOfTransform(bike.transform, player, null, ai.AIRoadMarkers,
                    ai.roadNodeInFrontOfBikeIndex, ai.roadNodeBehindBikeIndex, ai.distanceFromCenterOfRoad, ai.directionToRoadCenter, out d);
                rubberBand = " player " + player.name + (ahead ? " ahead " : " behind ") + F(d);
            }
            lines.Add("\n  " + bike.name + place + " heading " + F(bike.transform.eulerAngles.y)
                + " node " + ai.roadNodeInFrontOfBikeIndex + " gas " + F(ai.inputController.gasPedal) + " brake " + F(ai.inputController.brakePedal)
                + " steer " + (ai.currentSteeringAlgorithm ?? "none") + rubberBand
                + " target " + (ai.targetOfMeleeCombat ? ai.targetOfMeleeCombat.name : ai.targetTransformWeAreMagneting ? ai.targetTransformWeAreMagneting.name + " (magnet)" : "none"));
        }
        return lines.Count + string.Concat(lines);
    }

    // An active object of the scene and its children: which of them are switched on; its mesh shown or hidden; how far
    // it is turned from the camera a LookAtCamera turns it to.
    static string Objects(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) return "none";
        LookAtCamera look = go.GetComponent<LookAtCamera>();
        return name + " on:" + string.Concat(go.transform.Cast<Transform>().Select(t => " " + t.name + (t.gameObject.activeSelf ? " on" : " off")))
            + (go.renderer ? (go.renderer.enabled ? "; mesh shown" : "; mesh hidden") : "")
            + (look ? "; turned " + F1(Vector3.Angle(go.transform.forward, look.cameraToLookAt.position - go.transform.position)) + "° off " + look.cameraToLookAt.name : "");
    }

    // The fading lights and lens flares of the scene (an explosion's flash): the light's intensity, the flare's brightness.
    static string Fades()
    {
        List<string> lines = new List<string>();
        foreach (LightFadeScript f in Object.FindObjectsOfType<LightFadeScript>())
            lines.Add("\n  " + f.transform.root.name + " " + f.name + " light " + F(f.light.intensity));
        foreach (LensFlareFadeOutScript f in Object.FindObjectsOfType<LensFlareFadeOutScript>())
            lines.Add("\n  " + f.transform.root.name + " " + f.name + " flare " + F(f.GetComponent<LensFlare>().brightness));
        return lines.Count + string.Concat(lines);
    }

    static string Name(Object o)
    {
        return o ? o.name : "none";
    }

    // The print queries' numbers: to a thousandth (F) or a tenth (F1); a position x y z in either.
    internal static string F(float f)
    {
        return f.ToString("0.###", CultureInfo.InvariantCulture);
    }

    internal static string F1(float f)
    {
        return f.ToString("0.#", CultureInfo.InvariantCulture);
    }

    internal static string P(Vector3 p)
    {
        return F(p.x) + " " + F(p.y) + " " + F(p.z);
    }

    internal static string P1(Vector3 p)
    {
        return F1(p.x) + " " + F1(p.y) + " " + F1(p.z);
    }
}
