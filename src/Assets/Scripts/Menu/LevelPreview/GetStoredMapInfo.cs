/*
 * Shows the chosen map's stored record, medal and star before play, and slides this object from
 * StartPos to EndPos over half a second. Start reads the map key from the light board and checks
 * whether the player's gold medals meet the map's requirement. If they do, it parses the
 * persistent entry for that map and sets the credit-gated buttons. Either way it writes
 * LEVEL_RECORD, LEVEL_MEDAL and LEVEL_STAR to the light board for later scenes.
 */
using UnityEngine;

/// <summary>
/// This component get the map information and shows it before play  
/// </summary>
public class GetStoredMapInfo : MonoBehaviour {

   public TextMesh MapName;

   // Which texts are shown 
   public TextMesh Record;
   // Which medal will be shown
   public GameObject Medal;
   public GameObject Star;
   // Let's setup the sprite components with each medal
   public string Gold;
   public string Silver;
   public string Bronze;
   // Get button to activate
   public GameObject PlayButton;
   public GameObject ShopButton;
   public GameObject NoCreditsWindow;

   // Rotating rays behind medal
   public RotatingRaysOnMedal MedalRays;

   // Positions to move information
   public Vector3 StartPos;
   public Vector3 EndPos;

   // Use this for initialization
   void Start () {
      // Start Coroutine
      StartCoroutine (UTILS.CoPosition(transform, StartPos, EndPos, 0.5f));

		string map_name = ConfigServer.SINGLETON.LightBoard[GLOBALS.CHOSEN_MAP];
      MapName.text =  GetMapName(map_name);

		if (IsAvailable(map_name)) {
			// Let's see if the PersistentBoard has the resource...
			string mapInfo = ConfigServer.SINGLETON.PersistentBoard[map_name];
			// The stored entry is read as "MEDAL, milliseconds, True|False", for example
			// "MEDAL_SILVER, 83500, True".
			if(!string.IsNullOrEmpty(mapInfo)) {
            string[] parts = mapInfo.Split(new[]{", "}, System.StringSplitOptions.RemoveEmptyEntries);
            int min;
            int seconds;
            int milliseconds = 0;
            // If parsing fails, TryParse leaves milliseconds at 0, and that 0 is stored as the
            // record.
            int.TryParse(parts[1], out milliseconds);
            ConfigServer.SINGLETON.LightBoard.SetInt(GLOBALS.LEVEL_RECORD, milliseconds);
            
            Record.text = UTILS.FormatSeconds(milliseconds, out min, out seconds);

            switch(parts[0]) {
               case "MEDAL_GOLD":
                  Medal.GetComponent<SpriteComponent>().CurrentFrame = Gold;
                  MedalRays.SetRays("Gold", 0);
                break;
               case "MEDAL_SILVER":
                  Medal.GetComponent<SpriteComponent>().CurrentFrame = Silver;
                  MedalRays.SetRays("Silver", 0);
                break;
               case "MEDAL_BRONZE":
                  Medal.GetComponent<SpriteComponent>().CurrentFrame = Bronze;
                  MedalRays.SetRays("Bronze", 0);
                  break;
               case "MEDAL_NONE":
                  Medal.SetActive(false);
                  break;
            }
            ConfigServer.SINGLETON.LightBoard[GLOBALS.LEVEL_MEDAL] = parts[0];

            Star.SetActive(parts[2] == "True" ? true : false);
            // The published flag is read back from the Star object's activeInHierarchy, so it also
            // depends on Star's parents being active.
            ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.LEVEL_STAR, Star.activeInHierarchy );

			} else {
            Record.text = "--:--";
            Medal.SetActive(false);
            ConfigServer.SINGLETON.LightBoard[GLOBALS.LEVEL_MEDAL] = "MEDAL_NONE";
            // int.MaxValue marks that no record has been set yet.
            ConfigServer.SINGLETON.LightBoard.SetInt(GLOBALS.LEVEL_RECORD, int.MaxValue);
            ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.LEVEL_STAR, false);
            if(Star) {
               Star.SetActive(false);
            }
			}

         // Let's see the credits
         int credits_min = 0;
         // credits_min starts at 0 and is passed by ref so the board can overwrite it.
         ConfigServer.SINGLETON.LightBoard.GetInt("CREDITS_MIN_FOR_PLAYING", ref credits_min);
         // For example, a wallet of 5 with credits_min 10 gives false, which hides Play and shows
         // the no-credits window and the shop button.
         var can_play = PlayersServer.SINGLETON.Player0.Wallet >= credits_min ? true : false;
         PlayButton.SetActive(can_play);
         NoCreditsWindow.SetActive(!can_play);
         ShopButton.SetActive(!can_play);
		} else {
         Record.text = "NOT AVAILABLE"; 
         Medal.SetActive(false);
         ConfigServer.SINGLETON.LightBoard[GLOBALS.LEVEL_MEDAL] = "MEDAL_NONE";
         ConfigServer.SINGLETON.LightBoard.SetInt(GLOBALS.LEVEL_RECORD, int.MaxValue);
         ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.LEVEL_STAR, false);
         if(Star) {
            Star.SetActive(false);
         }
			if(PlayButton) {
            PlayButton.SetActive(false);
			}
         if(ShopButton) {
            ShopButton.SetActive(false);
         }
      }
	}

	/// <summary>
	/// Counts as available when no map descriptor is found; otherwise the player needs at least the
	/// map's Gold_Medals count.
	/// </summary>
	bool IsAvailable(string map_name) {
		bool isAvailable = true;
		// Get Map from names.
      Map map = LevelServer.SINGLETON.GetMapDescriptor(map_name);
		if (map != null) {
         isAvailable = PlayersServer.SINGLETON.Player0.GoldMedals >= 
            map.Gold_Medals;
		}
		return isAvailable;
	}

	/// <summary>
	/// Also writes MapName.text itself, and returns the raw map key when no descriptor is found.
	/// </summary>
	string GetMapName (string map_name){
		// Get Map from names.
      Map map = LevelServer.SINGLETON.GetMapDescriptor(map_name);

      // Set the mission text
      if (map != null) {
         // For tier 2, level 3 this gives "– <localized MISSION> 2.3 –".
         string name = "– " + LocalizationServer.SINGLETON["MISSION"] + " " + map.Tier + "." + map.Level + " –";
         MapName.text =  name;
         return name;
		}

      return map_name;
	}
} // /GetStoredMapInfo
