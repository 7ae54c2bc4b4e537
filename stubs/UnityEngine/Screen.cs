// Stand-in for the Unity engine's device classes: Screen (a size the player sets), SystemInfo,
// Handheld, Cursor, Profiler, TouchScreenKeyboard. They keep their values and drive no device.
using System;

namespace UnityEngine
{
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
    public enum SleepTimeout { NeverSleep = -1, SystemSetting = -2 }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 160f;
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; } = (int)SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool showCursor { get; set; } = true;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static Resolution[] resolutions => new[] { currentResolution };
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; fullScreen = fullscreen; }
        public static void SetResolution(int w, int h, bool fullscreen, int preferredRefreshRate) => SetResolution(w, h, fullscreen);
    }

    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; } = "0000000000000000";
        public static string deviceName => Environment.MachineName;
        public static string deviceModel { get; set; } = "PC";
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static int processorCount => Environment.ProcessorCount;
        public static string processorType => "CPU";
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
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode = FullScreenMovieControlMode.Full, FullScreenMovieScalingMode scalingMode = FullScreenMovieScalingMode.AspectFit) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
        public static bool use32BitDisplayBuffer { get; set; }
    }
    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
    public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }
    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }
    public enum CursorMode { Auto = 0, ForceSoftware = 1 }

    public static class Profiler
    {
        public static bool enabled { get; set; }
        public static uint usedHeapSize => (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue);
        public static void BeginSample(string name) { }
        public static void EndSample() { }
    }

    public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }

    /// <summary>An on-screen keyboard: its text is what the player or a test sets; done when they set it so.</summary>
    public class TouchScreenKeyboard
    {
        public TouchScreenKeyboard(string text) { this.text = text; }
        public string text { get; set; }
        public bool active { get; set; } = true;
        public bool done { get; set; }
        public bool wasCanceled { get; set; }
        public static bool hideInput { get; set; }
        public static bool visible => false;
        public static Rect area => new Rect();
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
            => new TouchScreenKeyboard(text);
    }
}
