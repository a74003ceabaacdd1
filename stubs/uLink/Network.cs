// Stand-in for uLink (MuchDifferent): the networking server's static API; it sends nothing, and the host raises the
// connections and disconnections.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace uLink
{
    // The network emulation settings (bandwidth in kB/s, chances 0..1, latencies in seconds); stored only.
    public class NetworkEmulation
    {
        public float maxBandwidth;
        public float chanceOfLoss;
        public float chanceOfDuplicates;
        public float minLatency;
        public float maxLatency;
    }

    public struct NetworkPlayer
    {
        public readonly int id;

        public NetworkPlayer(int id)
        {
            this.id = id;
        }

        public static NetworkPlayer server
        {
            get { return new NetworkPlayer(0); }
        }

        public override string ToString()
        {
            return id.ToString();
        }
    }

    public struct NetworkGroup
    {
        public static NetworkGroup unassigned
        {
            get { return new NetworkGroup(); }
        }
    }

    public static class Network
    {
        public static NetworkEmulation emulation = new NetworkEmulation();

        static int lastPlayerId;

        // The ids of the clients connected now.
        static readonly List<int> connected = new List<int>();

        // What each client owns (his objects from Instantiate), by player id.
        static readonly List<KeyValuePair<int, GameObject>> owned = new List<KeyValuePair<int, GameObject>>();

        // Instantiates the owner's prefab, loaded from Resources, at the position (no proxies: nothing is sent).
        public static GameObject Instantiate(NetworkPlayer owner, string proxyPrefab, string ownerPrefab,
            string creatorPrefab, Vector3 position, Quaternion rotation, NetworkGroup group, params object[] initialData)
        {
            Object prefab = Resources.Load(ownerPrefab, typeof(GameObject));
            GameObject instance = Object.Instantiate(prefab, position, rotation) as GameObject;
            owned.Add(new KeyValuePair<int, GameObject>(owner.id, instance));
            return instance;
        }

        // ---- host side (not uLink API) ----

        // A client connects: every live script gets uLink_OnPlayerConnected(player), as the uLink server sends it.
        public static NetworkPlayer HostConnectPlayer()
        {
            NetworkPlayer player = new NetworkPlayer(++lastPlayerId);
            connected.Add(player.id);
            Engine.SendToAll("uLink_OnPlayerConnected", player);
            return player;
        }

        // The client that connected n-th disconnects: every live script gets uLink_OnPlayerDisconnected(player), and
        // the objects he owned (the owner's, which stand for the client's) go with him. False, and nothing raised, when
        // he is not connected (never was, or already left), as uLink raises it only for a connected player.
        public static bool HostDisconnectPlayer(int id)
        {
            if (!connected.Remove(id))
            {
                return false;
            }
            Engine.SendToAll("uLink_OnPlayerDisconnected", new NetworkPlayer(id));
            foreach (KeyValuePair<int, GameObject> o in owned.FindAll(o => o.Key == id))
            {
                Object.Destroy(o.Value);
            }
            owned.RemoveAll(o => o.Key == id);
            return true;
        }

        [ModuleInitializer]
        internal static void RegisterReset()
        {
            Engine.ResetHooks.Add(() =>
            {
                emulation = new NetworkEmulation();
                lastPlayerId = 0;
                owned.Clear();
                connected.Clear();
            });
        }
    }
}
