// Stand-in for UnityEngine.Time: advanced by Engine.Step with a fixed step.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        internal static double unscaledTimeD;

        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }

        public static float smoothDeltaTime
        {
            // Plain deltaTime here; Unity's value is smoothed over recent frames.
            get { return deltaTime; }
        }

        public static float time
        {
            get { return (float)timeD; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledTimeD; }
        }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            unscaledTimeD += step;
            timeD += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            timeD = 0;
            unscaledTimeD = 0;
            timeScale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
        }
    }
}
