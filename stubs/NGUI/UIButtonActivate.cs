// Stand-in for NGUI (Tasharen Entertainment): UIButtonActivate, which on a click activates or deactivates a target (opens or closes a sub-menu).
using UnityEngine;

public class UIButtonActivate : MonoBehaviour
{
    public GameObject target;
    public bool state = true;

    void OnClick()
    {
        if (target != null)
            target.SetActive(state);
    }
}
