// Stand-in for Unity 4's UnityEngine: MonoBehaviour (coroutines, print).
using System;
using System.Collections;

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
            return Coroutine.Start(this, routine);
        }

        public void StopAllCoroutines()
        {
            Coroutine.StopWhere(c => c.owner == this);
        }
    }
}
