/*
 * Mission won by catching enough enemies. Activation takes Player0 and shows the enemy counter
 * with ToCatch as the target. Each update wins once Player0's EnemiesKilled reaches ToCatch, and
 * running out of time loses. OnWin and OnLose switch to the win or loss state.
 */
using UnityEngine;
using P8Core.P8Time;
using P8Core.Localization;
using P8Core.P8Log;

public class GS_CatchEmAll : TargetGameState
{
    Avatar _avatar;
    public int ToCatch = 1;
    
    void mSetInitialParameters(string parameters)
    {
        // Reads ToCatch from the "kills" parameter; without this call it stays 1.
        ToCatch = GameEditor.ProcessParameters(parameters).GetParameter<int>("kills");
    }
    
    protected override void OnEndTime()
    {
        mLose();
    }
    
    protected override void OnWin()
    {
        GameStateManager.ChangeState(WinGameState);
    }
    
    protected override void OnLose()
    {
        GameStateManager.ChangeState(LoseGameState);
    }
    
    protected override void OnActive()
    {
        _avatar = AvatarManager.SINGLETON.Player0;
        
        Avatar[] avatars = FindObjectsOfType(typeof(Avatar)) as Avatar[];
        
        int pets = 0;
        for (int i = 0; i < avatars.Length; i++)
        {
            if (avatars[i].Pet != null)
                ++pets;
        }
        
        GUIGameServer.SINGLETON.EnemiesToKill = ToCatch;
        GUIGameServer.SINGLETON.EnableEnemyCounter(true);
        
    }
    
    protected override void OnDeactive()
    {
    }
    
    public override void OnUpdate()
    {
        // For example, with ToCatch 3 the win comes on the update where 3 have been caught.
        // OnActive must have set _avatar first.
        if (ToCatch <= _avatar.EnemiesKilled)
            mWin();
    }
    
    public override string ToString()
    {
        return LocalizationServer.SINGLETON[LOCALIZATION_WORDS.MISSION_CAT];
    }

	public override string MissionComment()
	{
		return LocalizationServer.SINGLETON[LOCALIZATION_WORDS.COMMENT_START_CAT];
	}
}
