// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin). Nothing is drawn: each frame
// records the controls that OnGUI code shows, and the host can click a button (or toggle, or grid cell) by its
// text and type into the text field that follows a label.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState { public Color textColor = Color.white; public Texture2D background; }
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public TextAnchor alignment;
        public bool wordWrap;
        public GUIStyle() { }
        public static implicit operator GUIStyle(string styleName) { return new GUIStyle(); }
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap; normal.textColor = other.normal.textColor; }
    }
    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle(), button = new GUIStyle(), textField = new GUIStyle(), box = new GUIStyle(), toggle = new GUIStyle();
    }
    public class GUIContent
    {
        public string text;
        public Texture image;
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
    }
    public sealed class GUILayoutOption { internal GUILayoutOption() { } }

    public static class GUI
    {
        public static bool enabled = true;
        public static Color color = Color.white;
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
            if (text == null || !enabled || !_clicks.Contains(text)) return false;
            _clicks.Remove(text);
            return true;
        }
        internal static void Labelled(string text) { _lastLabel = text; Shown("label", text); }
        internal static string Field(string current)
        {
            string v;
            Shown("field", (_lastLabel ?? "") + " = " + current);
            if (enabled && ((_lastLabel != null && _typed.TryGetValue(_lastLabel, out v)) || (current != null && _typed.TryGetValue(current, out v)))) return v;
            return current;
        }

        public static bool Button(Rect r, string text) { Shown("button", text); return Clicked(text); }
        public static bool Button(Rect r, GUIContent c) { return Button(r, c.text); }
        public static bool Button(Rect r, Texture t) { return Button(r, t == null ? null : t.name); }
        public static bool Button(Rect r, string text, GUIStyle s) { return Button(r, text); }
        public static void Label(Rect r, string text) { Labelled(text); }
        public static void Label(Rect r, string text, GUIStyle s) { Labelled(text); }
        public static void Label(Rect r, Texture t) { }
        public static void Box(Rect r, string text) { Shown("box", text); }
        public static void DrawTexture(Rect r, Texture t) { }
        public static string TextField(Rect r, string text) { return Field(text); }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandWidth(bool e) { return new GUILayoutOption(); }
        public static bool Button(string text, params GUILayoutOption[] o) { return GUI.Button(new Rect(), text); }
        public static bool Button(GUIContent c, params GUILayoutOption[] o) { return GUI.Button(new Rect(), c); }
        public static bool Button(Texture t, params GUILayoutOption[] o) { return GUI.Button(new Rect(), t); }
        public static bool Button(string text, GUIStyle s, params GUILayoutOption[] o) { return GUI.Button(new Rect(), text); }
        public static void Label(string text, params GUILayoutOption[] o) { GUI.Labelled(text); }
        public static void Label(string text, GUIStyle s, params GUILayoutOption[] o) { GUI.Labelled(text); }
        public static void Label(Texture t, params GUILayoutOption[] o) { }
        public static void Label(GUIContent c, params GUILayoutOption[] o) { GUI.Labelled(c.text); }
        public static string TextField(string text, params GUILayoutOption[] o) { return GUI.Field(text); }
        public static string TextField(string text, GUIStyle s, params GUILayoutOption[] o) { return GUI.Field(text); }
        public static string TextField(string text, int max, params GUILayoutOption[] o) { return GUI.Field(text); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] o) { GUI.Shown("toggle", text + " = " + value); return GUI.Clicked(text) ? !value : value; }
        public static bool Toggle(bool value, GUIContent c, params GUILayoutOption[] o) { return Toggle(value, c.text, o); }
        public static float HorizontalSlider(float value, float min, float max, params GUILayoutOption[] o)
        {
            string v = GUI.Field(value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            float f;
            return float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) ? Mathf.Clamp(f, min, max) : value;
        }
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] o)
        {
            for (int i = 0; i < texts.Length; i++) { GUI.Shown(i == selected ? "selected" : "cell", texts[i]); if (GUI.Clicked(texts[i])) selected = i; }
            return selected;
        }
        public static int SelectionGrid(int selected, GUIContent[] contents, int xCount, params GUILayoutOption[] o)
        {
            string[] t = new string[contents.Length];
            for (int i = 0; i < t.Length; i++) t[i] = contents[i].text ?? (contents[i].image != null ? contents[i].image.name : null);
            return SelectionGrid(selected, t, xCount, o);
        }
        public static int SelectionGrid(int selected, GUIContent[] contents, int xCount, GUIStyle s, params GUILayoutOption[] o) { return SelectionGrid(selected, contents, xCount, o); }
        public static void BeginHorizontal(params GUILayoutOption[] o) { }
        public static void BeginHorizontal(GUIStyle s, params GUILayoutOption[] o) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] o) { }
        public static void BeginVertical(GUIStyle s, params GUILayoutOption[] o) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 pos, params GUILayoutOption[] o) { return pos; }
        public static void EndScrollView() { }
        public static void BeginArea(Rect r) { }
        public static void EndArea() { }
        public static void Space(float p) { }
        public static void FlexibleSpace() { }
    }

    public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout }
    public class Event
    {
        public static Event current { get { return new Event(); } }
        public EventType type = EventType.Repaint;
        public Vector2 mousePosition { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }
        public KeyCode keyCode;
        public int button;
        public void Use() { }
    }
}
