// Stand-in for UnityEngine.Time (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>
    /// The player's clock: a fixed frame step of 1 / Application.targetFrameRate, scaled by
    /// timeScale; during FixedUpdate deltaTime is the fixed step.
    /// </summary>
    public static class Time
    {
        internal static double scaledTime;
        internal static double unscaledTimeValue;
        internal static double fixedTimeValue;
        internal static float frameDelta;
        internal static float unscaledFrameDelta;
        internal static bool inFixedStep;

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        public static float unscaledDeltaTime
        {
            get { return unscaledFrameDelta; }
        }

        public static float time
        {
            get { return inFixedStep ? (float)fixedTimeValue : (float)scaledTime; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledTimeValue; }
        }

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            scaledTime = 0;
            unscaledTimeValue = 0;
            fixedTimeValue = 0;
            frameDelta = 0f;
            unscaledFrameDelta = 0f;
            inFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
