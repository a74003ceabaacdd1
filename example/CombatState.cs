// What the example's `print rider <name>`, `print popups` and `print effects` report: the fight as a player or the
// editor would read it (a rider's health, stun, deflect, fall; the damage and loot popups over the players' bikes; the
// impact effects and sounds of the hits); and `place`, which puts two riders side by side as one would in the editor.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static GameState;

/// <summary>
/// Reads the fight's state for the example's print and place commands.
/// </summary>
public static class CombatState
{
    // One rider: where he is and how fast his bike moves (world x y z), his HP, whether his actions are stunned, he
    // deflects or swings, is knocked off or dead, his animation, the wound his mesh shows, the blood on a player's screen; his money and nitro,
    // and the weapons he carries (the selected first).
    public static string Rider(string name)
    {
        // An unknown name gives a message, not an exception.
        ActorReferencesScript a = Find(name);
        if (a == null) return "no rider " + name;
        HealthScriptMotoRider health = a.HealthTrackerPrefab;
        MeleeCombatScript melee = a.myCombatObject.GetComponent<MeleeCombatScript>();
        Vector3 p = a.transform.position;
        Vector3 v = a.rigidbody.velocity;
        Weapon selected = a.myWeaponSelectionScript.GetCurrentSelectedWeapon()
            ? a.myWeaponSelectionScript.weaponInventory[a.myWeaponSelectionScript.GetWeaponInventorySlotSelected()] : null;   // its prefab
        IEnumerable<Weapon> carried = a.myWeaponSelectionScript.weaponInventory.Where(w => w != null);
        // OrderBy puts false before true, so the selected weapon comes first. The sort is stable,
        // so the rest keep their slot order.
        return name + " position " + P(p) + " velocity " + P(v)
            + " hp " + F(health.GetCurrentHP()) + "/" + F(health.GetMaxHP())
            + (health.GetIfRiderActionsStunned() ? " stunned" : "") + (melee.GetIfDeflecting() ? " deflecting" : "")
            + (melee.currentlyExecutingAMove ? " attacking" : "") + (a.myBikeScript.bKnockedOffBike ? " knocked off" : "")
            + (health.GetIfAlive() ? "" : " dead") + " animation " + Clip(a) + Wound(a.riderPrefab.GetComponent<RiderAttributesScript>().mainHeadCollider.GetComponent<WoundMaterialTrigger>())
            + (a.myCamera ? " screen blood " + F(a.myCamera.GetComponent<BleedBehavior>().bloodAmount) : "") + " money " + a.myPlayerResourcesObj.currentMoney
            + " nitro " + F(a.myPlayerResourcesObj.GetCurrentNitro())
            + " weapons " + string.Join(",", carried.OrderBy(w => w != selected).Select(w => w.weaponName));
    }

    // `place <rider> beside <other> <metres> [<frames>]`: what one would do in the editor's scene view while playing: put
    // a rider's bike (or a traffic car, `car<n>`) beside another's (to its right, or its left for negative metres),
    // heading the same way, both standing (a traffic car drives on: the editor leaves a moving body's velocity alone);
    // and hold them so, after each physics step, for that many frames if given.
    public static bool Place(string rider, string other, float metres, int frames)
    {
        Transform placed = Placeable(rider);
        Transform beside = Placeable(other);
        // Either name unknown: nothing moves.
        if (placed == null || beside == null) return false;
        Put(placed, beside, metres);
        // Holds until the frame count reaches until. For example, 3 frames from frame 100 holds
        // through frame 102. With 0 or fewer frames it places once and adds no hook.
        int until = Time.frameCount + frames;
        // Declared first so the lambda can remove itself from the hooks.
        System.Action<float> hold = null;
        hold = step =>
        {
            // The hook also stops once either object is destroyed.
            if (Time.frameCount >= until || placed == null || beside == null) Engine.FixedStepHooks.Remove(hold);
            else Put(placed, beside, metres);
        };
        if (frames > 0) Engine.FixedStepHooks.Add(hold);
        return true;
    }

    static void Put(Transform placed, Transform beside, float metres)
    {
        placed.rotation = beside.rotation;
        placed.position = beside.position + beside.right * metres;
        // Traffic cars keep their velocity and drive on; bikes are stopped.
        foreach (Transform bike in new[] { placed, beside })
            if (!bike.GetComponent<Car>()) bike.rigidbody.velocity = bike.rigidbody.angularVelocity = Vector3.zero;
    }

    // A rider's bike, or a traffic car: `car<n>`, the traffic manager's car n as `print traffic` names it.
    static Transform Placeable(string name)
    {
        int car;
        TrafficControllerScript2 traffic = TrafficControllerScript2.trafficControllerScript2;
        // The name must be "car" and an integer. A bare "car", or "car" followed by anything else,
        // is looked up as a rider. No traffic or a car number out of range gives null.
        if (name.StartsWith("car") && int.TryParse(name.Substring(3), out car))
            return traffic != null && car >= 0 && car < traffic.listOfAllActiveVehicles.Count ? traffic.listOfAllActiveVehicles[car].transform : null;
        ActorReferencesScript actor = Find(name);
        return actor != null ? actor.transform : null;
    }

    internal static ActorReferencesScript Find(string name)
    {
        // With two riders of one name, the first that FindObjectsOfType returns wins.
        return Object.FindObjectsOfType<ActorReferencesScript>().FirstOrDefault(r => r.name == name);
    }

    // The rider's animation playing (its clip), or "riding" between clips.
    static string Clip(ActorReferencesScript a)
    {
        AnimationInfo[] playing = a.riderPrefab.GetComponent<PlayerRiderAnimScript>().myAnimator.GetCurrentAnimationClipState(0);
        // Only the first clip on layer 0 is reported.
        return playing.Length > 0 ? playing[0].clip.name : "riding";
    }

    // The wound material the rider's mesh shows, if any.
    static string Wound(WoundMaterialTrigger w)
    {
        Material shown = w.woundedRenderer.sharedMaterial;
        // Only the three wound materials count. A mesh with no material reports nothing.
        return shown && new[] { w.bruiseWoundMaterial, w.cutWoundMaterial, w.bulletWoundMaterial }.Contains(shown) ? " wound " + shown.name : "";
    }

    // The 3D popups still showing (not yet faded away), oldest first: text and colour.
    public static string Popups()
    {
        List<string> shown = new List<string>();
        foreach (PopupIndicatorScript popup in Object.FindObjectsOfType<PopupIndicatorScript>())
        {
            Color c = popup.GetComponent<MeshRenderer>().material.color;
            // Alpha 0 means the popup has faded away.
            if (c.a > 0f) shown.Add(popup.GetComponent<TextMesh>().text + " " + Colour(c));
        }
        // A bare "0" when nothing shows.
        return shown.Count + (shown.Count > 0 ? ": " + string.Join(", ", shown) : "");
    }

    // The impact effects the scene controller's ImpactEffectsScript has put into the scene (copies of its effect
    // prefabs, with what each sticks to or the velocity it moves at, and how many), and its impact sounds that are playing.
    public static string Effects()
    {
        ImpactEffectsScript impacts = ImpactEffectsScript.impactEffectsScript;
        if (impacts == null) return "no impact effects script";
        HashSet<string> copies = new HashSet<string>();
        List<string> sounds = new List<string>();
        // Every public GameObject field counts as an effect prefab. Instantiate names its copies
        // with "(Clone)".
        foreach (FieldInfo field in typeof(ImpactEffectsScript).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object value = field.GetValue(impacts);
            if (value is GameObject prefab && prefab != null) copies.Add(prefab.name + "(Clone)");
            if (value is AudioSource[] sources) sounds.AddRange(sources.Where(s => s != null && s.isPlaying).Select(s => s.name));
        }
        // Copies are grouped by name, parent and velocity. "x3" means three alike.
        IEnumerable<string> effects = Object.FindObjectsOfType<Transform>().Where(t => copies.Contains(t.name))
            .GroupBy(t => t.name + (t.parent ? " on " + t.parent.name : "") + Moving(t.GetComponent<ConstantVelocityScript>())).Select(g => g.Key + (g.Count() > 1 ? " x" + g.Count() : ""));
        return "effects " + string.Join(", ", effects) + "; sounds playing " + string.Join(", ", sounds);
    }

    static string Moving(ConstantVelocityScript moving)
    {
        return moving ? " moving " + P1(moving.GetConstantVelocity()) : "";
    }

    static string Colour(Color c)
    {
        // The colours must match exactly. Anything else is printed as its three components.
        return c.r == 1f && c.g == 1f && c.b == 1f ? "white" : c.r == 1f && c.g == 0f && c.b == 0f ? "red"
            : c.r == 0f && c.g == 1f && c.b == 0f ? "green" : "(" + F(c.r) + ", " + F(c.g) + ", " + F(c.b) + ")";
    }
}
