// Stand-in for uLink (MuchDifferent): uLink.MonoBehaviour, a script whose networkView is uLink's.
namespace uLink
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        // uLink's view of this object, added on first use (the prefab would hold one).
        public NetworkView networkView
        {
            get
            {
                NetworkView view = GetComponent<NetworkView>();
                if (view == null)
                    view = gameObject.AddComponent<NetworkView>();
                return view;
            }
        }
    }
}
