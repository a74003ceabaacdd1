// Stand-in for Unity 4's UnityEngine: RuntimeAnimatorController as a placeholder for the animation asset
// (trigger name -> clip), AnimationClip (name, length, events) and AnimationEvent.
using System.Collections.Generic;

namespace UnityEngine
{
    // The host (the example's prefab builder) fills it; prefabs and their copies share it by reference.
    public class RuntimeAnimatorController : Object
    {
        readonly Dictionary<string, AnimationClip> clipsByTrigger = new Dictionary<string, AnimationClip>();

        // Host API (not Unity's): SetTrigger(trigger) plays a new clip made of these.
        public AnimationClip AddClip(string trigger, string clipName, float length, params AnimationEvent[] events)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = clipName;
            clip.length = length;
            foreach (AnimationEvent animationEvent in events)
            {
                clip.AddEvent(animationEvent);
            }
            return AddClip(trigger, clip);
        }

        // Host API (not Unity's): SetTrigger(trigger) plays this clip (one clip may serve several triggers).
        public AnimationClip AddClip(string trigger, AnimationClip clip)
        {
            clipsByTrigger[trigger] = clip;
            return clip;
        }

        internal AnimationClip ClipForTrigger(string trigger)
        {
            AnimationClip clip;
            return clipsByTrigger.TryGetValue(trigger, out clip) ? clip : null;
        }
    }

    public class AnimationClip : Object
    {
        // Seconds. Settable here so that the host can make clips (Unity reads it from the asset).
        public float length;

        // Sorted by time.
        public AnimationEvent[] events = new AnimationEvent[0];

        public void AddEvent(AnimationEvent animationEvent)
        {
            List<AnimationEvent> all = new List<AnimationEvent>(events);
            int index = all.FindLastIndex(e => e.time <= animationEvent.time) + 1;
            all.Insert(index, animationEvent);
            events = all.ToArray();
        }
    }

    // Sent to the Animator's GameObject by SendMessage(functionName) when the clip passes its time.
    public class AnimationEvent
    {
        public float time;
        public string functionName;

        public AnimationEvent()
        {
        }

        // Not Unity's: a short way for the host to write an event.
        public AnimationEvent(float time, string functionName)
        {
            this.time = time;
            this.functionName = functionName;
        }
    }
}
