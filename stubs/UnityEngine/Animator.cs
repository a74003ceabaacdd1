// Stand-in for Unity 4's UnityEngine: Animator (plain: bool parameters are stored; a trigger that the placeholder
// controller maps plays that clip, whose events are sent to the GameObject) and AnimationInfo.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        // Parameters (triggers are bools until a clip takes them, as in Unity).
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        // Runtime state below: a copy made by Instantiate starts afresh.
        [System.NonSerialized] bool inPlayback;

        // The clip playing (null: none), how far it is, up to when its events were sent (-1: none yet),
        // and a count of the clips started (an event may start another clip, or the same one again).
        [System.NonSerialized] AnimationClip currentClip;
        [System.NonSerialized] float clipTime;
        [System.NonSerialized] float eventsSentUpTo;
        [System.NonSerialized] int clipsStarted;

        // Events within this much of the clip time count as reached (frame times add up in floats).
        const float TimeEpsilon = 1e-4f;

        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash = (hash ^ c) * 16777619;
            }
            return (int)hash;
        }

        public void SetTrigger(string name)
        {
            AnimationClip clip = runtimeAnimatorController != null ? runtimeAnimatorController.ClipForTrigger(name) : null;
            if (clip == null)
            {
                bools[name] = true;
                return;
            }
            bools[name] = false;
            currentClip = clip;
            clipTime = 0f;
            eventsSentUpTo = -1f;
            clipsStarted++;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        // Float parameters and the head's look-at only pose the model, which nothing here reads.
        public void SetFloat(string name, float value)
        {
        }

        public void SetLookAtPosition(Vector3 lookAtPosition)
        {
        }

        public void SetLookAtWeight(float weight)
        {
        }

        // Playback of a recording: the Animator stops advancing its clips.
        public void StartPlayback()
        {
            inPlayback = true;
        }

        // The clip playing on layer 0 (one entry, weight 1), or an empty array when none plays.
        public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex)
        {
            if (layerIndex != 0 || currentClip == null)
            {
                return new AnimationInfo[0];
            }
            return new AnimationInfo[] { new AnimationInfo(currentClip, 1f) };
        }

        // Moves the clip on by step seconds, sends the events it passes, and ends it at its length.
        void Advance(float step)
        {
            AnimationClip clip = currentClip;
            int run = clipsStarted;
            float from = eventsSentUpTo;
            clipTime += step;
            eventsSentUpTo = clipTime;

            foreach (AnimationEvent animationEvent in clip.events)
            {
                if (clipsStarted != run)
                {
                    return;
                }
                if (animationEvent.time > from + TimeEpsilon && animationEvent.time <= clipTime + TimeEpsilon)
                {
                    gameObject.SendMessage(animationEvent.functionName);
                }
            }

            if (clipsStarted == run && clipTime + TimeEpsilon >= clip.length)
            {
                currentClip = null;
            }
        }

        internal static void AdvanceAll(float deltaTime)
        {
            foreach (Animator animator in FindObjectsOfType<Animator>())
            {
                if (animator != null && animator.enabled && animator.gameObject.activeInHierarchy
                    && !animator.inPlayback && animator.currentClip != null)
                {
                    animator.Advance(deltaTime);
                }
            }
        }
    }

    public struct AnimationInfo
    {
        public AnimationClip clip { get; private set; }
        public float weight { get; private set; }

        internal AnimationInfo(AnimationClip clip, float weight)
        {
            this.clip = clip;
            this.weight = weight;
        }
    }
}
