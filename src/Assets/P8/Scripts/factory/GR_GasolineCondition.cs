/*
 * Works as a fuel game condition: each grid step taken by Player0 uses one unit, and the level is
 * lost when no units remain. When the player exposes ICar, steps are counted through its
 * OnNewPositionReached event; otherwise Update polls the grid position every frame.
 * mSetInitialParameters sets the budget from the "tiles" parameter, and Initialize must run before
 * any counting happens; Release hides the HUD and unsubscribes. On loss the component disables
 * itself and sends "mLose" to the GameStateManager.
 */
using UnityEngine;
using P8Core.P8Time;

/// <summary>
/// Gasoline condition.
/// </summary>
public class GR_GasolineCondition : P8Core.P8Component, IGameCondition
{
	//Private
	int _accumTiles = 0;
	/// <summary>
	/// Budget used until mSetInitialParameters overrides it.
	/// </summary>
	int _maxTiles = 30;
	/// <summary>
	/// Last grid position seen, used only by the polling path.
	/// </summary>
	Vector2 _oldPosition;
	ICar _playersCar;
	/// <summary>
	/// Guards against subscribing twice or showing the HUD twice.
	/// </summary>
	bool _isInitialized = false;
	// - Properties ----------
	public int GasolineLeft { get{ int _gasoLeft = _maxTiles - _accumTiles; _gasoLeft = _gasoLeft < 0 ? 0 : _gasoLeft; return _gasoLeft;} }
	// - Functions -----------
	
	private void mSetInitialParameters( string parameters )
	{
		_maxTiles = GameEditor.ProcessParameters( parameters ).GetParameter<int>( "tiles" );
		
		// Writes 0 to the TIME_CONDITION board entry.
		ConfigServer.SINGLETON.LightBoard.SetInt( GLOBALS.TIME_CONDITION, 0 );
	}
	
	// SYSTEM FUNCTIONS
	protected override void OnDestroy()
	{
		if( _playersCar != null )
		{
			// Unsubscribes here too, because the object may be destroyed without Release having
			// been called.
			_playersCar.OnNewPositionReached -= new OnMovementDirectionHandler(car_OnNewPositionReached);
		}
		_playersCar = null;
		
		base.OnDestroy();
	}
	
	// IGameCondition Implementation ------------------
	public bool IsInitialized { get{ return _isInitialized; } }
	public void Initialize()
	{
		if( !IsInitialized )
		{
			//We set HUD to visible
			GUIGameServer.SINGLETON.EnableGasoline( true );
			//We set new position, to count #tiles from ZERO
			_oldPosition = AvatarManager.SINGLETON.Player0.GridController.CurrentGridPosition;
			// A null result selects the polling path in Update.
			_playersCar = P8Utils.GetInterface<ICar>( AvatarManager.SINGLETON.Player0 );
			if( _playersCar != null )
			{
				_playersCar.OnNewPositionReached += new OnMovementDirectionHandler(car_OnNewPositionReached);
			}
			// Pushes the starting value so the HUD is correct before the first step.
			GUIGameServer.SINGLETON.CurrentGasoline = GasolineLeft;
			
			_isInitialized = true;
		}
	}
	public void Release()
	{
		if( IsInitialized )
		{
			_isInitialized = false;
			GUIGameServer.SINGLETON.EnableGasoline( false );
			if( _playersCar != null )
			{
				// _playersCar is kept after Release, and Initialize resolves it again before use.
				_playersCar.OnNewPositionReached -= new OnMovementDirectionHandler(car_OnNewPositionReached);
			}
		}
	}

	void car_OnNewPositionReached (ICar owner)
	{
		DecreaseGasoline( 1 );
		// GasolineLeft is clamped at zero, so with 30 tiles the 30th step triggers the loss.
		if( GasolineLeft <= 0 )
		{
			Lose();
		}
	}
	
	protected override void Update ()
	{
		base.Update ();
		if( !IsInitialized )
		{
			return;
		}
		
		// Polling applies only when no ICar was found, which stops the same step from being
		// counted by both the event and polling.
		if( _playersCar == null )
		{
			// One unit is taken per frame in which the position changed, however far the player
			// moved in that frame.
			if( !UTILS.SamePosition( AvatarManager.SINGLETON.Player0.GridController.CurrentGridPosition, _oldPosition ) )
			{
				_oldPosition = AvatarManager.SINGLETON.Player0.GridController.CurrentGridPosition;
				
				DecreaseGasoline( 1 );
			}
			// Checked every frame even without movement, so a zero budget loses on the first
			// update after Initialize.
			if( GasolineLeft <= 0 )
			{
				Lose();
			}
		}
	}
	
	private void Lose()
	{
		// Disabling stops Update, so the polling path does not report the loss again.
		this.enabled = false;
		GameStateManager gp = FindObjectOfType( typeof(GameStateManager) ) as GameStateManager;
		gp.SendMessage( "mLose", SendMessageOptions.DontRequireReceiver );
	}
	
	private void DecreaseGasoline( int amount )
	{
		// _accumTiles can go past _maxTiles; GasolineLeft clamps the shown value at zero.
		_accumTiles += amount;
		GUIGameServer.SINGLETON.CurrentGasoline = GasolineLeft;
	}
}
