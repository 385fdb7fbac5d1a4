using P8.Achievement;
using P8Core.K8;
using P8Core.P8Log;
using System.Collections.Generic;

/// <summary>
/// Gets if the player obatined all the stars of a ship. It must be a string with the name of the ship.
/// </summary>
public class AchiveUnlockStarByShip : Achivement {

	public  AchiveUnlockStarByShip(string ship, string id) {
		ShipName = ship;
		Init(id);
	}

	public string ShipName {
		get {
			return _shipName;
		}
		set {
			_shipName = value;
		}
	}

	string _shipName;

	/// <summary>
	/// Unlocked only when every map of the ship has a saved record whose third entry is exactly
	/// "True". A ship with no maps counts as unlocked.
	/// </summary>
	protected override bool _CheckUnlocked() {
		string container;
      List<string> maps_in_ship = LevelServer.SINGLETON.MapsInShip (LevelServer.CURRENT_SHIP_FROM_NAME_N(ShipName));
		for (int i = 0; i < maps_in_ship.Count; i++) {
         // Get the information about the current chosen map
			container = ConfigServer.SINGLETON.PersistentBoard[maps_in_ship[i]];
			
			// No resources -there's no star.
			if(string.IsNullOrEmpty(container)) {
				return false;

			}

			// Split on ", " with empty entries dropped. A record must keep at least three entries
			// to be read here.
			string[] parts = container.Split(new []{", "}, System.StringSplitOptions.RemoveEmptyEntries);
			// Validate star.
			if(parts[2] != "True") {
				return false;
			}
		}
		return true;
	}

	public override void UpdateFromServer() {
	}
}
