// Stand-in for Unity 4's UnityEngine: Random (over System.Random, seeded the same at each start).
using System;

namespace UnityEngine
{
    public static class Random
    {
        // Not Unity: the seed the stand-in starts from and goes back to on Engine.Reset, so runs repeat.
        internal const int DefaultSeed = 0;

        static System.Random s_Rng = new System.Random(DefaultSeed);

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterResetHook()
        {
            Engine.ResetHooks.Add(() => Reseed(DefaultSeed));
        }

        // Not Unity: starts the generator again from the given seed.
        internal static void Reseed(int newSeed)
        {
            s_Rng = new System.Random(newSeed);
        }

        // 0..1, both ends included.
        public static float value
        {
            get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); }
        }

        // Float range: max included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // Int range: max excluded; min when max <= min.
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return s_Rng.Next(min, max);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f)
                    {
                        return v;
                    }
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = insideUnitSphere;
                    float sq = v.sqrMagnitude;
                    if (sq > 1e-6f)
                    {
                        return v / (float)Math.Sqrt(sq);
                    }
                }
            }
        }
    }
}
