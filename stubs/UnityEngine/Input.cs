// Stand-in for the Unity engine's UnityEngine.Input (and KeyCode, Touch, TouchPhase): a state that
// the player sets through PlayerLoopHost (keys, text, mouse, touches, axes) and that counts from the
// next frame on: a key pressed since the last frame is "down" for one frame, then held until released.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>(), s_PendingUp = new HashSet<KeyCode>();
        internal static string s_PendingString = string.Empty;
        internal static Vector3 s_MousePosition;
        internal static Touch[] s_Touches = new Touch[0];
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        internal static void Press(KeyCode key) { if (s_Held.Add(key)) s_PendingDown.Add(key); }
        internal static void Release(KeyCode key) { if (s_Held.Remove(key)) s_PendingUp.Add(key); }

        internal static void BeginFrame()
        {
            s_Down = s_PendingDown; s_PendingDown = new HashSet<KeyCode>();
            s_Up = s_PendingUp; s_PendingUp = new HashSet<KeyCode>();
            inputString = s_PendingString; s_PendingString = string.Empty;
        }
        internal static void EndFrame() { }
        internal static void Reset()
        {
            s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_PendingDown.Clear(); s_PendingUp.Clear();
            s_PendingString = inputString = string.Empty; s_MousePosition = Vector3.zero; s_Touches = new Touch[0]; s_Axes.Clear();
        }

        public static bool GetKey(KeyCode key) => s_Held.Contains(key) || s_Up.Contains(key) && s_Down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
        /// <summary>
        /// A name that KeyFromName cannot map becomes KeyCode.None, so this stub answers false,
        /// while Unity throws an ArgumentException for an unknown key name.
        /// </summary>
        public static bool GetKey(string name) => GetKey(KeyFromName(name));
        public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
        public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool GetButton(string buttonName) => GetAxisRaw(buttonName) != 0f;
        /// <summary>
        /// Always false in this stub, and so is GetButtonUp, whereas Unity reports the frame in
        /// which a virtual button is pressed or released; only GetButton reacts here, and only to
        /// an axis value that has been set.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => false;
        public static bool GetButtonUp(string buttonName) => false;
        /// <summary>
        /// Gives the stored value as set, with no smoothing, and GetAxisRaw gives the same value;
        /// in Unity, GetAxis is smoothed over frames, and GetAxisRaw gives the unsmoothed value.
        /// </summary>
        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool anyKey => s_Held.Count > 0;
        public static bool anyKeyDown => s_Down.Count > 0;
        public static string inputString { get; private set; } = string.Empty;
        public static Vector3 mousePosition => s_MousePosition;
        public static Vector2 mouseScrollDelta => new Vector2(0f, GetAxis("Mouse ScrollWheel"));
        /// <summary>
        /// Always true here, whereas Unity reports whether a mouse is actually present.
        /// </summary>
        public static bool mousePresent => true;
        public static int touchCount => s_Touches.Length;
        public static Touch[] touches => (Touch[])s_Touches.Clone();
        public static Touch GetTouch(int index) => s_Touches[index];
        public static bool touchSupported { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        /// <summary>
        /// Always (0, 0, -1) in this stub, whereas Unity reads the device's accelerometer.
        /// </summary>
        public static Vector3 acceleration => new Vector3(0f, 0f, -1f);
        public static string compositionString => string.Empty;
        public static Vector2 compositionCursorPos { get; set; }

        static KeyCode KeyFromName(string name)
        {
            if (string.IsNullOrEmpty(name)) return KeyCode.None;
            switch (name)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "escape": return KeyCode.Escape;
                case "return": case "enter": return KeyCode.Return;
                case "space": return KeyCode.Space;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "backspace": return KeyCode.Backspace;
                case "tab": return KeyCode.Tab;
            }
            if (name.Length == 1 && name[0] >= 'a' && name[0] <= 'z') return KeyCode.A + (name[0] - 'a');
            if (name.Length == 1 && name[0] >= '0' && name[0] <= '9') return KeyCode.Alpha0 + (name[0] - '0');
            return System.Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
        }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312,
        AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }
}
