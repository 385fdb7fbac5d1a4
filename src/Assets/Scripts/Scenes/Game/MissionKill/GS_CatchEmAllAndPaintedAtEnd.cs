/*
 * Mission decided only when time runs out: the player wins if the floor is fully clean and Player0
 * has caught at least ToCatch enemies, and loses otherwise. Activation records the clean
 * percentage at start and enables the percent bar and enemy counter. Each update only refreshes
 * the bar from CurrentPercentage.
 */
using UnityEngine;
using P8Core.P8Time;
using P8Core.Localization;
using P8Core.P8Log;

public class GS_CatchEmAllAndPaintedAtEnd : TargetGameState
{
    Avatar _avatar;
    public int ToCatch = 3;
    public float PercentToAccomplish = 0.8f;
    public float StartCleanPercent;
    
    void mSetInitialParameters(string parameters)
    {
        int percentage = GameEditor.ProcessParameters(parameters).GetParameter<int>("cleanTiles");
        // The integer is scaled by 0.001, so 800 becomes 0.8.
        PercentToAccomplish = percentage * 0.001f;
        
        ToCatch = GameEditor.ProcessParameters(parameters).GetParameter<int>("kills");
    }
    
    public float CurrentPercentage
    {
        get
        {
            // GridUtils derives this from the grid and PercentToAccomplish; both the GUI bar and
            // the end-of-time check read it.
            return GridUtils.CurrentPercentage(Grid.SINGLETON, PercentToAccomplish);
        }
    }
    
    protected override void OnActive()
    {
        StartCleanPercent = GridUtils.CleanPercent(Grid.SINGLETON);
        GUIGameServer.SINGLETON.EnablePercentBar(true);
        
        GUIGameServer.SINGLETON.TotalPercent = PercentToAccomplish;
        
        GUIGameServer.SINGLETON.EnemiesToKill = ToCatch;
        GUIGameServer.SINGLETON.EnableEnemyCounter(true);
        _avatar = AvatarManager.SINGLETON.Player0;
    }
    
    protected override void OnDeactive()
    {
    }
    
    public override void OnUpdate()
    {
        GUIGameServer.SINGLETON.CurrentPercent = CurrentPercentage;
    }
    
    public override string ToString()
    {
        return LocalizationServer.SINGLETON[LOCALIZATION_WORDS.MISSION_CAT_PEND];
    }

	public override string MissionComment()
	{
		return LocalizationServer.SINGLETON[LOCALIZATION_WORDS.COMMENT_START_CAT_PEND];
	}
	
	protected override void OnEndTime()
	{
		if (WholeFloorClean(AvatarManager.SINGLETON.Player0, PercentToAccomplish) && ToCatch <= _avatar.EnemiesKilled)
			mWin();
		else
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
    
    bool WholeFloorClean(Avatar avatar, float percent)
    {
        // Clean means CurrentPercentage is at least 1.0, so 0.99 still counts as not clean and the
        // mission is lost.
        return this.CurrentPercentage >= 1.0f;
    }
}
