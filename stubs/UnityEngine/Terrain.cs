// Stand-in for Unity 4's UnityEngine: Terrain (the draw distances the quality settings change).
namespace UnityEngine
{
    public class Terrain : Behaviour
    {
        public float basemapDistance = 1000f;
        public float detailObjectDistance = 80f;
        public float treeBillboardDistance = 50f;

        // The first enabled terrain in the scene.
        public static Terrain activeTerrain
        {
            get
            {
                foreach (Terrain terrain in FindObjectsOfType<Terrain>())
                {
                    if (terrain.enabled)
                    {
                        return terrain;
                    }
                }
                return null;
            }
        }
    }
}
