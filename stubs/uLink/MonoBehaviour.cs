// Stand-in for uLink (MuchDifferent): uLink.MonoBehaviour, a script whose networkView is uLink's.
namespace uLink
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        // uLink's view of this object (the prefab holds one).
        public NetworkView networkView
        {
            get { return GetComponent<NetworkView>(); }
        }
    }
}
