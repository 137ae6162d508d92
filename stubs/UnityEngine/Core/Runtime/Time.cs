// Stand-in for the Unity engine (not rebuilt): Time, advanced by a fixed step each frame (repeatable runs).
namespace UnityEngine
{
    public static class Time
    {
        static double s_Time, s_Unscaled;
        static float s_TimeScale = 1f;

        public static float time => (float)s_Time;
        public static float unscaledTime => (float)s_Unscaled;
        /// <summary>
        /// Fixed-step time here, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_Unscaled;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Unity smooths this; here it equals deltaTime.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static int frameCount { get; private set; }
        public static float timeScale { get => s_TimeScale; set => s_TimeScale = value < 0f ? 0f : value; }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * s_TimeScale;
            s_Unscaled += step;
            s_Time += deltaTime;
        }
        internal static void Reset()
        {
            s_Time = s_Unscaled = 0; s_TimeScale = 1f; frameCount = 0;
            deltaTime = unscaledDeltaTime = 0f;
        }
    }
}
