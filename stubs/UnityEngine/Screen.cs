// Stand-in for the Unity engine's device classes: Screen (a size the player sets), SystemInfo,
// Handheld, Cursor, Profiler. They keep their values and drive no device.
using System;

namespace UnityEngine
{

    public static class Screen
    {
        /// <summary>
        /// Settable here, while Unity's Screen.width and height are read-only.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 160f;
        public static bool fullScreen { get; set; }
        public static bool showCursor { get; set; } = true;
        /// <summary>
        /// Sizes change at once here, while Unity applies a resolution switch only after the
        /// current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; fullScreen = fullscreen; }
        /// <summary>
        /// The refresh rate is ignored.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen, int preferredRefreshRate) => SetResolution(w, h, fullscreen);
    }


    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; } = "0000000000000000";
        public static string deviceName => Environment.MachineName;
        public static string deviceModel { get; set; } = "PC";
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static int processorCount => Environment.ProcessorCount;
        public static string processorType => "CPU";
        /// <summary>
        /// Fixed values here, where Unity reports the device's real memory and graphics hardware.
        /// </summary>
        public static int systemMemorySize => 4096;
        public static int graphicsMemorySize => 1024;
        public static string graphicsDeviceName => "None";
        public static string graphicsDeviceVendor => "None";
        public static string graphicsDeviceVersion => "None";
        public static int graphicsDeviceID => 0;
        public static int graphicsShaderLevel => 30;
        public static int graphicsPixelFillrate => -1;
        public static bool supportsVertexPrograms => true;
        public static bool supportsImageEffects => true;
        public static bool supportsRenderTextures => true;
        public static bool supportsShadows => true;
        public static bool supportsVibration => false;
        public static bool supportsGyroscope => false;
        public static bool supportsAccelerometer => false;
        public static bool supportsLocationService => false;
        public static int maxTextureSize => 4096;
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;
    }

    public static class Handheld
    {
        public static void Vibrate() { }
        public static void PlayFullScreenMovie(string path) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
        public static bool use32BitDisplayBuffer { get; set; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Profiler
    {
        public static bool enabled { get; set; }
        public static uint usedHeapSize => (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue);
        public static void BeginSample(string name) { }
        public static void EndSample() { }
    }
}
