// Stand-in for Unity 4's UnityEngine: ParticleSystem (whether it plays; no particles).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        // Runtime state: a copy made by Instantiate is stopped.
        [System.NonSerialized] bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
