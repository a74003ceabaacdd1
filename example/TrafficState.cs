// What the example's `print traffic` reports: the traffic manager's cars as the editor would see them while playing
// (which lane each car on the road keeps, where it is from player 1's bike, how fast it goes, how far it heads off him
// when the cars are after the players, its broken panels), how
// many wait in the pool, the road nodes the cars may be in, the loose debris and the car storm cloud; and any Edy's car.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static GameState;

public static class TrafficState
{
    public static string Traffic()
    {
        TrafficControllerScript2 traffic = TrafficControllerScript2.trafficControllerScript2;
        if (traffic == null) return "no traffic manager";
        ActorReferencesScript player = SceneControllerScript.sceneControllerScript.playerActors[0];
        Vector2 bikePlace = RoadPlace(player.myBikeScript.transform.position);
        List<string> lines = new List<string>();
        List<string> edysCars = new List<string>();
        int pooled = 0;
        for (int i = 0; i < traffic.listOfAllActiveVehicles.Count; i++)
        {
            GameObject car = traffic.listOfAllActiveVehicles[i];
            UnityCarAIControlScript ai = car.GetComponent<Car>().carAIScript;
            if (!ai.isOnTrack)
            {
                pooled++;
                continue;
            }
            lines.Add("\n  car" + i + " " + car.name.Replace("(Clone)", "")
                + Driving(ai.laneDistanceFromRoadCenter, ai.driveCourseBackwards, car.transform, bikePlace, ai.roadNodeInFrontOfBikeIndex)
                + (traffic.doVehiclesTargetThePlayer ? " heading " + F1(Off(car.transform, player.myBikeScript.transform.position)) + "° off player 1" : "") + Panels(car));
        }
        foreach (EdysVehicleAIControlScript edys in Object.FindObjectsOfType<EdysVehicleAIControlScript>())
        {
            edysCars.Add("\n  Edy's " + edys.name.Replace("(Clone)", "")
                + Driving(edys.laneDistanceFromRoadCenter, edys.driveCourseBackwards, edys.transform, bikePlace, edys.roadNodeInFrontOfBikeIndex)
                + " colour " + Colour(edys.GetComponentInChildren<Renderer>().material.color));
        }
        List<string> debris = traffic.activeCarMeshList.Where(d => d != null && d.activeInHierarchy && d.transform.parent == null)
            .Select(d => d.name + Where(d.transform, bikePlace) + " velocity " + P1(d.rigidbody.velocity)).ToList();
        Transform cloud = traffic.CarStormCloudEffect.transform;
        return (lines.Count + pooled) + " cars: " + lines.Count + " on the road, " + pooled + " in the pool; player node "
            + player.AIBikeControllerScript.roadNodeInFrontOfBikeIndex + Side(bikePlace) + ", cars kept between nodes "
            + TrafficControllerScript2.earliestAllowedVehicleIndex + " and " + TrafficControllerScript2.furthestAllowedVehicleIndex + "; "
            + traffic.trafficDirection + " " + traffic.trafficDensity + "; debris queued " + traffic.activeCarMeshList.Count + ", loose "
            + debris.Count + (debris.Count > 0 ? ": " + string.Join(", ", debris) : "")
            + "; cloud " + (cloud.gameObject.activeInHierarchy ? "raining" + Where(cloud, bikePlace) : "off") + string.Concat(lines) + string.Concat(edysCars);
    }

    // A car's lane (right or left of the centre line, how far), which way it drives, where it is from the bike, its speed
    // and the road node ahead of it.
    static string Driving(float lane, bool backwards, Transform t, Vector2 bikePlace, int node)
    {
        return " lane " + (lane > 0f ? "right " : "left ") + F1(Mathf.Abs(lane)) + (backwards ? " oncoming" : " race direction")
            + Where(t, bikePlace) + " speed " + F1(Speed(t)) + " node " + node;
    }

    // Where it is on the road from the bike (the bike's RoadPlace): ahead (or behind) along the road, and its own place
    // right (or left) of the road's centre line; and how high above the road if it is off the ground.
    static string Where(Transform t, Vector2 bikePlace)
    {
        Vector2 place = RoadPlace(t.position);
        float ahead = place.x - bikePlace.x;
        return (ahead >= 0f ? " ahead " : " behind ") + F1(Mathf.Abs(ahead)) + Side(place) + (t.position.y >= 2f ? " above " + F1(t.position.y) : "");
    }

    // How far (degrees) the car's heading is turned from the way to a point.
    static float Off(Transform t, Vector3 p)
    {
        Vector3 to = p - t.position;
        to.y = 0f;
        return Vector3.Angle(new Vector3(t.forward.x, 0f, t.forward.z), to);
    }

    static string Side(Vector2 place)
    {
        return (place.y >= 0f ? " at right " : " at left ") + F1(Mathf.Abs(place.y));
    }

    // How far along the AI path (the road's centre line) the point is, and how far right (negative: left) of it.
    static Vector2 RoadPlace(Vector3 p)
    {
        List<Vector3> markers = AIGameController.AIGameControllerScript.AIPathingRoadMarkers;
        Vector2 best = Vector2.zero;
        float bestDistance = float.MaxValue, along = 0f;
        for (int i = 0; i + 1 < markers.Count; i++)
        {
            Vector3 a = markers[i], segment = markers[i + 1] - a;
            segment.y = 0f;
            Vector3 toP = p - a;
            toP.y = 0f;
            float length = segment.magnitude;
            float s = Mathf.Clamp(Vector3.Dot(toP, segment) / length, 0f, length);
            Vector3 side = toP - segment / length * s;
            if (side.magnitude < bestDistance)
            {
                bestDistance = side.magnitude;
                best = new Vector2(along + s, Vector3.Dot(side, Vector3.Cross(Vector3.up, segment / length)));
            }
            along += length;
        }
        return best;
    }

    // Along its heading (negative backwards).
    static float Speed(Transform t)
    {
        return t.InverseTransformDirection(t.rigidbody.velocity).z;
    }

    // The panels that are not whole: their HP and whether the damaged mesh shows or fell off; what they revealed.
    static string Panels(GameObject car)
    {
        List<string> broken = new List<string>();
        HealthScriptCarPart[] parts = car.GetComponentsInChildren<HealthScriptCarPart>(true);
        foreach (HealthScriptCarPart part in parts)
        {
            if (part.GetCurrentHP() >= part.GetMaxHP()) continue;
            string state = part.damagedMesh.transform.parent == null ? " fell off" : part.damagedMesh.renderer.enabled ? " damaged" : "";
            broken.Add(part.transform.parent.name + " " + F1(part.GetCurrentHP()) + state);
        }
        IEnumerable<string> shown = parts.SelectMany(p => p.gameObjectsToActivateWhenMeshFallsOff)
            .Where(g => g.activeSelf).Select(g => g.name);
        return (broken.Count == 0 ? "" : " panels " + string.Join(", ", broken)) + (shown.Any() ? " showing " + string.Join(" ", shown) : "");
    }

    static string Colour(Color c)
    {
        return "(" + F1(c.r) + ", " + F1(c.g) + ", " + F1(c.b) + ")";
    }
}
