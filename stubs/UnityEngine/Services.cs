// Stand-in for UnityEngine's static services: Time, Input, Screen, Application, Resources, PlayerPrefs, Debug.
// The host sets Input and Screen; systemLanguage is the machine's (LANG), as Unity's is the phone's; Resources reads
// TextAssets from the game's Resources folder; PlayerPrefs is a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, time, unscaledTime;
        public static float timeScale = 1f;
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt; deltaTime = dt * timeScale;
            time += deltaTime; unscaledTime += dt;
        }
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = 0; timeScale = 1; }
    }

    public static class Input
    {
        static readonly bool[] _mouse = new bool[3], _prevMouse = new bool[3];
        static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>(), _prevKeys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        public static bool simulateMouseWithTouches = true;
        public static bool GetMouseButton(int b) { return _mouse[b]; }
        public static bool GetMouseButtonDown(int b) { return _mouse[b] && !_prevMouse[b]; }
        public static bool GetMouseButtonUp(int b) { return !_mouse[b] && _prevMouse[b]; }
        public static bool GetKey(KeyCode k) { return _keys.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return _keys.Contains(k) && !_prevKeys.Contains(k); }
        /// <summary>
        /// Nothing in this stub ever fills _axes, so every axis reads 0, unlike Unity, which
        /// returns the value of the axis set up in its input settings.
        /// </summary>
        public static float GetAxis(string axis) { float v; return _axes.TryGetValue(axis, out v) ? v : 0f; }

        // ---- the host's side ----
        public static void SetMouseButton(int b, bool down) { _mouse[b] = down; }
        public static void SetKey(KeyCode k, bool down) { if (down) _keys.Add(k); else _keys.Remove(k); }
        internal static void EndFrame()
        {
            Array.Copy(_mouse, _prevMouse, 3);
            _prevKeys.Clear(); _prevKeys.UnionWith(_keys);
        }
        internal static void Reset() { Array.Clear(_mouse, 0, 3); Array.Clear(_prevMouse, 0, 3); _keys.Clear(); _prevKeys.Clear(); _axes.Clear(); mousePosition = Vector3.zero; }
    }

    public struct Resolution { public int height; }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static float dpi = 0f;
        public static Resolution currentResolution { get { return new Resolution { height = height }; } }
    }

    public enum SystemLanguage { Chinese = 6, English = 10, Spanish = 34 }

    public static class Application
    {
        public static string loadedLevelName;
        public static int loadedLevel;
        /// <summary>The machine's language (the phone's, in Unity): Spanish for es, Chinese for zh, else English.</summary>
        public static SystemLanguage systemLanguage = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
        { "es" => SystemLanguage.Spanish, "zh" => SystemLanguage.Chinese, _ => SystemLanguage.English };
        public static void LoadLevel(string name) { Engine.RequestLoad(name, false); }
        public static void LoadLevelAdditive(string name) { Engine.RequestLoad(name, true); }
        /// <summary>
        /// This stub only logs the address, unlike Unity, which hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        /// <summary>The folder holding the game's Resources.</summary>
        public static string dataPath { get { return Path.GetDirectoryName(Resources.Root); } }
    }

    public static class Resources
    {
        /// <summary>The folder that stands for the game's Resources (the host may point it elsewhere).</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly string[] _textExt = { ".txt", ".json", ".xml", ".bytes", ".csv", ".html" };
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                foreach (string ext in _textExt)
                {
                    string f = Path.Combine(Root, path + ext);
                    if (File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { name = name };
                }
                return null;
            }
            // Art and sound are not shipped: blank placeholders.
            if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            if (type == typeof(Material)) return new Material((Shader)null) { name = name };
            return null;
        }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object o) { }
    }

    public static class PlayerPrefs
    {
        /// <summary>The file the preferences live in (the host may point it elsewhere).</summary>
        public static string FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> _data;
        static string _loadedFrom;
        static Dictionary<string, string> Data()
        {
            if (_data != null && _loadedFrom == FilePath) return _data;
            _data = new Dictionary<string, string>();
            _loadedFrom = FilePath;
            if (File.Exists(FilePath))
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int i = line.IndexOf('\t');
                    if (i > 0) _data[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
                }
            return _data;
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var b = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c); }
                else b.Append(s[i]);
            }
            return b.ToString();
        }
        /// <summary>
        /// Each change rewrites the whole file at once, unlike Unity, which keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        static void Set(string k, string v) { Data()[k] = v; Save(); }
        static string Get(string k) { string v; return Data().TryGetValue(k, out v) ? v : null; }
        public static void Save()
        {
            string dir = Path.GetDirectoryName(FilePath);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllLines(FilePath, Data().Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
        }
        public static bool HasKey(string k) { return Data().ContainsKey(k); }
        public static void SetInt(string k, int v) { Set(k, v.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static int GetInt(string k) { return GetInt(k, 0); }
        public static int GetInt(string k, int d) { int v; return int.TryParse(Get(k), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : d; }
        public static void SetString(string k, string v) { Set(k, v ?? ""); }
        public static string GetString(string k, string d) { return Get(k) ?? d; }
    }

    public static class Debug
    {
        static void Write(string s) { if (Engine.Output != null) Engine.Output.WriteLine(s); }
        public static void Log(object m) { Write(m == null ? "Null" : m.ToString()); }
        public static void LogWarning(object m) { Write("Warning: " + m); }
        public static void LogError(object m) { Write("Error: " + m); }
        public static void LogException(Exception e) { Write("Exception: " + e); }
    }

    public enum KeyCode
    {
        Escape = 27, Space = 32, Plus = 43, Minus = 45,
        A = 97, D = 100, I = 105, O = 111, P, S = 115, U = 117, W = 119, Y = 121,
        KeypadMinus = 269, KeypadPlus,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        LeftShift = 304, LeftControl = 306
    }
}
