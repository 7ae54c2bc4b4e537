// Stand-in for the Unity engine's UnityEngine.Debug: prints to the process's console (and to
// Application.logMessageReceived).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild => true;
        public static bool developerConsoleVisible { get; set; }

        public static void Log(object message) { Console.WriteLine(message); Application.RaiseLog(message?.ToString(), string.Empty, LogType.Log); }
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); Application.RaiseLog(message?.ToString(), string.Empty, LogType.Warning); }
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); Application.RaiseLog(message?.ToString(), string.Empty, LogType.Error); }
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); Application.RaiseLog(exception.Message, exception.StackTrace ?? string.Empty, LogType.Exception); }
        public static void LogException(Exception exception, Object context) => LogException(exception);
        /// <summary>
        /// A failed assertion is logged as LogType.Error here, through LogError, whereas Unity logs
        /// it with LogType.Assert.
        /// </summary>
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
        public static void Break() { }
    }
}
