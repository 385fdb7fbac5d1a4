using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The players of the game. Player0 is the one at the device.
/// </summary>
public class PlayersServer : P8Core.P8Component
{
	static PlayersServer _instance = null;

	public static PlayersServer SINGLETON {
		get { return _instance; }
	}

	List<PlayerSoot> _players = new List<PlayerSoot>();

	public List<PlayerSoot> Players {
		get { return _players; }
	}

	public PlayerSoot Player0 {
		get { return _players.Count > 0 ? _players[0] : null; }
	}

	void Awake()
	{
		_instance = this;
		_players.Add(new PlayerSoot());
		DontDestroyOnLoad(gameObject);
	}
}
