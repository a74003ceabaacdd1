// What the example's `print weapons <rider>` and `print bombs` report: a rider's weapon slots as the HUD's d-pad and the
// editor would show them, and the bombs, explosions and decals in the scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static GameState;

public static class WeaponState
{
    // The rider's three slots (the selected one marked), where the selected weapon's model is, which combat scripts are
    // switched on, whether the rear-view mirror shows, the "acquired" message while it is up, a gun's aim assist targets,
    // and a melee weapon's trail.
    public static string Rider(string name)
    {
        ActorReferencesScript a = CombatState.Find(name);
        if (a == null) return "no rider " + name;
        WeaponSelectionScript selection = a.myWeaponSelectionScript;
        Weapon selected = selection.GetCurrentSelectedWeapon();
        List<string> slots = new List<string>();
        for (int i = 0; i < selection.weaponInventory.Length; i++)
        {
            Weapon w = selection.weaponInventory[i];
            slots.Add((i + 1) + " " + (w ? w.weaponName : "empty") + (selected && i == selection.GetWeaponInventorySlotSelected() ? " (selected)" : ""));
        }
        string hand = selected ? selected.PhysicalWeaponObject.activeSelf && selected.PhysicalWeaponObject.transform.parent
            ? " in " + selected.PhysicalWeaponObject.transform.parent.name : " not shown" : "";
        IEnumerable<string> on = a.myCombatObject.GetComponents<MonoBehaviour>().Concat(selected ? selected.GetComponents<MonoBehaviour>() : new MonoBehaviour[0])
            .Where(s => s.enabled && (s is GunCombatScript || s is ModularCombatScript)).Select(s => s.GetType().Name);
        return name + " slots " + string.Join(", ", slots) + "; holding " + (selected ? selected.weaponName + hand : "nothing")
            + "; combat " + string.Join(" ", on.DefaultIfEmpty("melee")) + "; mirror " + (a.GetIfShowRearViewMirror() ? "on" : "off")
            + (selection.IsWeaponAcquiredGUIMsgToDisplay() ? "; message \"" + selection.GetCurrentWeaponAcquiredGUIMessage() + "\"" : "")
            + (selected is ProjectileWeapon && a.myCameraPivot ? AimAssist(a.myCameraPivot.GetComponent<PlayerCameraPivotScript>(), a.myCamera) : "")
            + (selected && selected.GetComponent<WeaponTrailControlScript>() ? Trail(selected.GetComponent<WeaponTrailControlScript>()) : "");
    }

    // With a gun: the riders in the camera pivot's aim assist trigger, and the one nearest the crosshair (the middle of
    // the camera's viewport), measured on the screen.
    static string AimAssist(PlayerCameraPivotScript pivot, Camera camera)
    {
        if (pivot.potentialAutoAimTargets.Count == 0) return "; aim assist targets none";
        Rect view = camera.pixelRect;
        System.Func<Transform, float> pixels = t => Vector2.Distance(new Vector2(view.x + view.width / 2, view.y + view.height / 2), camera.WorldToScreenPoint(t.position));
        Transform nearest = pivot.potentialAutoAimTargets.OrderBy(pixels).First();
        return "; aim assist targets " + string.Join(" ", pivot.potentialAutoAimTargets.Select(t => Owner(t)))
            + ", nearest " + Owner(nearest) + " " + F1(pixels(nearest)) + " px from the crosshair";
    }

    // A melee weapon's trail: drawing or not, how many sections it holds, the newest point and where the trail object is.
    static string Trail(WeaponTrailControlScript control)
    {
        WeaponTrail trail = control.myWeaponTrail;
        return "; trail " + (control.enabled ? "on" : "off") + " " + trail.sections.Count + " sections"
            + (trail.sections.Count > 0 ? " newest at " + P1(trail.sections[0].point) : "") + ", trail object at " + P1(trail.transform.position);
    }

    // The fuse countdowns over lit bombs, the explosions that went off (where), and the decals left (how many, on what).
    public static string Bombs()
    {
        IEnumerable<string> fuses = Object.FindObjectsOfType<FuseCountdownTextScript>()
            .Select(f => "fuse " + f.GetComponent<TextMesh>().text + " at " + P1(f.transform.position));
        IEnumerable<string> explosions = Object.FindObjectsOfType<ExplosionScript>().Select(e => e.name + " at " + P1(e.transform.position));
        IEnumerable<string> decals = Object.FindObjectsOfType<DS_Decals>()
            .GroupBy(d => d.name).Select(g => g.Key + " x" + g.Count() + " on " + string.Join(" ", g.Select(d => Owner(d.transform)).Distinct()));
        return "fuses: " + string.Join(", ", fuses.DefaultIfEmpty("none")) + "; explosions: " + string.Join(", ", explosions.DefaultIfEmpty("none"))
            + "; decals: " + string.Join(", ", decals.DefaultIfEmpty("none"));
    }

    // The rider a thing belongs to (his bike, his body), else the top object it is part of.
    static string Owner(Transform t)
    {
        for (Transform up = t; up != null; up = up.parent)
            if (up.GetComponent<ActorReferencesScript>()) return up.name;
        return t.root.name;
    }
}
