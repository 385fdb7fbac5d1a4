/*
 * Drives a simple state machine over GameState components on the same object. Awake hands each
 * state this manager, Start activates EntryPoint, and each Update calls the current state's
 * OnUpdate. Transitions deactivate the old state before activating the new one. A level load
 * forces ExitPoint, and Reset returns to EntryPoint.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Input;

public class GameStateManager : P8Component, IGameStateManager
{
    private static GameStateManager _instance = null;
    public static GameStateManager SINGLETON
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;

        // Every GameState found on this object gets a back reference, so states can request
        // transitions themselves.
        GameState[] gameStates = GetComponents<GameState>();
        foreach (var item in gameStates)
        {
            item.GameStateManager = this;
        }
    }

    void OnEnable()
    {
        InputServer.SINGLETON.OnEscapePressed += OnEscapePressed;
        Core.SINGLETON.OnLoadLevel += SINGLETON_OnLoadLevel;
    }

    void SINGLETON_OnLoadLevel()
    {
        ChangeState(ExitPoint);
    }

    void OnEscapePressed(ref bool managed)
    {
        // Marks escape as not handled here, leaving it to other listeners.
        managed = false;
    }

    public GameState EntryPoint;
    public GameState ExitPoint;
    GameState _currentGameState;

    protected override void Start()
    {
        base.Start();

        _currentGameState = EntryPoint;
        _currentGameState.Active = true;
    }

    protected override void Update()
    {
        base.Update();

        if (_currentGameState != null)
        {
            _currentGameState.OnUpdate();
        }
    }

    void OnDisable()
    {
        Core.SINGLETON.OnLoadLevel -= SINGLETON_OnLoadLevel;
        InputServer.SINGLETON.OnEscapePressed -= OnEscapePressed;
    }

	#region IGameStateManager
	/// <summary>
	/// The old state is switched off before the new one is switched on, so two states are never
	/// active at once. A null newState throws on the activation line.
	/// </summary>
	public void ChangeState(GameState newState)
	{
		if(_currentGameState != null)
		{
			_currentGameState.Active = false;
        }
        _currentGameState = newState;
        _currentGameState.Active = true;
	}

	/// <summary>
	/// Advances along the current state's NextState link. It does nothing if no state is current.
	/// </summary>
	public void ChangeState()
    {
        if (_currentGameState != null)
        {
            ChangeState(_currentGameState.NextState);
        }
    }

	public void Reset()
	{
		ChangeState(EntryPoint);
	}
	#endregion
}
