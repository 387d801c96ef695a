// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI; OnGUI draws nothing and reports no click.
using System;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    [Serializable] public class GUIStyle { }
    [Serializable] public sealed class GUISkin : ScriptableObject { }

    public class GUI
    {
        /// <summary>
        /// Always false in this stub; Unity returns true on the frame the button is clicked.
        /// </summary>
        public static bool Button(Rect position, GUIContent content) { return false; }
        public static void Label(Rect position, GUIContent content) { }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { }
        public static string TextField(Rect position, string text) { return text; }
    }

    public class GUILayout
    {
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static void Label(string text) { }
        public static bool Button(string text) { return false; }
        public static void Space(float pixels) { }
    }
}
