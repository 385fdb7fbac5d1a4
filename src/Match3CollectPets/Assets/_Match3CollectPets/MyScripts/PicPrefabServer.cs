/*
 * Builds a name-keyed lookup of its assigned prefab fields and exposes it through a static
 * singleton. On Awake, each public field marked with PrefabAttribute that holds a GameObject is
 * stored under its field name, so renaming a field changes its key.
 */
using P8Core;
using UnityEngine;
using System.Collections.Generic;
public class PicPrefabServer : P8Component
{
	[PrefabAttribute]
	public GameObject Ship1;
	[PrefabAttribute]
	public GameObject Ship2;
	[PrefabAttribute]
	public GameObject Ship3;
	[PrefabAttribute]
	public GameObject Ship4;
	[PrefabAttribute]
	public GameObject Soot;
	[PrefabAttribute]
	public GameObject Clint;
	[PrefabAttribute]
	public GameObject Prospero;
	[PrefabAttribute]
	public GameObject Egon;
	[PrefabAttribute]
	public GameObject Ship0;
	[PrefabAttribute]
	public GameObject Thief1;
	[PrefabAttribute]
	public GameObject Thief2;
	[PrefabAttribute]
	public GameObject Thief3;
	[PrefabAttribute]
	public GameObject Shadow;
	[PrefabAttribute]
	public GameObject Rex;
	[PrefabAttribute]
	public GameObject Deleter;
	[PrefabAttribute]
	public GameObject Speedy;
	
	/// <summary>
	/// Matches the Ship1 field, so it resolves once that prefab is assigned.
	/// </summary>
	static public string DefaultPic = "Ship1";

	private static PicPrefabServer _instance;
	public static PicPrefabServer SINGLETON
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
			// Returns null for names not registered, including fields left unassigned.
			return null;
		}
	}
	
}
