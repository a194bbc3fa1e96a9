// Part of the stand-in for the Unity engine: the engine's random number generator (xorshift128).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static uint s_uX;
        private static uint s_uY;
        private static uint s_uZ;
        private static uint s_uW;
        private static int s_iSeed;

        static Random()
        {
            InitState(Environment.TickCount ^ Guid.NewGuid().GetHashCode());
        }

        // Seeds the four words from one int, so the same seed gives the same sequence.
        public static void InitState(int seed)
        {
            s_iSeed = seed;
            s_uX = (uint)seed;
            s_uY = s_uX * 1812433253u + 1u;
            s_uZ = s_uY * 1812433253u + 1u;
            s_uW = s_uZ * 1812433253u + 1u;
        }

        private static uint NextUInt()
        {
            uint t = s_uX ^ (s_uX << 11);
            s_uX = s_uY;
            s_uY = s_uZ;
            s_uZ = s_uW;
            s_uW = s_uW ^ (s_uW >> 19) ^ t ^ (t >> 8);
            return s_uW;
        }

        // A float in [0, 1], both ends included.
        public static float value
        {
            get { return (NextUInt() & 0x7FFFFFu) / (float)0x7FFFFF; }
        }

        // min included, max excluded; when max < min the result lies in (max, min].
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            if (max > min)
            {
                return min + (int)(NextUInt() % (uint)(max - min));
            }
            return min - (int)(NextUInt() % (uint)(min - max));
        }

        // min and max both included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float fZ = Range(-1f, 1f);
                double dAngle = value * 2.0 * Math.PI;
                float fR = (float)Math.Sqrt(Math.Max(0f, 1f - fZ * fZ));
                return new Vector3(fR * (float)Math.Cos(dAngle), fR * (float)Math.Sin(dAngle), fZ);
            }
        }
    }
}
