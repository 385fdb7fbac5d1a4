/*
 * Splices a mission state, chosen by name, into the state chain and brackets it with the grid's
 * game conditions. SetTarget finds or adds the named TargetGameState component on this object and
 * passes on this state's next, win and loss links and its manager. It then makes the target this
 * state's next state and listens for its end. Activation initializes every IGameCondition on the
 * grid and changes state at once; the end event releases them.
 */
using UnityEngine;
using P8Core.P8Log;

public class GS_Target : TargetGameState
{
    private TargetGameState _targetGameState;

    public GameState SetTarget(string parameters)
    {
        string gsName = GameState.GameStateNameFromParams(parameters);

        // A component already on this object is reused; otherwise the type is resolved from the
        // name and added.
        _targetGameState = this.gameObject.GetComponent(gsName) as TargetGameState;
        if (_targetGameState == null)
        {
            System.Type type = System.Type.GetType(gsName);
            _targetGameState = this.gameObject.AddComponent(type) as TargetGameState;
        }

        // If no target could be obtained, it logs the name and returns null, leaving the chain
        // unchanged.
        if (_targetGameState == null)
        {
            LogServer.SINGLETON.Log(string.Format("Impossible to add {0} as TargetState", gsName));
        }

        if (_targetGameState != null)
        {
            _targetGameState.NextState = this.NextState;
            _targetGameState.WinGameState = this.WinGameState;
            _targetGameState.LoseGameState = this.LoseGameState;
            this.NextState = _targetGameState;
            _targetGameState.GameStateManager = this.GameStateManager;
        	_targetGameState.OnEndTargetGameState += _targetGameState_OnEndTargetGameState;
        }

        return _targetGameState;
    }

    protected override void OnActive()
    {
        IGameCondition[] gameConditions = P8Utils.GetInterfaces<IGameCondition>(Grid.SINGLETON);
        foreach (IGameCondition condition in gameConditions)
        {
            condition.Initialize();
        }

        GameStateManager.ChangeState();
    }

	void _targetGameState_OnEndTargetGameState (TargetGameState state)
	{
		// The handler unsubscribes before releasing, so each subscription releases the conditions
		// once.
		_targetGameState.OnEndTargetGameState -= _targetGameState_OnEndTargetGameState;
		
        IGameCondition[] gameConditions = P8Utils.GetInterfaces<IGameCondition>(Grid.SINGLETON);
        foreach (IGameCondition condition in gameConditions)
        {
            condition.Release();
        }
	}

    protected override void OnDeactive()
    {
    }

    public override void OnUpdate()
    {
    }

	public override string MissionComment()
	{
		// The self check keeps MissionComment from calling itself endlessly if the target is this
		// object.
		return _targetGameState != null && _targetGameState != this ? _targetGameState.MissionComment() : string.Empty;
	}
	
	protected override void OnEndTime()
	{
	}
	
	protected override void OnWin()
	{
	}
	
	protected override void OnLose()
	{
	}
}
