// Stand-in for NGUI (Tasharen Entertainment): EventDelegate, a script's method named in the inspector, called by reflection.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate()
    {
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    // Calls target.methodName() (public or not, no parameters); nothing if the target is gone.
    public void Execute()
    {
        if (target == null || string.IsNullOrEmpty(methodName))
            return;
        MethodInfo method = target.GetType().GetMethod(methodName,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
        if (method == null)
        {
            Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName + "()");
            return;
        }
        method.Invoke(target, null);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        foreach (EventDelegate del in new List<EventDelegate>(list))
            del.Execute();
    }
}
