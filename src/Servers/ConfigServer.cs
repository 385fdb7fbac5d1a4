using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's settings: LightBoard lives for the session, PersistentBoard is saved; parameters hand objects from
/// one scene to the next. LightBoard starts with the values of Resources/settings (KEY: value, one a line).
/// </summary>
public class ConfigServer : P8Core.P8Component
{
	static ConfigServer _instance = null;

	ConfigBoard _lightBoard;
	ConfigBoard _persistentBoard;
	readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

	public static ConfigServer SINGLETON {
		get { return _instance; }
	}

	public ConfigBoard LightBoard {
		get { return _lightBoard; }
	}

	public ConfigBoard PersistentBoard {
		get { return _persistentBoard; }
	}

	void Awake()
	{
		// The last ConfigServer to wake replaces any earlier one as SINGLETON.
		_instance = this;
		_lightBoard = new ConfigBoard(null, "settings");
		_persistentBoard = new ConfigBoard("PersistentBoard");
		// Lives across scene loads, which is what lets parameters pass from one scene to the next.
		DontDestroyOnLoad(gameObject);
	}

	public object GetParameter(string name)
	{
		object value;
		// A missing name and a stored null both give null.
		return _parameters.TryGetValue(name, out value) ? value : null;
	}

	public void AddParameter(string name, object value)
	{
		// An existing value under the same name is overwritten.
		_parameters[name] = value;
	}

	public void Save()
	{
		_persistentBoard.Save();
		// Flushes PlayerPrefs to disk after the board is saved.
		PlayerPrefs.Save();
	}
}
