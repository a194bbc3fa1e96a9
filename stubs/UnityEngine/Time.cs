// Part of the stand-in for the Unity engine: frame time, advanced by the EngineLoop
// (game time by a fixed step a frame, real time from a clock).
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        private static Stopwatch s_stopwatch = Stopwatch.StartNew();
        private static float s_fTime;
        private static float s_fDeltaTime;
        private static float s_fUnscaledTime;
        private static int s_iFrameCount;

        public static float time { get { return s_fTime; } }
        public static float deltaTime { get { return s_fDeltaTime; } }
        public static float unscaledTime { get { return s_fUnscaledTime; } }
        public static int frameCount { get { return s_iFrameCount; } }

        public static float realtimeSinceStartup
        {
            get { return (float)s_stopwatch.Elapsed.TotalSeconds; }
        }

        internal static void AdvanceFrame(float frameDelta)
        {
            s_iFrameCount++;
            s_fUnscaledTime += frameDelta;
            s_fDeltaTime = frameDelta;
            s_fTime += s_fDeltaTime;
        }

        internal static void ResetTime()
        {
            s_fTime = 0f;
            s_fDeltaTime = 0f;
            s_fUnscaledTime = 0f;
            s_iFrameCount = 0;
        }
    }
}
