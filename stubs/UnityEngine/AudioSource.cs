// Stand-in for Unity 4's UnityEngine: AudioSource, AudioClip and AudioListener (nothing is heard; the state is kept).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float minDistance = 1f;
        public float dopplerLevel = 1f;

        // Runtime state: a copy made by Instantiate is silent.
        [System.NonSerialized] bool playing;
        [System.NonSerialized] float startTime;

        // Play makes it play until Stop; a clip with a length ends it that long (scaled time) after Play unless it loops.
        public bool isPlaying
        {
            get
            {
                if (!playing)
                {
                    return false;
                }
                return loop || clip == null || clip.length <= 0f || Time.time < startTime + clip.length;
            }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class AudioClip : Object
    {
        // Seconds. Settable here so that the host can make clips (Unity reads it from the sound file).
        public float length;
    }

    public class AudioListener : Behaviour
    {
    }
}
