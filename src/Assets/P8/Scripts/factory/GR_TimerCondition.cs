/*
 * Works as a time-limit game condition: the level ends once the gameplay clock reaches the
 * configured limit. mSetInitialParameters reads "time" into _maxTime and writes it to the
 * TIME_CONDITION board entry. After Initialize shows the timer HUD, Update compares
 * GameplayTimeServer.SINGLETON.Time with the limit each frame, and when time runs out it disables
 * itself and sends "mEndTime" to the GameStateManager.
 */
using UnityEngine;
using P8Core.P8Time;

/// <summary>
/// Timer condition.
/// </summary>
public class GR_TimerCondition : P8Core.P8Component, IGameCondition
{
	//Private
	float _accumTime = 0;
	/// <summary>
	/// Default limit used until mSetInitialParameters overrides it.
	/// </summary>
	float _maxTime = 30;
	bool _isInitialized = false;
	// - Properties ----------
	public float TimeLeft { get{ if( GameplayTimeServer.SINGLETON != null ) return _maxTime - GameplayTimeServer.SINGLETON.Time; else return 0;} }
	// - Functions -----------
	
	private void mSetInitialParameters( string parameters )
	{
		// The parameter is read as an int, so the limit is always a whole number.
		int t = GameEditor.ProcessParameters( parameters ).GetParameter<int>( "time" );
		_maxTime = t;
		
		ConfigServer.SINGLETON.LightBoard.SetInt( GLOBALS.TIME_CONDITION, t );
	}
	
	// SYSTEM FUNCTIONS
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	// IGameCondition Implementation ------------------
	public bool IsInitialized { get{ return _isInitialized; } }
	public void Initialize()
	{
		if( !IsInitialized )
		{
			//We set HUD to visible
			GUIGameServer.SINGLETON.EnableTimer( true );
			
			_isInitialized = true;
		}
	}
	public void Release()
	{
		if( IsInitialized )
		{
			GUIGameServer.SINGLETON.EnableTimer( false );
			_isInitialized = false;
		}
	}
	
	protected override void Update ()
	{
		base.Update ();
		if( !IsInitialized )
		{
			return;
		}
		
		_accumTime = GameplayTimeServer.SINGLETON.Time;
		// TimeLeft is not clamped; with a limit of 30 and a clock at 32 it is -2, which still ends
		// the time.
		if( TimeLeft <= 0 )
		{
			EndTime();
		}
	}
	
	private void EndTime()
	{
		// Disabling stops Update, so EndTime runs only once per enable.
		this.enabled = false;
		GameStateManager gp = FindObjectOfType( typeof(GameStateManager) ) as GameStateManager;
		gp.SendMessage( "mEndTime", SendMessageOptions.DontRequireReceiver );
	}
}
