using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A key/value board of ConfigServer. Values are kept as strings; a persistent board keeps them in PlayerPrefs
/// under its own key, so they hold from one run to the next. A board may start with the values of a resource
/// (KEY: value, one a line), and goes back to them when cleared.
/// </summary>
public class ConfigBoard
{
	readonly Dictionary<string, string> _values = new Dictionary<string, string>();
	readonly string _prefsKey;
	readonly string _startingValues;

	public ConfigBoard(string prefsKey, string startingValues = null)
	{
		_prefsKey = prefsKey;
		_startingValues = startingValues;
		ReadStartingValues();
		if (_prefsKey == null)
			return;
		foreach (string line in PlayerPrefs.GetString(_prefsKey, "").Split('\n')) {
			int i = line.IndexOf('=');
			if (i > 0)
				_values[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
		}
	}

	static string Escape(string s) { return s.Replace("%", "%25").Replace("=", "%3D").Replace("\n", "%0A"); }
	static string Unescape(string s) { return s.Replace("%0A", "\n").Replace("%3D", "=").Replace("%25", "%"); }

	/// <summary>The value of key, "" when absent; setting null removes it.</summary>
	public string this[string key] {
		get {
			string value;
			return _values.TryGetValue(key, out value) ? value : "";
		}
		set {
			if (value == null)
				_values.Remove(key);
			else
				_values[key] = value;
			Save();
		}
	}

	/// <summary>Reads key into value; value is left unchanged, and false returned, when the key is absent.</summary>
	public bool GetInt(string key, ref int value)
	{
		int read;
		if (!int.TryParse(this[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out read))
			return false;
		value = read;
		return true;
	}

	/// <summary>Reads key into value (left unchanged when the key is absent) and returns the value.</summary>
	public bool GetBool(string key, ref bool value)
	{
		bool read;
		if (bool.TryParse(this[key], out read))
			value = read;
		return value;
	}

	/// <summary>The bool at key, false when absent.</summary>
	public bool SureGetBool(string key)
	{
		bool value = false;
		GetBool(key, ref value);
		return value;
	}

	public void SetInt(string key, int value)
	{
		this[key] = value.ToString(CultureInfo.InvariantCulture);
	}

	public void SetBool(string key, bool value)
	{
		this[key] = value.ToString();
	}

	/// <summary>Empties the board, back to its starting values.</summary>
	public void Clear()
	{
		_values.Clear();
		ReadStartingValues();
		Save();
	}

	void ReadStartingValues()
	{
		TextAsset text = _startingValues == null ? null : Resources.Load(_startingValues) as TextAsset;
		if (text == null)
			return;
		foreach (string line in text.text.Split('\n')) {
			string copy = line, key, value;
			if (GridFileReader.GetKeyValue(ref copy, out key, out value))
				_values[key] = value;
		}
	}

	public void Save()
	{
		if (_prefsKey == null)
			return;
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> pair in _values)
			lines.Add(Escape(pair.Key) + "=" + Escape(pair.Value));
		PlayerPrefs.SetString(_prefsKey, string.Join("\n", lines.ToArray()));
	}
}
