// Stand-in for NGUI (Tasharen Entertainment): UICamera, the UI's event sender; holds the selected (keyboard/pad focus) object.
using System.Runtime.CompilerServices;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject selectedObject;

    // Host side (not NGUI API): a click on the object, sent as NGUI's UICamera sends it: SendMessage("OnClick").
    public static void HostClick(GameObject target)
    {
        target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
    }

    [ModuleInitializer]
    internal static void RegisterReset()
    {
        Engine.ResetHooks.Add(() => selectedObject = null);
    }
}
