// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout, GUIStyle): nothing is drawn;
// each frame's OnGUI pass is recorded (kind, text, style name), and a click the host queued makes the
// one button whose text or style name matches return true once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// OnGUI passes run between BeginFrame and EndFrame, which hands the recorded list to
    /// lastFrame. Button and RepeatButton go through Pressed, which records the control and then
    /// matches pendingClick against its text before its style name. GUILayout groups, options and
    /// scroll views do nothing.
    /// </summary>
    public class Font : Object { }

    [Serializable]
    public class GUIStyleState
    {
        public Color textColor = Color.white;
        public Texture2D background;
    }

    [Serializable]
    public class GUIStyle
    {
        public string name = string.Empty;
        public TextAnchor alignment;
        public Font font;
        public int fontSize;
        public bool wordWrap;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUILayoutOption { }

    public static class GUI
    {
        public struct Entry
        {
            public string kind, text, style;
        }

        public delegate void WindowFunction(int id);

        private static List<Entry> current = new List<Entry>();

        /// <summary>What the last frame's OnGUI pass drew.</summary>
        public static List<Entry> lastFrame { get; private set; } = new List<Entry>();

        /// <summary>The host's click, waiting for its button; null once a button took it.</summary>
        public static string pendingClick { get; set; }

        internal static void BeginFrame() { current = new List<Entry>(); }

        internal static void EndFrame() { lastFrame = current; }

        internal static void Reset()
        {
            current = new List<Entry>();
            lastFrame = new List<Entry>();
            pendingClick = null;
        }

        internal static void Record(string kind, string text, GUIStyle style)
        {
            current.Add(new Entry { kind = kind, text = text ?? string.Empty, style = style == null ? string.Empty : style.name });
        }

        internal static bool Pressed(string kind, string text, GUIStyle style)
        {
            Record(kind, text, style);
            if (pendingClick == null || (pendingClick != text && (style == null || pendingClick != style.name)))
                return false;
            pendingClick = null;
            return true;
        }

        public static bool Button(Rect position, string text, GUIStyle style) { return Pressed("Button", text, style); }
        /// <summary>
        /// Returns true once per queued click, like Button, whereas Unity's RepeatButton keeps
        /// returning true while it is held.
        /// </summary>
        public static bool RepeatButton(Rect position, string text, GUIStyle style) { return Pressed("RepeatButton", text, style); }
        public static void Box(Rect position, string text, GUIStyle style) { Record("Box", text, style); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", text, style); }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            Record("Window", text, style);
            func(id);
            return clientRect;
        }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record("Box", text, style); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record("Label", text, style); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
    }
}
