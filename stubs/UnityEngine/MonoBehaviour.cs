// Stand-in for Unity 4's UnityEngine: MonoBehaviour (coroutines, Invoke, print).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;    // Awake has run
        internal bool live;      // OnEnable has run and OnDisable has not
        internal bool started;   // Start has run
        internal bool queued;    // waits for the end of Engine.Build

        internal override void EnabledChanged()
        {
            if (enabled)
            {
                if (awoken)
                {
                    Engine.Activate(this);
                }
            }
            else
            {
                Engine.Deactivate(this);
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutine.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Engine.FindMethod(GetType(), methodName);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
            return Coroutine.Start(this, (IEnumerator)method.Invoke(this, args), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutine.StopWhere(c => c.owner == this && c.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Coroutine.StopWhere(c => c.owner == this);
        }

        // ---- Invoke (scaled time; runs on disabled scripts too, as Unity) ----

        sealed class PendingInvoke
        {
            public MonoBehaviour owner;
            public string methodName;
            public double time;
            public float repeatRate;
        }

        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new PendingInvoke { owner = this, methodName = methodName, time = Time.now + time, repeatRate = repeatRate });
        }

        public void CancelInvoke()
        {
            invokes.RemoveAll(i => i.owner == this);
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(i => i.owner == this && i.methodName == methodName);
        }

        public bool IsInvoking()
        {
            return invokes.Exists(i => i.owner == this);
        }

        public bool IsInvoking(string methodName)
        {
            return invokes.Exists(i => i.owner == this && i.methodName == methodName);
        }

        internal static void RunDueInvokes()
        {
            foreach (PendingInvoke i in invokes.ToArray())
            {
                if (!i.owner)
                {
                    invokes.Remove(i);
                    continue;
                }
                if (Time.now < i.time || !invokes.Contains(i))
                {
                    continue;
                }
                if (i.repeatRate > 0f)
                {
                    i.time += i.repeatRate;
                }
                else
                {
                    invokes.Remove(i);
                }
                Engine.Call(i.owner, Engine.FindMethod(i.owner.GetType(), i.methodName), null);
            }
        }

        internal static void ClearInvokes()
        {
            invokes.Clear();
        }
    }
}
