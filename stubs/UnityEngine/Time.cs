// Stand-in for the Unity engine's UnityEngine.Time: advanced by the player loop once per frame.
namespace UnityEngine
{
    public class Time
    {
        static float s_TimeScale = 1f;
        internal static float s_FixedTime;
        internal static float s_LevelLoadTime;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeSinceLevelLoad => time - s_LevelLoadTime;
        public static float fixedTime => s_FixedTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int captureFramerate { get; set; }
        public static float timeScale
        {
            get => s_TimeScale;
            set { if (value < 0f) Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); else s_TimeScale = value; }
        }

        /// <summary>The next frame begins and lasts the given seconds (or 1/captureFramerate when that is set).</summary>
        internal static void BeginFrame(float seconds)
        {
            if (captureFramerate > 0) seconds = 1f / captureFramerate;
            if (seconds < 0f) seconds = 0f;
            frameCount++;
            unscaledDeltaTime = seconds;
            unscaledTime += seconds;
            // Advanced by the frame's seconds, captureFramerate step included, so it holds still
            // within a frame; Unity's realtimeSinceStartup reads the real clock on every call and
            // ignores captureFramerate.
            realtimeSinceStartup += seconds;
            deltaTime = Mathf.Min(seconds, maximumDeltaTime) * s_TimeScale;
            time += deltaTime;
            smoothDeltaTime = frameCount == 1 ? deltaTime : smoothDeltaTime + (deltaTime - smoothDeltaTime) * 0.2f;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = smoothDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0; s_FixedTime = 0f; s_LevelLoadTime = 0f; s_TimeScale = 1f; captureFramerate = 0;
        }
    }
}
