/*
 * A survival mission: each update loses as soon as the first player has no pet, and reaching the
 * end of the time wins.
 */
using UnityEngine;

public class GS_Survive : TargetGameState
{

    public GS_Survive()
    {
        
    }

    protected override void OnActive()
    {
    }

    protected override void OnDeactive()
    {
    }

    public override void OnUpdate()
    {
        if (AvatarManager.SINGLETON.Player0.NoPet)
        {
            mLose();
        }
    }

    public override string ToString()
    {
        
        return LocalizationServer.SINGLETON[LOCALIZATION_WORDS.MISSION_SUR];
    }
    public override string MissionComment()
    {
        return LocalizationServer.SINGLETON[LOCALIZATION_WORDS.COMMENT_START_SUR];
    }

    protected override void OnEndTime()
    {
        // Here time-out is the win condition; the base mEndTime forwards to this only while the
        // state is Active.
        mWin();
    }

    protected override void OnWin()
    {
        GameStateManager.ChangeState(WinGameState);
    }

    protected override void OnLose()
    {
        GameStateManager.ChangeState(LoseGameState);
    }
}
