/*
 * Builds a name-keyed registry of prefabs from this component's own public fields. Awake uses
 * reflection to find every public field marked with PrefabAttribute, stores each assigned prefab
 * under its exact field name, and builds a GameObjectFactory for those whose attribute reports
 * NumberOfInstances above zero. Afterwards other code reaches the registry through the static
 * SINGLETON, which is set in Awake, so lookups only work once Awake has run.
 * ReleaseAllFactoriesWhoMatchParent hands pooled objects back to their factories when the object
 * they hang under is removed.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using P8Core.P8Common;

/// <summary>
/// Class that will be registering all the prefabs used by the Grid componentes
/// </summary>
public class GridPrefabsServer : MonoBehaviour 
{
	/// <summary>
	/// The field name is the lookup key, so renaming a field changes the string that callers must
	/// pass to the indexer, Factory or GetFactory.
	/// </summary>
	[PrefabAttribute]
	public GameObject GRID;

	[PrefabAttribute]
	public GameObject ICON_QUAD;
	
	[PrefabAttribute]
	public GameObject AVATAR;

	[PrefabAttribute]
	public GameObject WALL;
	
	[PrefabAttribute(2)]
	public GameObject PET;
	[PrefabAttribute(2)]
	public GameObject PET_FOE1;
	[PrefabAttribute(2)]
	public GameObject PET_FOE2;
	[PrefabAttribute]
	public GameObject BLINKY;
	[PrefabAttribute(4)]
	public GameObject ELECTROSURGE;
	[PrefabAttribute(4)]
	public GameObject LAVASPLASH;
	[PrefabAttribute]
	public GameObject SPOOKY;
	[PrefabAttribute]
	public GameObject FAN;
	[PrefabAttribute]
	public GameObject DELETER;
	[PrefabAttribute]
	public GameObject ITEMBOX;
	[PrefabAttribute]
	public GameObject THIEF;
	[PrefabAttribute]
	public GameObject THIEFPET;
	[PrefabAttribute]
	public GameObject THIEF2;
	[PrefabAttribute]
	public GameObject THIEF2PET;
	[PrefabAttribute]
	public GameObject THIEF3;
	[PrefabAttribute]
	public GameObject THIEF3PET;
	[PrefabAttribute]
	public GameObject SPEEDY;
	[PrefabAttribute]
	public GameObject SPEEDYPET;
	[PrefabAttribute]
	public GameObject SHADOW;
	[PrefabAttribute]
	public GameObject SHADOWPET;
	[PrefabAttribute]
	public GameObject REX;
	[PrefabAttribute]
	public GameObject REXPET;
	[PrefabAttribute]
	public GameObject PET_SOURCE;
	[PrefabAttribute]
	public GameObject PET_SOURCE_WALL;
	
	[PrefabAttribute]
	public GameObject TILE_METAL;
	[PrefabAttribute]
	public GameObject TILE_CHEMISTRY;
	[PrefabAttribute]
	public GameObject TILE_NOSTROMO;
	[PrefabAttribute]
	public GameObject TILE_BORDER_CHEMISTRY;
	[PrefabAttribute]
	public GameObject TILE_BORDER_METAL;
	[PrefabAttribute]
	public GameObject TILE_BORDER_NOSTROMO;
	[PrefabAttribute]
	public GameObject TURBO;

	[PrefabAttribute]
	public GameObject PORTAL;
	[PrefabAttribute]
	public GameObject ROOF;
	[PrefabAttribute]
	public GameObject PORTAL_BASTARD;	

	[PrefabAttribute]
	public GameObject ASSETS_01;

	[PrefabAttribute]
	public GameObject ASSETS_RED;

	[PrefabAttribute]
	public GameObject ASSETS_ALCANTARILLA;

    [PrefabAttribute]
    public GameObject PIPE;
    [PrefabAttribute]
    public GameObject PIPE_BENZENO;

    [PrefabAttribute]
    public GameObject PERCENT_HUD;

    [PrefabAttribute]
    public GameObject TIMER_HUD;

    [PrefabAttribute]
    public GameObject GASOLINE_HUD;

    [PrefabAttribute]
    public GameObject PLATFORM3;
    [PrefabAttribute]
    public GameObject RED_LASER;
    [PrefabAttribute]
    public GameObject PLATFORM_VADER;
    [PrefabAttribute]
    public GameObject PLATFORM_BUBBLE;

    [PrefabAttribute]
    public GameObject PLATFORM_NOSTROMO;
    [PrefabAttribute]
    public GameObject NOSTROMO_CUBE;
    [PrefabAttribute]
    public GameObject HUMAN_ASSETS;
    [PrefabAttribute]
    public GameObject INVISIBLE_ROCK;
    [PrefabAttribute]
    public GameObject CABLES;

    /// <summary>
    /// Holds every assigned prefab field; fields left unassigned are never added.
    /// </summary>
    Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
	/// <summary>
	/// Only fields whose NumberOfInstances is above zero get an entry here.
	/// </summary>
	Dictionary<string, GameObjectFactory> _factories = new Dictionary<string, GameObjectFactory>();
	public static GridPrefabsServer SINGLETON
	{
		get{return _instance;}
	}
	static GridPrefabsServer _instance = null;

	private void Awake()
	{
		// The singleton is overwritten on each Awake, so with two instances in a scene the last
		// one to wake wins.
		_instance = this;

		//reflection vars
		FieldInfo[] fields;
		System.Type t;
		//
		t = this.GetType();
		// GetFields() with no binding flags returns only public fields, so a private or protected
		// field carrying PrefabAttribute is never registered.
		fields = t.GetFields();
		foreach( FieldInfo element in fields )
		{
			var customAttributes = element.GetCustomAttributes(typeof(PrefabAttribute), false) as PrefabAttribute[];
			if( customAttributes.Length > 0 )
			{
				// Only the first PrefabAttribute on a field is read.
				var customAttribute = customAttributes[0];
				var prefab = element.GetValue(this) as GameObject;
				// Unassigned fields are skipped, so the indexer returns null for them and Factory
				// or GetFactory throw for them.
				if( prefab != null )
				{
					_prefabs.Add( element.Name, prefab );
					if( customAttribute.NumberOfInstances > 0)
					{
						CreateFactory( element.Name, prefab, customAttribute.NumberOfInstances );		
					}
				}
			}
		}
	}

	/// <summary>
	/// Reuses an existing factory for the same name instead of replacing it, then initializes it
	/// with this object's transform, the prefab and the instance count.
	/// </summary>
	void CreateFactory( string name, GameObject o, int n )
	{
		if( ! _factories.ContainsKey( name ) )
		{
			_factories.Add( name, new GameObjectFactory() );
		}
		_factories[name].Initialize( transform, o, n );
	}

	public GameObject this[ string name ]
	{
		get
		{ 
			// Returns null for unknown names instead of throwing, unlike Factory and GetFactory.
			if( _prefabs.ContainsKey( name ) )
			{
				return _prefabs[ name ];
			}
			return null;
		}
	}
	
	public GameObject Factory( string name )
	{
		// The dictionary indexer throws KeyNotFoundException when the name has no factory, for
		// example a prefab whose NumberOfInstances is zero.
		return _factories[ name ].Get();
	}

	public GameObjectFactory GetFactory( string name )
	{
		return _factories[ name ];
	}
	
	/// <summary>
	/// Useful functiion if a gridelement is removed ( dead pet reset, ...)
	/// This function release all factory objects that are on an item ( assets, ... )
	/// </summary>
	/// <param name="parent">Parent.</param>
	public void ReleaseAllFactoriesWhoMatchParent( Transform parent )
	{
		// One scratch list is reused and cleared for every factory.
		List<GameObject> remove = new List<GameObject>(10);
		GameObjectFactory factory;
		foreach( KeyValuePair<string, GameObjectFactory> item in _factories )
		{
			remove.Clear();
			factory = item.Value;
			for( int i = 0 ; i < factory.UsedObjects.Count ; i++ )
			{
				// Only objects whose direct parent is the given transform match; deeper
				// descendants are left in use.
				if( factory.UsedObjects[i].transform.parent == parent )
				{
					remove.Add( factory.UsedObjects[i] );
				}
			}
			// Matches are collected first and released in a separate pass, so UsedObjects is not
			// being iterated while P8Utils.FactoryRelease runs; each object is moved back under
			// this server before it is released.
			while( remove.Count > 0 )
			{
				remove[0].transform.parent = this.transform;
				P8Utils.FactoryRelease( remove[0] );
				remove.RemoveAt( 0 );
			}
		}
	}
}
