// Stand-in for UnityEngine.Time: the frame clock that EngineLoop advances.
namespace UnityEngine
{
    public static class Time
    {
        private static float s_timeScale = 1f;
        private static double s_time;

        public static float time
        {
            get { return (float)s_time; }
        }

        /// <summary>
        /// Unlike Unity, which returns fixedDeltaTime inside FixedUpdate, this always gives the
        /// last frame's scaled step.
        /// </summary>
        public static float deltaTime { get; private set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float unscaled)
        {
            deltaTime = unscaled * s_timeScale;
            s_time += (double)unscaled * s_timeScale;
        }

        internal static void ResetClock()
        {
            s_time = 0;
            deltaTime = 0f;
            s_timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
