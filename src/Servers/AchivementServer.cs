using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The achievements of the game: buying credits, watching the credits, unleashing the Swollo flame, and all the gold
/// medals and all the stars of each ship.
/// </summary>
public class AchivementServer : P8Core.P8Component
{
	static AchivementServer _instance = null;

	public static AchivementServer SINGLETON {
		get { return _instance; }
	}

	List<Achivement> _achivements;

	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>Built on first use, when the maps of the ships are known.</summary>
	List<Achivement> Achivements {
		get {
			if (_achivements == null) {
				_achivements = new List<Achivement>();
				_achivements.Add(new AchieveUnlockBank("ACHIEVE_BANK"));
				_achivements.Add(new AchieveUnlockCredits("ACHIEVE_CREDITS"));
				_achivements.Add(new AchieveUnlockSwolloFlame("ACHIEVE_SWOLLOFLAME"));
				for (int ship = 1; LevelServer.SINGLETON.MapsInShip(ship).Count > 0; ship++) {
					_achivements.Add(new AchiveUnlockGoldMedalByShip(GLOBALS.SHIP + ship, "ACHIEVE_GOLD_MEDALS_" + GLOBALS.SHIP + ship));
					_achivements.Add(new AchiveUnlockStarByShip(GLOBALS.SHIP + ship, "ACHIEVE_STARS_" + GLOBALS.SHIP + ship));
				}
				foreach (Achivement achivement in _achivements)
					achivement.UpdateFromServer();
			}
			return _achivements;
		}
	}

	/// <summary>Checks each locked achievement; onUnlocked is called for each one that unlocks now.</summary>
	public void CheckLockedAchievements(Action<Achivement> onUnlocked)
	{
		foreach (Achivement achivement in Achivements) {
			if (achivement.CheckUnlocked()) {
				Debug.Log("ACHIEVEMENT UNLOCKED: " + achivement.ID);
				onUnlocked(achivement);
			}
		}
	}
}
