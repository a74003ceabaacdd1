// Stand-in for Unity 4's UnityEngine: coroutines and yield instructions (YieldInstruction, Coroutine,
// WaitForSeconds, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    // A running coroutine. Resumed after Update once its current yield is done (see Engine.Frame).
    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal MonoBehaviour owner;
        IEnumerator routine;
        object waitFor;
        double resumeTime;
        int yieldFrame;
        bool done;
        Coroutine waiting;   // the coroutine that yielded this one

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            running.Add(c);
            c.Step();
            return c;
        }

        void Step()
        {
            object current;
            try
            {
                if (!routine.MoveNext())
                {
                    Finish(true);
                    return;
                }
                current = routine.Current;
            }
            catch (Exception e)
            {
                Engine.LogException(e);
                Finish(false);
                return;
            }
            waitFor = current;
            yieldFrame = Time.frameCount;
            if (current is WaitForSeconds)
            {
                resumeTime = Time.now + ((WaitForSeconds)current).seconds;
            }
            Coroutine inner = current as Coroutine;
            if (inner != null)
            {
                if (inner.done)
                {
                    waitFor = null;
                }
                else
                {
                    inner.waiting = this;
                }
            }
        }

        void Finish(bool resumeWaiting)
        {
            done = true;
            running.Remove(this);
            if (resumeWaiting && waiting != null && !waiting.done)
            {
                waiting.Step();
            }
        }

        bool IsDue()
        {
            if (waitFor is Coroutine)
            {
                return false;
            }
            if (waitFor is AsyncOperation)
            {
                return ((AsyncOperation)waitFor).isDone;
            }
            return Time.frameCount > yieldFrame && (!(waitFor is WaitForSeconds) || Time.now >= resumeTime);
        }

        internal static void RunDue()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.done && c.owner && c.IsDue())
                {
                    c.Step();
                }
            }
        }

        internal static void StopWhere(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running.FindAll(match))
            {
                c.Finish(false);
            }
        }

        internal static void Clear()
        {
            running.Clear();
        }
    }
}
