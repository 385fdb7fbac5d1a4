/*
 * Makes itself the static instance on Awake and indexes ship prefabs by field name, so callers can
 * fetch a ship by a string such as "Ship0".
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// This component has all kind of ships
/// </summary>
public class ShipPrefabsServer : MonoBehaviour {

   public static string DefaultShip = "Ship0";
   static private ShipPrefabsServer _instance;
   public static ShipPrefabsServer SINGLETON {
      get {
         return _instance;
      }
   }

   // The ship prefabs, found by reflection through the [Prefab] attribute
   [Prefab]
	public	GameObject Ship0;
   [Prefab]
	public	GameObject Ship1;
   [Prefab]
	public	GameObject Ship2;
   [Prefab]
	public	GameObject Ship3;
   [Prefab]
	public	GameObject Ship4;

   private Dictionary<string, GameObject> _prefabs = new Dictionary<string,GameObject>();

   void Awake() {

      _instance = this;
      Type type = GetType();
      // Only fields that carry [Prefab] and hold a non-null GameObject are added, keyed by field
      // name, so an unassigned slot is skipped.
      FieldInfo[] fields = type.GetFields();
      foreach(FieldInfo fieldInfo in fields) {
         if(fieldInfo.GetCustomAttributes(typeof(PrefabAttribute), false).Length > 0) {
            GameObject o = fieldInfo.GetValue(this) as GameObject;
            if(o != null) {
               _prefabs.Add(fieldInfo.Name, o);
            }
         }
      }
   }

   /// <summary>
   /// Returns null for an unknown name; ViewerMap then falls back to DefaultShip.
   /// </summary>
   public GameObject this[string name] {
      get {
         if(_prefabs.ContainsKey(name))
            return _prefabs[name];
         return null;
      }
   }
} // / ShipPrefabsServer
