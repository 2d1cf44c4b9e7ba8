// Stand-in for the Unity engine's Time: the game clock the host advances in frames of 1/50 s.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;          // scaled game time
        internal static double unscaledTimeD;  // unscaled game time (also the "real" time here)
        static float scale = 1f;

        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get { return (float)timeD; } }
        public static float realtimeSinceStartup { get { return (float)unscaledTimeD; } }
        internal static int frameCount;

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = 0.02f * scale;
            timeD += 0.02 * scale;
            unscaledTimeD += 0.02;
        }

        internal static void Reset()
        {
            timeD = 0; unscaledTimeD = 0; scale = 1f; frameCount = 0;
            deltaTime = 0f; fixedDeltaTime = 0.02f;
        }
    }
}
