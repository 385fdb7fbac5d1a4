using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: does what the Unity player does for the game. It registers the game's scenes (Scenes.cs), loads the
/// first one, runs the frame loop and reads commands, one a line (see README.md).
/// </summary>
public static class Play
{
	public const float Step = 1f / 30f;

	/// <summary>A fresh player with the game's scenes registered and the first one loaded.</summary>
	public static void Start(string[] args)
	{
		Engine.Reset();
		Engine.LoadNow(Scenes.Register(args));
	}

	public static void Wait(float seconds)
	{
		for (float t = 0; t < seconds - 1e-4f; t += Step) Engine.Step(Step);
	}

	static Vector3 ScreenPointOf(GameObject go)
	{
		Collider c = go.GetComponent<Collider>();
		Vector3 world = c != null ? c.bounds.center : go.transform.position;
		foreach (Camera cam in Camera.allCameras.Reverse())
		{
			if ((cam.cullingMask & (1 << go.layer)) == 0) continue;
			Vector3 s = cam.WorldToScreenPoint(world);
			if (cam.pixelRect.Contains(s) && (cam.orthographic || s.z > 0)) return new Vector3(s.x, s.y, 0);
		}
		return new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
	}

	/// <summary>Presses and releases on the active object of that name (or sprite frame; PARENT/NAME: a child of the one named
	/// PARENT), the newest of them (a popup's over the scene's), at its screen point.</summary>
	public static bool Tap(string name)
	{
		string parent = name.Contains('/') ? name.Substring(0, name.IndexOf('/')) : null;
		name = name.Substring(name.IndexOf('/') + 1);
		GameObject go = Engine.Scene().LastOrDefault(g => (g.name == name || g.GetComponent<SpriteComponent>() is SpriteComponent s && s.CurrentFrame == name) && g.activeInHierarchy
			&& (parent == null || g.transform.parent?.name == parent));
		if (go == null) return false;
		Input.mousePosition = ScreenPointOf(go);
		Input.SetMouseButton(0, true);
		Engine.Step(Step);
		Input.SetMouseButton(0, false);
		Engine.Step(Step);
		return true;
	}

	/// <summary>Drags a finger across the middle of the screen towards N, S, E or W.</summary>
	public static void Swipe(string dir)
	{
		Vector3 d = dir.ToUpperInvariant() == "N" ? Vector3.up : dir.ToUpperInvariant() == "S" ? Vector3.down
				  : dir.ToUpperInvariant() == "E" ? Vector3.right : Vector3.left;
		Vector3 from = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		float length = Screen.height * 0.3f;
		Input.mousePosition = from;
		Input.SetMouseButton(0, true);
		Engine.Step(Step);
		for (int i = 1; i <= 5; i++) { Input.mousePosition = from + d * (length * i / 5f); Engine.Step(Step); }
		Input.SetMouseButton(0, false);
		Engine.Step(Step);
	}

	/// <summary>Presses a key for one frame (Escape is Android's back).</summary>
	public static void Key(string code)
	{
		KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), code, true);
		Input.SetKey(k, true);
		Engine.Step(Step);
		Input.SetKey(k, false);
		Engine.Step(Step);
	}

	public static void Gui(string text) { GUI.Click(text); Engine.Step(Step); }
	public static void Type(string label, string text) { GUI.Type(label, text); Engine.Step(Step); }

	/// <summary>The active objects (under the one named root): name, position, scale (not 1), line points, text, sprite frame, enabled state.</summary>
	public static string Screen_(string root)
	{
		var b = new StringBuilder();
		var roots = Engine.Scene().Where(g => g.activeInHierarchy && (root == null ? g.transform.parent == null : g.name == root));
		foreach (GameObject go in roots) Describe(go, 0, b);
		foreach (string c in GUI.Drawn) b.AppendLine("gui " + c);
		return b.ToString();
	}
	static readonly System.Reflection.FieldInfo MaterialProps = typeof(Material).GetField("_props", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
	static void Describe(GameObject go, int depth, StringBuilder b)
	{
		if (!go.activeInHierarchy) return;
		b.Append(new string(' ', depth * 2)).Append(go.name).Append(' ').Append(Xyz(go.transform.position));
		Vector3 scale = go.transform.localScale;
		if ((scale - Vector3.one).sqrMagnitude > 1e-6f) b.Append(" scale=").Append(Xyz(scale));
		LineRenderer line = go.GetComponent<LineRenderer>();
		if (line != null && line.positions.Length > 0) b.Append(" points=").Append(string.Join(" ", line.positions.Select(Xyz)));
		TextMesh tm = go.GetComponent<TextMesh>();
		if (tm != null) b.Append(" text=\"").Append(tm.text).Append('"');
		foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
		{
			var frame = m.GetType().GetProperty("CurrentFrame");
			if (frame != null) b.Append(" frame=").Append(frame.GetValue(m));
			if (!m.enabled) b.Append(" [").Append(m.GetType().Name).Append(" off]");
		}
		Renderer r = go.GetComponent<Renderer>();
		if (r != null && !r.enabled) b.Append(" [hidden]");
		if (r != null && r.sharedMaterial != null)
			foreach (var prop in (System.Collections.Generic.Dictionary<string, object>)MaterialProps.GetValue(r.sharedMaterial))
				if (prop.Value is float) b.Append(string.Format(CultureInfo.InvariantCulture, " {0}={1:0.##}", prop.Key, prop.Value));
		b.AppendLine();
		foreach (Transform c in go.transform) Describe(c.gameObject, depth + 1, b);
	}

	static string Xyz(Vector3 p) { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z); }

	/// <summary>Runs one command line; false on quit.</summary>
	public static bool Command(string line, TextWriter output)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		string arg = w.Length > 1 ? w[1].Trim() : null;
		switch (w[0])
		{
			case "wait": Wait(arg == null ? Step : float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "tap": if (!Tap(arg)) output.WriteLine("no active object named " + arg); break;
			case "swipe": Swipe(arg); break;
			case "key": Key(arg); break;
			case "gui": Gui(arg); break;
			case "type":
				string[] lt = (arg ?? "").Split(new[] { ' ' }, 2);
				Type(lt[0], lt.Length > 1 ? lt[1] : ""); break;
			case "screen": output.Write(Screen_(arg)); break;
			case "quit": return false;
			default: output.WriteLine("unknown command: " + w[0]); break;
		}
		return true;
	}

	public static int Main(string[] args)
	{
		Start(args);
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			try { if (!Command(line, Console.Out)) break; }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
		return 0;
	}
}
