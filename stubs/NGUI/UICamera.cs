// Stand-in for NGUI (Tasharen Entertainment): UICamera, the UI's event sender; holds the selected (keyboard/pad focus) object.
using System.Runtime.CompilerServices;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject selectedObject;

    [ModuleInitializer]
    internal static void RegisterReset()
    {
        Engine.ResetHooks.Add(() => selectedObject = null);
    }
}
