// Stand-in for uLink (MuchDifferent): the networking server's static API; it sends nothing, and the host raises the connections.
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
        public readonly int id;

        public NetworkGroup(int id)
        {
            this.id = id;
        }

        public static NetworkGroup unassigned
        {
            get { return new NetworkGroup(0); }
        }
    }

    public static class Network
    {
        public static NetworkEmulation emulation = new NetworkEmulation();

        static int lastPlayerId;

        // Instantiates the owner's prefab, loaded from Resources, at the position (no proxies: nothing is sent).
        public static GameObject Instantiate(NetworkPlayer owner, string proxyPrefab, string ownerPrefab,
            string creatorPrefab, Vector3 position, Quaternion rotation, NetworkGroup group, params object[] initialData)
        {
            Object prefab = Resources.Load(ownerPrefab, typeof(GameObject));
            return Object.Instantiate(prefab, position, rotation) as GameObject;
        }

        // ---- host side (not uLink API) ----

        // A client connects: every live script gets uLink_OnPlayerConnected(player), as the uLink server sends it.
        public static NetworkPlayer HostConnectPlayer()
        {
            NetworkPlayer player = new NetworkPlayer(++lastPlayerId);
            Broadcast("uLink_OnPlayerConnected", player);
            return player;
        }

        public static void HostDisconnectPlayer(NetworkPlayer player)
        {
            Broadcast("uLink_OnPlayerDisconnected", player);
        }

        static void Broadcast(string message, NetworkPlayer player)
        {
            HashSet<GameObject> receivers = new HashSet<GameObject>();
            foreach (UnityEngine.MonoBehaviour script in Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
                receivers.Add(script.gameObject);
            foreach (GameObject go in receivers)
                go.SendMessage(message, player, SendMessageOptions.DontRequireReceiver);
        }

        [ModuleInitializer]
        internal static void RegisterReset()
        {
            Engine.ResetHooks.Add(() =>
            {
                emulation = new NetworkEmulation();
                lastPlayerId = 0;
            });
        }
    }
}
