// Stand-in for uLink (MuchDifferent): uLink.NetworkView; an RPC is not sent, it is recorded for the host to read.
using System.Collections.Generic;

namespace uLink
{
    public class NetworkView : UnityEngine.MonoBehaviour
    {
        // One RPC the game asked for.
        public class RpcCall
        {
            public string name;
            public NetworkPlayer target;
            public object[] args;

            public override string ToString()
            {
                return name + " -> " + target + " (" + string.Join(", ", args) + ")";
            }
        }

        // Host side (not uLink API): every RPC of this view, oldest first.
        public readonly List<RpcCall> rpcCalls = new List<RpcCall>();

        public void RPC(string rpcName, NetworkPlayer target, params object[] args)
        {
            rpcCalls.Add(new RpcCall { name = rpcName, target = target, args = args });
        }
    }
}
