/*
 * Collects its prefab fields into a name-keyed lookup and exposes itself as a static singleton.
 * Awake scans the public fields by reflection and keeps those marked with PrefabAttribute that
 * hold an assigned GameObject. Each is keyed by its field name, so the indexer's names are the
 * field names and renaming a field changes its key.
 */
using UnityEngine;
using P8Core;
using System.Collections.Generic;

public class AlertPrefabServer : P8Component
{
	[PrefabAttribute]
	public GameObject soot_item_speeder;
	[PrefabAttribute]
	public GameObject soot_item_empowercleaner;
	[PrefabAttribute]
	public GameObject soot_item_breaker;
	[PrefabAttribute]
	public GameObject soot_item_compass;
	[PrefabAttribute]
	public GameObject soot_item_electrosurge;
	[PrefabAttribute]
	public GameObject soot_item_enlargerope;
	[PrefabAttribute]
	public GameObject soot_item_petreel;
	[PrefabAttribute]
	public GameObject soot_item_pushpower;
	[PrefabAttribute]
	public GameObject soot_item_reducerope;
	[PrefabAttribute]
	public GameObject soot_item_splashbomb;
	[PrefabAttribute]
	public GameObject soot_item_untouchable;
	
	static public string DefaultAlert = "Turbo";

	private static AlertPrefabServer _instance;
	public static AlertPrefabServer SINGLETON
	{
		get
		{
			return _instance;
		}
	}
	
	private Dictionary<string,GameObject> _prefabs = new Dictionary<string, GameObject>();

	void Awake()
	{
		// If several instances exist, the most recent Awake wins.
		_instance = this;
		System.Type type = GetType();
		System.Reflection.FieldInfo [] fields = type.GetFields();
		foreach(System.Reflection.FieldInfo field in fields)
		{
			// Unmarked fields, such as the static DefaultAlert, are skipped.
			if(field.GetCustomAttributes(typeof(PrefabAttribute),false).Length > 0)
			{
				GameObject go = field.GetValue(this) as GameObject;
				if(go != null)
				{
					_prefabs.Add(field.Name,go);
				}
			}
		}
	}
	
	public GameObject this[string name]
	{
		get
		{
			if(_prefabs.ContainsKey(name))
			{
				return _prefabs[name];
			}
			// Unknown names and unassigned prefabs both yield null.
			return null;
		}
	}
}
