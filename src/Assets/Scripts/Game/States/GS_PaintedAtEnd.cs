/*
 * A mission that judges painting at time-out. Updates only refresh the percent bar, and OnEndTime
 * wins if progress has reached 1 and otherwise loses. OnActive samples the starting clean
 * percentage and configures the bar with the target share.
 */
using UnityEngine;

public class GS_PaintedAtEnd : TargetGameState
{
    public float StartCleanPercent;

    public float PercentToAccomplish = 0.8f;
    public float CurrentPercentage
    {
        get
        {
            return GridUtils.CurrentPercentage(Grid.SINGLETON, PercentToAccomplish);
        }
    }

	// Use this for initialization
	void mSetInitialParameters (string parameters) 
    {
        // cleanTiles counts tenths of a percent, so 650 becomes 0.65.
        int percent = GameEditor.ProcessParameters(parameters).GetParameter<int>("cleanTiles");
        PercentToAccomplish = percent * 0.001f;
	}

    public GS_PaintedAtEnd()
    {
        
    }

    protected override void OnActive()
    {
        StartCleanPercent = GridUtils.CleanPercent(Grid.SINGLETON);
        GUIGameServer.SINGLETON.EnablePercentBar(true);
        GUIGameServer.SINGLETON.TotalPercent = PercentToAccomplish;
    }

    protected override void OnDeactive()
    {

    }

    /// <summary>
    /// No win or loss is decided here; the outcome waits for OnEndTime.
    /// </summary>
    override public void OnUpdate()
    {
        GUIGameServer.SINGLETON.CurrentPercent = CurrentPercentage;
    }

    override public string ToString()
    {

        return LocalizationServer.SINGLETON[LOCALIZATION_WORDS.MISSION_PEND];
    }
    override public string MissionComment()
    {

        return LocalizationServer.SINGLETON[LOCALIZATION_WORDS.COMMENT_START_PEND];
    }

    protected override void OnEndTime()
    {
        // A grid that is short of the target at time-out falls to the loss branch.
        if (WholeFloorClean(AvatarManager.SINGLETON.Player0, PercentToAccomplish))
            mWin();
        else
        {
            mLose();
        }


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

        return CurrentPercentage >= 1;
    }
}
