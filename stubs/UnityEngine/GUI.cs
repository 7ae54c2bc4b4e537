// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout): it draws nothing; a button
// is never clicked (controls return their defaults).
namespace UnityEngine
{
    public sealed class GUILayoutOption { }

    /// <summary>
    /// These and the GUILayout calls accept any caller here, while Unity throws when they run
    /// outside OnGUI.
    /// </summary>
    public static class GUI
    {
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }

        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, Texture image) { }
        public static void Box(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static bool Button(Rect position, string text) => false;
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
    }
}
