// A level's ground: the EasyRoads3D road (its surface on the "road" layer, piece by piece between its markers), the
// `Markers` the AI's path and the traffic are laid along (children of Markers, in driving order; its nodeController
// takes them away at start, after the AI game controller has read them in Awake), the terrain on
// either side ("Terrain"), the sun, and the traffic manager with its lane markers.
using UnityEngine;

public static class Road
{
    public const float Width = 24f;           // four lanes of 6 m
    public const float MarkerSpacing = 100f;
    public const int MarkerCount = 31;        // 3 km

    // The road's centre line at a distance along it: it winds gently from side to side.
    public static Vector3 Centre(float z, float bend)
    {
        return new Vector3(bend * Mathf.Sin(z / 500f), 0f, z);
    }

    // The way the road heads at a distance along it (from its centre line there to a metre further on).
    public static Quaternion Heading(float z, float bend)
    {
        return Quaternion.LookRotation(Centre(z + 1f, bend) - Centre(z, bend));
    }

    // How far right of the centre line lane i of the four (from the left) is: its middle, 9 m and 3 m either side.
    public static float Lane(int i)
    {
        return -9f + 6f * i;
    }

    public static void Build(bool snowy, float bend)
    {
        GameObject road = Scenes.Obj(snowy ? "SnowyRoad" : "DesertRoad");
        Scenes.Add<RoadObjectScript>(road, r => r.roadWidth = Width);

        GameObject markers = Scenes.Obj("Markers", road);
        for (int i = 0; i < MarkerCount; i++)
        {
            Scenes.Obj("Marker" + i, markers, Centre(i * MarkerSpacing, bend));
        }
        Serialized.Add<nodeController>(markers, n => n.DebugShowNodes = false);   // the markers go at start, once read
        for (int i = 0; i + 1 < MarkerCount; i++)
        {
            Vector3 from = Centre(i * MarkerSpacing, bend);
            Vector3 to = Centre((i + 1) * MarkerSpacing, bend);
            GameObject piece = Scenes.Obj("RoadPiece" + i, road, (from + to) / 2f + new Vector3(0f, -0.5f, 0f));
            piece.layer = ProjectSettings.Road;
            Scenes.Add<BoxCollider>(piece, c => c.size = new Vector3(Mathf.Abs(to.x - from.x) + Width, 1f, MarkerSpacing));
            if (snowy) Scenes.Add<TAGSubstanceSnowyRoad>(piece); else Scenes.Add<TAGSubstanceDirtyRoad>(piece);
        }

        GameObject terrain = Scenes.Obj("Terrain", null, new Vector3(0f, -1.05f, MarkerSpacing * (MarkerCount - 1) / 2f));
        terrain.layer = ProjectSettings.Terrain;
        Scenes.Add<Terrain>(terrain);
        Scenes.Add<BoxCollider>(terrain, c => c.size = new Vector3(1000f, 2f, MarkerSpacing * (MarkerCount + 1)));
        if (snowy) Scenes.Add<TAGSubstanceSnowyTerrain>(terrain); else Scenes.Add<TAGSubstanceDesertTerrain>(terrain);

        GameObject sun = Scenes.Obj("Directional Light");
        sun.transform.rotation = Quaternion.Euler(50f, -30f, 0f);
        Scenes.Add<Light>(sun, l => l.intensity = snowy ? 0.6f : 1f);

        TrafficManager(bend);
    }

    // The traffic manager: its settings (the overseer changes them per level), the lane markers between the path's
    // first two nodes (right lanes 3 m and 9 m right of the centre, the left ones mirror them), and the car storm
    // cloud. The pool of traffic cars is the cars' business (vehiclesPool, vehiclesPoolCount), and so is the Edy's car
    // that drives in the level on its own.
    static void TrafficManager(float bend)
    {
        GameObject manager = Scenes.Obj("RRTrafficManager");
        Vector3 centre = Centre(MarkerSpacing + 2f, bend);
        Quaternion along = Heading(MarkerSpacing + 2f, bend);
        GameObject[] right = new GameObject[2];
        GameObject[] left = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            right[i] = Scenes.Obj("RightLane" + (i + 1), manager, centre + along * new Vector3(3f + 6f * i, 0f, 0f));
            left[i] = Scenes.Obj("LeftLane" + (i + 1), manager, centre + along * new Vector3(-3f - 6f * i, 0f, 0f));
            right[i].transform.rotation = along;
            left[i].transform.rotation = along * Quaternion.Euler(0f, 180f, 0f);
        }
        GameObject cloud = Scenes.Obj("CarStormCloud", manager, centre + new Vector3(0f, 45f, 0f));
        ParticleSystem cloudEffect = Scenes.Add<ParticleSystem>(cloud);
        cloud.SetActive(false);

        Serialized.Add<TrafficControllerScript2>(manager, t =>
        {
            t.trafficDensity = TrafficControllerScript2.TrafficDensity.Medium;
            t.trafficDirection = TrafficControllerScript2.TrafficDirection.NormalFlow;
            t.trafficMaxSpeed = 40f;
            t.rightSideLanePositions = right;
            t.leftSideLanePositions = left;
            t.VehicleLayers = ProjectSettings.Mask(ProjectSettings.VehicleColliders);
            t.GroundLayers = ProjectSettings.Mask(ProjectSettings.Road, ProjectSettings.Terrain);
            t.CarStormCloudEffect = cloudEffect;
            t.vehiclesPool = TrafficCars.Prefabs();
            t.vehiclesPoolCount = TrafficCars.PoolCounts();
        });
        TrafficCars.EdysCoupe(bend);
    }
}
