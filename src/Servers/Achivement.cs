/// <summary>
/// An achievement of the game: it unlocks once its condition (_CheckUnlocked) holds, and stays unlocked (saved in
/// PersistentBoard UNLOCKED_ACHIVEMENTS as a comma-separated list of achievement IDs).
/// </summary>
public abstract class Achivement
{
	string _id;

	public string ID {
		get { return _id; }
	}

	protected void Init(string id)
	{
		_id = id;
	}

	protected abstract bool _CheckUnlocked();

	/// <summary>Brings the achievement up to date with the achievements service.</summary>
	public abstract void UpdateFromServer();

	public bool Unlocked {
		get { return System.Array.IndexOf(UnlockedIDs(), _id) >= 0; }
	}

	/// <summary>Unlocks the achievement if its condition holds now; true when it was unlocked by this call.</summary>
	public bool CheckUnlocked()
	{
		if (Unlocked || !_CheckUnlocked())
			return false;
		string saved = ConfigServer.SINGLETON.PersistentBoard[GLOBALS.UNLOCKED_ACHIVEMENTS];
		ConfigServer.SINGLETON.PersistentBoard[GLOBALS.UNLOCKED_ACHIVEMENTS] = string.IsNullOrEmpty(saved) ? _id : saved + "," + _id;
		return true;
	}

	static string[] UnlockedIDs()
	{
		string saved = ConfigServer.SINGLETON.PersistentBoard[GLOBALS.UNLOCKED_ACHIVEMENTS];
		return string.IsNullOrEmpty(saved) ? new string[0] : saved.Split(',');
	}
}
