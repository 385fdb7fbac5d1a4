/*
 * Keeps the list of avatars in play and binds them to players. InitializeAvatarsForPlayers reuses
 * an unowned avatar carrying a PlayerDescriptor, or instantiates the AVATAR prefab, and
 * initializes it for each enabled player. Avatars join through RegisterAvatar and leave through
 * UnregisterAvatar. Win and lose results are broadcast as Unity messages. Pressing P hands
 * keyboard control to the next non-player avatar.
 */
using P8Core;
using System.Collections.Generic;
using P8Core.P8Player;
using P8Core.P8Input;
using System.Linq;
using UnityEngine;

public class AvatarManager : P8Component 	
{
	private static AvatarManager _instance = null;
	public static AvatarManager SINGLETON { get { return _instance; } }
	
	public GameObject AvatarPrefab;
	private List<Avatar> _avatarsInGame = new List<Avatar>(); 
	public List<Avatar> AvatarsInGame { get { return _avatarsInGame; } }
	
	/// <summary>
	/// Linear search that returns the first avatar bound to that player, or null.
	/// </summary>
	public Avatar this[PlayerSoot player]
	{
		get
		{
			for( int i = 0; i < _avatarsInGame.Count ; i++ )
			{			
				var p = _avatarsInGame[i].Player;
				if( p == player )
				{
					return _avatarsInGame[i]; 
				}
			}
			return null;
		}
	}
	
	public Avatar Player0
	{
		get
		{
			return this[PlayersServer.SINGLETON.Player0];
		}
	}
	
	void Awake()
	{
		_instance = this;
	}
	
	/// <summary>
	/// Disabled players are skipped. Each enabled player gets a reused or new avatar, then
	/// PlayerInitialization.
	/// </summary>
	public void InitializeAvatarsForPlayers( Grid grid )
	{
	
		var players = PlayersServer.SINGLETON.Players;
		foreach( PlayerSoot player in players )
		{			
			if( player.Enable )
			{				
				var avatar = FindAvatarForPlayer( player );
				if( avatar == null ) avatar = CreateAvatarForPlayer( player );
				avatar.PlayerInitialization( player );				
			}			
		}
	}
	/// <summary>
	/// Avatar currently driven by the keyboard through AddPlayer, or null.
	/// </summary>
	private Avatar player1;
	

	private void AddPlayer()
	{
		// Index of the released avatar; the search resumes after it and wraps around. With four
		// avatars and the current one at index 1, candidates are tried in the order 2, 3, 0, 1.
		int first_player_from = 0;
		//desconectar el player de player1
		if( player1 != null )
		{
			for( int i = 0; i < AvatarsInGame.Count; i++  )
			{
				var avatar = AvatarsInGame[i];
				if( avatar == player1 )
				{
					first_player_from = i;
					break;
				}
			}
		
			var interfaces = player1.GetInterfaces< IMovementDescriptor >();
			
			// Re-enabling its descriptors hands control back to slider input.
			foreach( var i in interfaces )
			{
				i.Owner.enabled = true;
			}
			
			player1.GetComponent<PacmanMovement>().D_KeyBoard = false;
			player1 = null;
		}
		
		for( int i = first_player_from + 1 ;  player1 == null && i < AvatarsInGame.Count; i++ )
		{
			var player = AvatarsInGame[i];	
			
			if( player.IsPlayer  )
			{
			 continue;	
			}
		
			var interfaces = player.GetInterfaces< IMovementDescriptor >();
			
			// Disabling the chosen avatar's descriptors keeps their input from competing with the
			// keyboard. Each candidate must carry a PacmanMovement.
			foreach( var descriptor in interfaces )
			{
				descriptor.Owner.enabled = false;
			}
			
			player.GetComponent<PacmanMovement>().D_KeyBoard = true;
			player1 = player;
		}
	
		// Wraps to the start, up to and including the previous index, so the released avatar is
		// picked again if it is the only candidate.
		for( int i = 0 ; player1 == null && i < first_player_from + 1 ; i++ )
		{
			var player = AvatarsInGame[i];
			
			if( player.IsPlayer  )
			{
			 continue;	
			}
		
			var interfaces = player.GetInterfaces< IMovementDescriptor >();
			
			foreach( var descriptor in interfaces )
			{
				descriptor.Owner.enabled = false;
			}
		
			player.GetComponent<PacmanMovement>().D_KeyBoard = true;
			player1 = player;
		}
	}
	
	public void NotifyPlayerWin()
	{
		// Win goes only to player avatars, while mEndLevel goes to every avatar.
		// DontRequireReceiver lets objects without a handler ignore the message.
		for( int i = 0; i <  SINGLETON.AvatarsInGame.Count ; i ++ )
		{
			if( SINGLETON.AvatarsInGame[i].IsPlayer )
			{
				SINGLETON.AvatarsInGame[i].SendMessage("Win", SendMessageOptions.DontRequireReceiver);
			} 
			
			SINGLETON.AvatarsInGame[i].SendMessage("mEndLevel", SendMessageOptions.DontRequireReceiver);
		}
	}
	public void NotifyPlayerLose()
	{
		for( int i = 0; i <  SINGLETON.AvatarsInGame.Count ; i ++ )
		{
			if( SINGLETON.AvatarsInGame[i].IsPlayer )
			{
				SINGLETON.AvatarsInGame[i].SendMessage("Lost", SendMessageOptions.DontRequireReceiver);
			}
			
			SINGLETON.AvatarsInGame[i].SendMessage("mEndLevel", SendMessageOptions.DontRequireReceiver);
		}
	}
		
	protected override void Update ()
	{
		base.Update ();
		
		if( Input.GetKeyDown( KeyCode.P )  )
		{
			AddPlayer();
		}
	}
	
	private Avatar FindAvatarForPlayer( PlayerSoot p )
	{
		Avatar avatarToInitialize = null;
		// There is no break, so when several avatars qualify, the last one in the list is
		// returned.
		for( int i = 0; i < _avatarsInGame.Count ; i++ )
		{
			var descriptor = _avatarsInGame[i].GetComponent<PlayerDescriptor>();
			if( descriptor && _avatarsInGame[i].Player == null)
			{
				avatarToInitialize = _avatarsInGame[i];
			} 
		}
		return avatarToInitialize;
	}
			
	Avatar CreateAvatarForPlayer( PlayerSoot p )
	{
		GameObject go = GameObject.Instantiate( GridPrefabsServer.SINGLETON["AVATAR"]);
		// Parented under the manager and registered, so the indexer and FindAvatarForPlayer can
		// find it.
		go.transform.parent = transform;
		Avatar instanceAvatar = go.GetComponent<Avatar>();			
		RegisterAvatar( instanceAvatar );
		return instanceAvatar;
	}

	public void DestroyAvatarFromPlayer(Avatar avatar )
	{
		avatar.Player.Enable = true;
		avatar.SendMessage("mKill", SendMessageOptions.DontRequireReceiver );
	}
	
	public void RegisterAvatar( Avatar avatar )
	{
		if( !_avatarsInGame.Contains( avatar ))
		{
			_avatarsInGame.Add( avatar );
		}
	}
	
	public void UnregisterAvatar( Avatar avatar )
	{
		_avatarsInGame.Remove( avatar );	
		// Clean inventory when the player dissapear
		if( avatar.IsPlayer && avatar.Player != null )
		{
			avatar.Player.CleanInventory();
		}
	}
	
}
