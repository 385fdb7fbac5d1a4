using UnityEngine;

/// <summary>
/// This component get the map name and show it in the TextMesh attribute. 
/// </summary> 
public class GetMapName : MonoBehaviour {

   public TextMesh MapName;
   public TextMesh Mission;
   // Use this for initialization
   void Start () {
		string map_name = ConfigServer.SINGLETON.LightBoard[GLOBALS.CHOSEN_MAP];
      GetMapNameFunc(map_name);
	}

	void GetMapNameFunc (string map_name){
		// Get Map from names.
		Map map = LevelServer.SINGLETON.GetMapDescriptor(map_name);

		// Set the mission text
		if (map != null) {
         if(Mission != null) {
            // With tier 2 and level 5 this reads the localized mission word, a space, then "2.5".
            Mission.text =  LocalizationServer.SINGLETON["MISSION"] + " " + map.Tier + "." + map.Level;
         } else {
            MapName.text =  LocalizationServer.SINGLETON["MISSION"] + "\n" + map.Tier + "." + map.Level;
         }
		}

	}
	
} // /GetMapName
