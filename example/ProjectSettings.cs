// The project's settings that the scenes rely on, as Unity's Tags & Layers and Physics settings would hold them: the
// layers the game's code names (and the two the prefabs use for bikes and riders), and which layers never collide.
using UnityEngine;

public static class ProjectSettings
{
    public const int Road = 8;              // the road's surface ("road": AIGameController, ImpactEffectsScript's mask)
    public const int Terrain = 9;           // the ground beside the road ("Terrain": SceneControllerScript.ConfigureTerrain)
    public const int MeleeTarget = 10;      // the bikes' bodies ("MeleeTarget": LookOutTriggerScript)
    public const int Ragdoll = 11;          // a rider's body: his ragdoll bones, hit zones, helmet
    public const int VehicleColliders = 12; // the traffic cars' colliders (TagAndLayerHolder)
    public const int CarOnWorld = 13;       // pieces broken off cars (HealthScriptCarPart)

    public static void Apply()
    {
        LayerMask.SetLayerName(Road, "road");
        LayerMask.SetLayerName(Terrain, "Terrain");
        LayerMask.SetLayerName(MeleeTarget, "MeleeTarget");
        LayerMask.SetLayerName(Ragdoll, "Ragdoll");
        LayerMask.SetLayerName(VehicleColliders, "VehicleColliders");
        LayerMask.SetLayerName(CarOnWorld, "CarOnWorld");

        // a rider sits inside his bike's body: his ragdoll and hit zones must not shove it (nor any bike) around
        Physics.IgnoreLayerCollision(Ragdoll, MeleeTarget);
    }

    public static int Mask(params int[] layers)
    {
        int mask = 0;
        foreach (int layer in layers) mask |= 1 << layer;
        return mask;
    }
}
