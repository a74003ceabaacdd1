// Stand-in for Unity 4's UnityEngine: Light and LensFlare (plain holders of the values the game fades).
namespace UnityEngine
{
    public class Light : Behaviour
    {
        [SerializeField] float lightIntensity = 1f;

        // Unity 4 keeps a light's intensity between 0 and 8.
        public float intensity
        {
            get { return lightIntensity; }
            set { lightIntensity = Mathf.Clamp(value, 0f, 8f); }
        }

        public Color color = Color.white;
        public float range = 10f;
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1f;
        public Color color = Color.white;
    }
}
