/*
 * Fills a grid parameter dictionary from default resource files and then applies each entry by
 * reflection. UpdateWithDefaultParameters merges the shared default file, cached after first use,
 * and then a tier-specific file into the caller's dictionary. ReadParams then matches every key
 * against the public method names of this class and invokes the match with the grid and the value
 * string. Most handlers parse the value and store it in ConfigServer.SINGLETON.LightBoard. TARGET
 * and SCRIPTS configure scene objects, and TILE, TILE_BORDER and SHINE_COLOR change how the grid
 * looks.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public static class GridParamsReader
{
  /// <summary>
  /// Loaded on the first access of DefaultParameters and reused by every later call.
  /// </summary>
  private static Dictionary<string, string> _defaultParameters;
  private static string MapDefaultPropertiesResourceFileName = "MapDefault/map_default";
  
  private static Dictionary<string, string> DefaultParameters
  {
    get
    {
      if(_defaultParameters == null)
      {
        _defaultParameters = GetDefaultParameters(LevelServer.SINGLETON.GetMapFullName(MapDefaultPropertiesResourceFileName));
      }
      return _defaultParameters;
    }
  }

  /// <summary>
  /// Order matters: base defaults are written first and tier defaults second, each overwriting keys
  /// already present. So a tier value beats a base value, and both beat whatever dic held before.
  /// mapName is used only to find the map's Tier.
  /// </summary>
  public static void UpdateWithDefaultParameters(string mapName, ref Dictionary<string,string> dic)
  {
    foreach(KeyValuePair<string,string> element in DefaultParameters)
    {
      if(!dic.ContainsKey(element.Key))
      {
        dic.Add(element.Key, element.Value);
      }
      else
      {
        dic[element.Key] = element.Value;
      }
    }

    Map map = LevelServer.SINGLETON.GetMapDescriptor(mapName);
    // The tier file name is the base name plus "_" and the map's Tier.
    string mapDefaultProperties = LevelServer.SINGLETON.GetMapFullName(MapDefaultPropertiesResourceFileName + "_" + map.Tier);

    Dictionary<string, string> tierDefaultParameters = GetDefaultParameters(mapDefaultProperties);
    foreach(KeyValuePair<string,string> element in tierDefaultParameters)
    {
      if(!dic.ContainsKey(element.Key))
      {
        dic.Add(element.Key, element.Value);
      }
      else
      {
        dic[element.Key] = element.Value;
      }
    }
  }

  /// <summary>
  /// A missing resource yields an empty dictionary. A repeated key keeps its last value, and
  /// GetKeyValue skips lines starting with '#'.
  /// </summary>
  private static Dictionary<string, string> GetDefaultParameters(string file)
  {
    Dictionary<string, string> dic = new Dictionary<string, string>();
    TextAsset textAsset = Resources.Load(file) as TextAsset;
    
    if (textAsset != null)
    {
      string[] lines = textAsset.text.Split('\n');
      
      Resources.UnloadAsset(textAsset);
      
      foreach(var line in lines)
      {
        // GetKeyValue takes its line by ref, which a foreach variable cannot be passed as, hence
        // the copy.
        var lineCopy = line;
        string key, value;
        if (GridFileReader.GetKeyValue(ref lineCopy, out key, out value))
        {
          if(!dic.ContainsKey(key))
          {
            dic.Add(key, value);
          }
          else
          {
            dic[key] = value;
          }
        }    
      }
    }
    return dic;
  }

  
  /// <summary>
  /// Every key is compared with the name of each public method of this class; a match is invoked
  /// with grid and the value, and keys with no match are ignored. Dictionary enumeration order is
  /// not defined, so handlers run in no promised order.
  /// </summary>
  public static void ReadParams(Grid grid, Dictionary<string, string> gridParameters)
  {
    System.Type objectType = typeof(GridParamsReader);
    MethodInfo[] methods = objectType.GetMethods();
    foreach(var item in gridParameters)
    {
      for(int i = 0; i < methods.Length; ++i)
      {
        if(methods[i].Name == item.Key)
        {
          ExecuteParameter(grid, methods[i], item.Value);
        }
      }
    }
  }
  
  public static bool ExecuteParameter(Grid grid, MethodInfo method, string args)
  {
    bool ret = false;
    if(method != null)
    {
      // A null target means only static methods can run; an exception inside a handler arrives
      // wrapped in a TargetInvocationException.
      method.Invoke(null, new object[]{grid, args});
      ret = true;
    }
    return ret;
  }
  
  /// <summary>
  /// Runs one handler by name and returns false when no public method has that name.
  /// </summary>
  public static bool ExecuteParameter(Grid grid, string cmd, string args)
  {
    bool ret = false;
    System.Type objectType = typeof(GridParamsReader);
    MethodInfo method = objectType.GetMethod(cmd);
    if(method != null)
    {
      ret = ExecuteParameter(grid, method, args);
    }
    return ret;
  }

  /// <summary>
  /// The value has the shape "Name{params}". The trimmed text before '{' becomes the target, and
  /// the text inside the first braces, if any, is sent as mSetInitialParameters to the GS_Target's
  /// GameObject, where a missing receiver is not an error. A GS_Target must exist in the scene.
  /// </summary>
  public static void TARGET(Grid grid, string args)
  {
    string target = args.Split('{')[0].Trim();
    
    GS_Target gs = Object.FindObjectOfType(typeof(GS_Target)) as GS_Target;
    gs.SetTarget(target);
    
    if(args.Split('{','}').Length > 1)
    {
      string initialParameters = args.Split('{','}')[1];
      gs.gameObject.SendMessage("mSetInitialParameters", initialParameters, SendMessageOptions.DontRequireReceiver);
    }
  }
  
  /// <summary>
  /// Takes comma-separated type names, each with optional {params}; the split on commas comes
  /// first, so params must not contain commas. Params go to the grid's GameObject, so every
  /// component there with mSetInitialParameters receives them, not only the one just added.
  /// </summary>
  public static void SCRIPTS(Grid grid, string args)
  {
    foreach(string script in args.Split(','))
    {
      string scriptType = script.Split('{')[0].Trim();
      System.Type type = System.Type.GetType(scriptType);
      grid.gameObject.AddComponent(type);
      
      if(script.Split('{','}').Length > 1)
      {
        string initialParameters = script.Split('{','}')[1];
        grid.gameObject.SendMessage("mSetInitialParameters", initialParameters, SendMessageOptions.DontRequireReceiver);
      }
    }
  }
  
  /// <summary>
  /// Like the other integer handlers, a value that does not parse stores 0, since TryParse sets its
  /// output to 0 on failure.
  /// </summary>
  public static void AI(Grid grid, string args)
  {
    int numberOfEnemies = 0;
    int.TryParse(args.Trim(), out numberOfEnemies);
    
    ConfigServer.SINGLETON.LightBoard.SetInt(GLOBALS.AI_NUMBER_OF_ENEMIES, numberOfEnemies);
  }

  public static void TIME_CONDITION(Grid grid, string args)
  {
    int time_condition = 0;
    int.TryParse(args.Trim(), out time_condition);
    
    ConfigServer.SINGLETON.LightBoard.SetInt(GLOBALS.TIME_CONDITION, time_condition);
  }

  public static void GASOLINE_CONDITION(Grid grid, string args)
  {
    int gasoline_condition = 0;
    int.TryParse(args.Trim(), out gasoline_condition);
    
    ConfigServer.SINGLETON.LightBoard.SetInt(GLOBALS.GASOLINE_CONDITION, gasoline_condition);
  }

  public static void ROPE_DISTANCE(Grid grid, string args)
  {
    int value = 0;
    int.TryParse(args.Trim(), out value);

    ConfigServer.SINGLETON.LightBoard.SetInt(GLOBALS.ROPE_DISTANCE, value);

  }

  public static void AVATAR_MAX_PETS(Grid grid, string args)
  {
    int value = 0;
    int.TryParse(args.Trim(), out value);

    ConfigServer.SINGLETON.LightBoard.SetInt(GLOBALS.AVATAR_MAX_PETS, value);
  }

  /// <summary>
  /// Takes "col,row", e.g. "3, 5" stores column 3 and row 5; fewer than two values leave the start
  /// cell unchanged.
  /// </summary>
  public static void AVATAR(Grid grid, string args)
  {
    string[] values = args.Trim().Split(',');
    if(values.Length >= 2)
    {
      int col = 0;
      int row = 0;
      int.TryParse(values[0], out col);
      int.TryParse(values[1], out row);
      ConfigServer.SINGLETON.LightBoard.SetInt(GLOBALS.AVATAR_START_COL, col);
      ConfigServer.SINGLETON.LightBoard.SetInt(GLOBALS.AVATAR_START_ROW, row);

    }
  }
  
  public static void DIRTY_LEVEL(Grid grid, string args)
  {
    int dirtyLevel = 0;
    int.TryParse(args.Trim(), out dirtyLevel);
    
    ConfigServer.SINGLETON.LightBoard.SetInt(GLOBALS.DIRTY_LEVEL, dirtyLevel);
  }
  
  public static void FLOOR(Grid grid, string args)
  {

  }

  public static void TILE(Grid grid, string args)
  {
    // Looks the name up in GridPrefabsServer; a name with no prefab leaves the tile style as it
    // was.
    GameObject tile = GridPrefabsServer.SINGLETON[args];
    if(tile != null)
    {
      Grid.SINGLETON.SetPrefabTileStyle(tile);
    }
  }

  public static void TILE_BORDER(Grid grid, string args)
  {
    GameObject tileBorder = GridPrefabsServer.SINGLETON[args];
    if(tileBorder != null)
    {
      Grid.SINGLETON.PrefabTileBorder = tileBorder;
    }
  }

  /// <summary>
  /// Each medal value goes under its own LightBoard key; non-numeric text stores 0.
  /// </summary>
  public static void MEDAL_GOLD(Grid grid, string args)
  {
    int value = 0;
    int.TryParse(args.Trim(), out value);
    
    ConfigServer.SINGLETON.LightBoard.SetInt(GLOBALS.MEDAL_GOLD, value);
  }
  
  public static void MEDAL_SILVER(Grid grid, string args)
  {
    int value = 0;
    int.TryParse(args.Trim(), out value);
    
    ConfigServer.SINGLETON.LightBoard.SetInt(GLOBALS.MEDAL_SILVER, value);
  }
  
  public static void MEDAL_BRONZE(Grid grid, string args)
  {
    int value = 0;
    int.TryParse(args.Trim(), out value);
    
    ConfigServer.SINGLETON.LightBoard.SetInt(GLOBALS.MEDAL_BRONZE, value);
  }
  
  public static void MEDAL_NONE(Grid grid, string args)
  {
    int value = 0;
    int.TryParse(args.Trim(), out value);
    
    ConfigServer.SINGLETON.LightBoard.SetInt(GLOBALS.MEDAL_NONE, value);
  }
 
  /// <summary>
  /// Each comma-separated entry looks like "BOMB{count=3}". The text before '{' becomes the
  /// LightBoard key, and the text after the first '=' up to ';' or the brace becomes its value,
  /// here "3". Empty entries are skipped, and the empty catch drops malformed ones.
  /// </summary>
  public static void ITEM_BOX(Grid grid, string args)
  {
    string[] strs = args.Split(new char[]{','});
    for(int i = 0; i < strs.Length; ++i)
    {
      if (!string.IsNullOrEmpty(strs[i]))
      {
        try
        {
          string s = strs[i];
          string itemStr = s.Split('{')[0].Trim();
          string item = s.Split('{','}')[1];
          string quantity = item.Split('=',';')[1];
          ConfigServer.SINGLETON.LightBoard[itemStr] = quantity;
        }
        catch
        {
        }
      }
    }
  }

  public static void GOD_RAYS_COLOR(Grid grid, string args)
  {
    // Stored as the raw string; nothing parses it here.
    ConfigServer.SINGLETON.LightBoard[GLOBALS.GOD_RAYS_COLOR] = args;
  }

  public static void SHINE_COLOR(Grid grid, string args)
  {
    grid.ShiningColor = UTILS.ColorFromString(args);
  }
  
  //TUTORIALS
  
  public static void SWIPE_TUTORIAL(Grid grid, string args)
  {
    // Tutorial flags default to true: only a value that bool.TryParse reads as false, such as
    // "false" in any case, turns one off.
    bool value = true;
    if(!bool.TryParse(args.Trim(), out value)) value = true;
    ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.SWIPE_TUTORIAL, value);
  }
  
  public static void STOP_TUTORIAL(Grid grid, string args)
  {
    bool value = true;;
    if(!bool.TryParse(args.Trim(), out value)) value = true;
    ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.STOP_TUTORIAL, value);
  }
  
  public static void PETSOURCE_TUTORIAL(Grid grid, string args)
  {
    bool value = true;
    if(!bool.TryParse(args.Trim(), out value)) value = true;
    ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.PETSOURCE_TUTORIAL, value);
  }
  
  public static void SHOP_TUTORIAL(Grid grid, string args)
  {
    bool value = true;
    if(!bool.TryParse(args.Trim(), out value)) value = true;
    ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.SHOP_TUTORIAL, value);
  }
  
  public static void ITEM_TUTORIAL(Grid grid, string args)
  {
    bool value = true;
    if(!bool.TryParse(args.Trim(), out value)) value = true;
    ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.ITEM_TUTORIAL, value);
  }
  
  public static void SEAL_TUTORIAL(Grid grid, string args)
  {
    bool value = true;
    if(!bool.TryParse(args.Trim(), out value)) value = true;
    ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.SEAL_TUTORIAL, value);
  }
  
  public static void GAS_TUTORIAL(Grid grid, string args)
  {
    bool value = true;
    if(!bool.TryParse(args.Trim(), out value)) value = true;
    ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.GAS_TUTORIAL, value);
  }
  
  /// <summary>
  /// Same rule as the other tutorial flags: an empty or unparseable value keeps this one on.
  /// </summary>
  public static void M_PALL_TUTORIAL(Grid grid, string args)
  {
    bool value = true;
    if(!bool.TryParse(args.Trim(), out value)) value = true;
    ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.M_PALL_TUTORIAL, value);
  }
  
  public static void M_CATCH_TUTORIAL(Grid grid, string args)
  {
    bool value = true;
    if(!bool.TryParse(args.Trim(), out value)) value = true;
    ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.M_CATCH_TUTORIAL, value);
  }
  
  public static void M_SURV_TUTORIAL(Grid grid, string args)
  {
    bool value = true;
    if(!bool.TryParse(args.Trim(), out value)) value = true;
    ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.M_SURV_TUTORIAL, value);
  }
  
  /// <summary>
  /// Same true-by-default rule applies here.
  /// </summary>
  public static void M_PEND_TUTORIAL(Grid grid, string args)
  {
    bool value = true;
    if(!bool.TryParse(args.Trim(), out value)) value = true;
    ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.M_PEND_TUTORIAL, value);
  }
}
