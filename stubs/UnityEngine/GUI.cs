// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin). Nothing is drawn: each frame
// records the controls that OnGUI code shows, and the host can click a button (or toggle, or grid cell) by its
// text and type into the text field that follows a label.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle
    {
        public TextAnchor alignment;
        public GUIStyle() { }
        /// <summary>
        /// Unity looks the name up in the current skin's styles; this stub ignores the name and
        /// returns a new default style.
        /// </summary>
        public static implicit operator GUIStyle(string styleName) { return new GUIStyle(); }
        /// <summary>
        /// Copies only the alignment, while Unity's copy constructor copies every setting of the
        /// other style.
        /// </summary>
        public GUIStyle(GUIStyle other) { alignment = other.alignment; }
    }
    public class GUISkin : Object
    {
        public GUIStyle textField = new GUIStyle();
    }
    public sealed class GUILayoutOption { internal GUILayoutOption() { } }

    public static class GUI
    {
        public static bool enabled = true;
        public static GUISkin skin = new GUISkin();
        static readonly List<string> _clicks = new List<string>();
        static readonly Dictionary<string, string> _typed = new Dictionary<string, string>();
        static List<string> _drawn = new List<string>(), _frame = new List<string>();
        static string _lastLabel;

        /// <summary>The host clicks the control showing this text at the next OnGUI pass.</summary>
        public static void Click(string text) { _clicks.Add(text); }
        /// <summary>The host types text into the field that follows the label (or shows the old text).</summary>
        public static void Type(string label, string text) { _typed[label] = text; }
        /// <summary>The controls shown at the last OnGUI pass.</summary>
        public static IList<string> Drawn { get { return _drawn; } }

        internal static void BeginFrame() { _frame = new List<string>(); _lastLabel = null; }
        internal static void EndFrame() { _drawn = _frame; _clicks.Clear(); _typed.Clear(); }
        internal static void Shown(string kind, string text) { _frame.Add(kind + ": " + text); }
        internal static bool Clicked(string text)
        {
            return text != null && enabled && _clicks.Remove(text.Trim());
        }
        internal static void Labelled(string text) { _lastLabel = text; Shown("label", text); }
        internal static string Field(string current)
        {
            string v;
            Shown("field", (_lastLabel ?? "") + " = " + current);
            if (enabled && ((_lastLabel != null && _typed.TryGetValue(_lastLabel, out v)) || (current != null && _typed.TryGetValue(current, out v)))) return v;
            return current;
        }

        /// <summary>
        /// The rectangle is ignored. Whether the button returns true depends only on a pending host
        /// click on its text.
        /// </summary>
        public static bool Button(Rect r, string text) { Shown("button", text); return Clicked(text); }
        public static void Label(Rect r, string text) { Labelled(text); }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Layout options carry no size here: the width is ignored, unlike Unity, which fixes the
        /// control's width.
        /// </summary>
        public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
        /// <summary>
        /// The height is ignored, unlike Unity.
        /// </summary>
        public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
        public static bool Button(string text, params GUILayoutOption[] o) { return GUI.Button(new Rect(), text); }
        public static void Label(string text, params GUILayoutOption[] o) { GUI.Labelled(text); }
        public static string TextField(string text, GUIStyle s, params GUILayoutOption[] o) { return GUI.Field(text); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] o) { GUI.Shown("toggle", text + " = " + value); return GUI.Clicked(text) ? !value : value; }
        /// <summary>
        /// The slider is driven as a text field. Its value is shown in invariant culture, and typed
        /// text that doesn't parse as a float leaves the value unchanged.
        /// </summary>
        public static float HorizontalSlider(float value, float min, float max, params GUILayoutOption[] o)
        {
            string v = GUI.Field(value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            float f;
            return float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) ? Mathf.Clamp(f, Mathf.Min(min, max), Mathf.Max(min, max)) : value;
        }
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] o)
        {
            for (int i = 0; i < texts.Length; i++) { GUI.Shown(i == selected ? "selected" : "cell", texts[i]); if (GUI.Clicked(texts[i])) selected = i; }
            return selected;
        }
        /// <summary>
        /// Layout groups do nothing here. Unity arranges the controls inside them.
        /// </summary>
        public static void BeginHorizontal(params GUILayoutOption[] o) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(GUIStyle s, params GUILayoutOption[] o) { }
        public static void EndVertical() { }
        /// <summary>
        /// The position comes back unchanged, since nothing is drawn or scrolled here.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 pos, params GUILayoutOption[] o) { return pos; }
        public static void EndScrollView() { }
    }
}
