// The uLink network prototype as the level scenes hold it. The level's scene controller carries the online parts
// (SceneControllerScript.bikeOnlineSpawnPoints, isServer, isOnlineGame: all off in the shipped levels, the actors'
// InputManagerScript reads isServer), and ServerLogic reads its spawn points from that scene controller in Awake, so
// the server object is the scene controller object itself. When a player connects (the host raises it: `connect`),
// ServerLogic has uLink instantiate the `multiplayerTest/Pad@...` prefabs at the next online spawn point; uLink's
// stand-in instantiates the owner's one, Pad@Owner: the client's pad, whose InputSender sends the owner's GUI buttons
// and arrow axes to the server as RPCs (the stand-in records them). Pad@Proxy and Pad@Creator stay blank placeholders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static GameState;

public static class Online
{
    public const string PadOwner = "multiplayerTest/Pad@Owner";

    // Where the connecting players' pads appear: a row 10 m behind the players' start.
    public static GameObject[] SpawnPoints(GameObject controller, float bend)
    {
        GameObject parent = Scenes.Obj("OnlineSpawnPoints", controller);
        GameObject[] points = new GameObject[4];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = Scenes.Obj("OnlineSpawnPoint" + (i + 1), parent, Road.Centre(Road.MarkerSpacing, bend) + new Vector3(Road.Lane(i), 1f, 0f));
        }
        return points;
    }

    // The server's script on the scene controller object (after SceneControllerScript: it wakes first), and the
    // owner's pad prefab in Resources.
    public static void Server(GameObject controller)
    {
        Serialized.Add<ServerLogic>(controller);
        GameObject pad = new GameObject("Pad@Owner");
        Scenes.Add<uLink.NetworkView>(pad);
        Serialized.Add<InputSender>(pad);
        Engine.RegisterResource(PadOwner, Engine.Prefab(pad));
    }

    // `print network`: uLink's emulation settings, then each pad with where it is and the RPCs its view sent.
    public static string State()
    {
        uLink.NetworkEmulation e = uLink.Network.emulation;
        List<string> lines = new List<string>
        {
            "emulation bandwidth " + F(e.maxBandwidth) + " loss " + F(e.chanceOfLoss) + " duplicates " + F(e.chanceOfDuplicates)
                + " latency " + F(e.minLatency) + "-" + F(e.maxLatency),
        };
        foreach (InputSender pad in Object.FindObjectsOfType<InputSender>())
        {
            Vector3 p = pad.transform.position;
            IEnumerable<uLink.NetworkView.RpcCall> calls = pad.networkView.rpcCalls;
            lines.Add("\n  " + pad.name + " at " + P(p) + SpawnPointAt(p) + " rpcs " + calls.Count()
                + string.Concat(calls.Select(c => "\n    " + c)));
        }
        return string.Concat(lines);
    }

    // Which of the scene controller's online spawn points is at that position.
    static string SpawnPointAt(Vector3 position)
    {
        GameObject[] points = SceneControllerScript.sceneControllerScript ? SceneControllerScript.sceneControllerScript.bikeOnlineSpawnPoints : new GameObject[0];
        int i = System.Array.FindIndex(points, g => g != null && (g.transform.position - position).sqrMagnitude < 0.0001f);
        return i < 0 ? "" : " (spawn point " + i + ")";
    }
}
