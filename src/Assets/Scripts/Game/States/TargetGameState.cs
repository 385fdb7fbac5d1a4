/*
 * The base class for timed missions. Subclasses supply the mission text and what happens on
 * time-out, win and loss. Callers reach these through mEndTime, mWin and mLose, which do nothing
 * unless the state is Active.
 */
using UnityEngine;

public abstract class TargetGameState : GameState
{
    public delegate void TargetGameStateHandler(TargetGameState state);
    public event TargetGameStateHandler OnEndTargetGameState;

    public GameState WinGameState;
    public GameState LoseGameState;

    public abstract string MissionComment();
    protected abstract void OnEndTime();
    protected abstract void OnWin();
    protected abstract void OnLose();

    public void mEndTime()
    {
        if (Active)
        {
            OnEndTime();
        }
    }

    public void mWin()
    {
        if (Active)
        {
            // Listeners hear about the end before OnWin switches to the result state.
            if (OnEndTargetGameState != null) OnEndTargetGameState(this);
            OnWin();
        }
    }

    public void mLose()
    {
        if (Active)
        {
            // Same order as mWin: the event fires first, then OnLose.
            if (OnEndTargetGameState != null) OnEndTargetGameState(this);
            OnLose();
        }
    }
}
