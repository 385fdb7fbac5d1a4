using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using P8Graph;

/// <summary>
/// The maps of the game and the player's way through them. A map is named map_&lt;ship&gt;&lt;NN&gt; (map_100 is the first
/// of ship 1) and lives at Resources/Maps/; the level graph (Resources/levelsGraph) says which maps follow which.
/// The maps no other map leads to are unlocked from the start; a map won unlocks the maps after it. The unlocked maps
/// are kept in PersistentBoard UNLOCKED_MAPS (comma-separated), the record of a map won under its name, and the map
/// played last in CURRENT_MAP_PLAYING.
/// A map needs the gold medals of its GOLD_MEDALS line (none when it has no such line).
/// The maps of ship 0 (map_0NN) are not played: the level graph starts at GLOBALS.DEFAULT_MAP, the map played last
/// until another is, which counts as won.
/// </summary>
public class LevelServer : P8Core.P8Component
{
	static LevelServer _instance = null;

	public static LevelServer SINGLETON {
		get { return _instance; }
	}

	const string MAPS_FOLDER = "Maps/";
	const string GRAPH_RESOURCE = "levelsGraph";
	const string UNLOCKED_MAPS = "UNLOCKED_MAPS";
	const string GOLD_MEDALS = "GOLD_MEDALS";

	Graph _graph;
	Dictionary<string, Map> _maps = new Dictionary<string, Map>();

	public Graph Graph {
		get { return _graph; }
	}

	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(gameObject);
		Initialize();
	}

	/// <summary>Reads the level graph and unlocks the maps that no other map leads to.</summary>
	public void Initialize()
	{
		if (string.IsNullOrEmpty(CurrentMapName))
			CurrentMapName = GLOBALS.DEFAULT_MAP;
		_graph = new Graph();
		_graph.ReadFromResources(GRAPH_RESOURCE);
		_maps.Clear();

		List<string> firstMaps = new List<string>(_graph.NodesDictionary.Keys);
		foreach (Node node in _graph.NodesList)
			foreach (string next in node.Connections.Keys)
				firstMaps.Remove(next);
		foreach (string map in firstMaps)
			if (IsLocked(map))
				UnlockMap(map);
	}

	#region NAMES
	/// <summary>The number of a ship from its name (Ship2 -> 2); 0 when it has none.</summary>
	public static int CURRENT_SHIP_FROM_NAME_N(string shipName)
	{
		int ship = 0;
		if (shipName != null && shipName.StartsWith(GLOBALS.SHIP))
			int.TryParse(shipName.Substring(GLOBALS.SHIP.Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out ship);
		return ship;
	}

	public static string FIRST_MAP_FOR_SHIP(int ship)
	{
		return GLOBALS.MAP_STRING + ship + "00";
	}

	/// <summary>The path at Resources of a map or of a map default file.</summary>
	public string GetMapFullName(string mapName)
	{
		return MAPS_FOLDER + mapName;
	}
	#endregion

	#region MAPS
	/// <summary>The descriptor of a map_&lt;ship&gt;&lt;NN&gt;; null for any other name.</summary>
	public Map GetMapDescriptor(string mapName)
	{
		Map map;
		if (mapName == null)
			return null;
		if (_maps.TryGetValue(mapName, out map))
			return map;

		string number = mapName.StartsWith(GLOBALS.MAP_STRING) ? mapName.Substring(GLOBALS.MAP_STRING.Length) : "";
		int tier, level;
		if (number.Length < 3
		    || !int.TryParse(number.Substring(0, number.Length - 2), NumberStyles.None, CultureInfo.InvariantCulture, out tier)
		    || !int.TryParse(number.Substring(number.Length - 2), NumberStyles.None, CultureInfo.InvariantCulture, out level))
			return null;

		map = new Map();
		map.Name = mapName;
		map.Tier = tier;
		map.Level = level + 1;
		map.Gold_Medals = ReadGoldMedals(mapName);
		_maps[mapName] = map;
		return map;
	}

	int ReadGoldMedals(string mapName)
	{
		int medals = 0;
		TextAsset text = Resources.Load(GetMapFullName(mapName)) as TextAsset;
		if (text == null)
			return medals;
		foreach (string line in text.text.Split('\n')) {
			string copy = line, key, value;
			if (GridFileReader.GetKeyValue(ref copy, out key, out value) && key == GOLD_MEDALS)
				int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out medals);
		}
		return medals;
	}

	/// <summary>The maps of the level graph in a ship, by level.</summary>
	public List<string> MapsInShip(int ship)
	{
		List<Map> maps = new List<Map>();
		foreach (string name in _graph.NodesDictionary.Keys) {
			Map map = GetMapDescriptor(name);
			if (map != null && map.Tier == ship)
				maps.Add(map);
		}
		maps.Sort((a, b) => a.Level.CompareTo(b.Level));
		return maps.ConvertAll(m => m.Name);
	}

	/// <summary>The last map of its ship.</summary>
	public bool IsEndOfTierMap(string mapName)
	{
		Map map = GetMapDescriptor(mapName);
		if (map == null)
			return false;
		List<string> maps = MapsInShip(map.Tier);
		return maps.Count > 0 && maps[maps.Count - 1] == mapName;
	}

	public int MedalsNeeded(string mapName)
	{
		Map map = GetMapDescriptor(mapName);
		return map != null ? map.Gold_Medals : 0;
	}

	/// <summary>The furthest map unlocked; null when none is.</summary>
	public Map MaxLevel()
	{
		Map max = null;
		foreach (string name in UnlockedMaps()) {
			Map map = GetMapDescriptor(name);
			if (map != null && (max == null || map.Tier > max.Tier || map.Tier == max.Tier && map.Level > max.Level))
				max = map;
		}
		return max;
	}
	#endregion

	#region PLAYER PROGRESS
	/// <summary>The map being played (or played last).</summary>
	public string CurrentMapName {
		get { return ConfigServer.SINGLETON.PersistentBoard[GLOBALS.CURRENT_MAP_PLAYING]; }
		set { ConfigServer.SINGLETON.PersistentBoard[GLOBALS.CURRENT_MAP_PLAYING] = value; }
	}

	/// <summary>The map being played (or played last) is a tutorial map (of ship 0), or none was played yet.</summary>
	public bool IsTutorial {
		get {
			string map = CurrentMapName;
			return string.IsNullOrEmpty(map) || map.StartsWith(GLOBALS.START_NO_PLAYABLE_MAP);
		}
	}

	public bool IsLocked(string mapName)
	{
		return !UnlockedMaps().Contains(mapName);
	}

	public void LockMap(string mapName)
	{
		List<string> unlocked = UnlockedMaps();
		if (unlocked.Remove(mapName))
			SaveUnlockedMaps(unlocked);
	}

	/// <summary>Unlocks the map and, when it has been won, the maps after it on the level graph.</summary>
	public void UnlockMap(string mapName)
	{
		List<string> unlocked = UnlockedMaps();
		if (!unlocked.Contains(mapName))
			unlocked.Add(mapName);

		Node node;
		if (HasBeenFinished(mapName) && _graph.NodesDictionary.TryGetValue(mapName, out node))
			foreach (string next in node.Connections.Keys)
				if (!unlocked.Contains(next))
					unlocked.Add(next);

		SaveUnlockedMaps(unlocked);
	}

	/// <summary>The map has been won: it has a record.</summary>
	public bool HasBeenFinished(string mapName)
	{
		return mapName.StartsWith(GLOBALS.START_NO_PLAYABLE_MAP) || !string.IsNullOrEmpty(ConfigServer.SINGLETON.PersistentBoard[mapName]);
	}

	public bool UnfinishedButAvailable(string mapName)
	{
		return !IsLocked(mapName) && !HasBeenFinished(mapName);
	}

	List<string> UnlockedMaps()
	{
		string saved = ConfigServer.SINGLETON.PersistentBoard[UNLOCKED_MAPS];
		if (string.IsNullOrEmpty(saved))
			return new List<string>();
		return new List<string>(saved.Split(','));
	}

	void SaveUnlockedMaps(List<string> unlocked)
	{
		ConfigServer.SINGLETON.PersistentBoard[UNLOCKED_MAPS] = string.Join(",", unlocked.ToArray());
	}
	#endregion
}
