/*
 * A mission that requires painting the grid up to a target share and also catching a set number of
 * enemies; running out of time loses. OnActive samples the starting clean percentage, which the
 * progress getter passes to GridUtils. It also configures the percent bar and the enemy counter
 * and caches the first player. OnUpdate refreshes the bar and wins once progress reaches 1 and the
 * cached player's EnemiesKilled has reached ToCatch.
 */
using UnityEngine;

public class GS_PaintAllAndCatchEmAll : TargetGameState
{
    public float StartCleanPercent;

    public float PercentToAccomplish = 0.8f;
    public float CurrentPercentage
    {
        get
        {
            return GridUtils.CurrentPercentage(Grid.SINGLETON, StartCleanPercent, PercentToAccomplish); 
        }
    }
    /// <summary>
    /// Cached in OnActive and read in OnUpdate, so the state must be activated before it is
    /// updated.
    /// </summary>
    Avatar _avatar;
    public int ToCatch = 3;

    // Use this for initialization
    void mSetInitialParameters(string parameters)
    {
        // cleanTiles counts tenths of a percent (750 gives 0.75); kills sets ToCatch directly.
        int percent = GameEditor.ProcessParameters(parameters).GetParameter<int>("cleanTiles");
        PercentToAccomplish = percent * 0.001f;
        ToCatch = GameEditor.ProcessParameters(parameters).GetParameter<int>("kills");      

    }

    protected override void OnActive()
    {

        StartCleanPercent = GridUtils.CleanPercent(Grid.SINGLETON);
        GUIGameServer.SINGLETON.EnablePercentBar(true);
        GUIGameServer.SINGLETON.TotalPercent = PercentToAccomplish;
        GUIGameServer.SINGLETON.EnemiesToKill = ToCatch;
        GUIGameServer.SINGLETON.EnableEnemyCounter(true);
        _avatar = AvatarManager.SINGLETON.Player0;
        var allAvatars = GameObject.FindObjectsOfType(typeof(Avatar)) as Avatar[];
        int _totalPets = 0;
        for (int i = 0; i < allAvatars.Length; i++)
        {
            if (allAvatars[i].Pet != null)
            {
                _totalPets++;
            }
        }
    
    
    }

    protected override void OnDeactive()
    {
    }

    override public void OnUpdate()
    {

        GUIGameServer.SINGLETON.CurrentPercent = CurrentPercentage;
        // The kill count comes from the avatar cached at activation, while the paint check looks
        // up Player0 again.
        if (WholeFloorClean(AvatarManager.SINGLETON.Player0, PercentToAccomplish) && ToCatch <= _avatar.EnemiesKilled)
        {
            mWin();
        }

    }

    override public string ToString()
    {

        return LocalizationServer.SINGLETON[LOCALIZATION_WORDS.MISSION_PALL_CAT];
    }
    override public string MissionComment()
    {

        return LocalizationServer.SINGLETON[LOCALIZATION_WORDS.COMMENT_START_PALL_CAT];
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

    bool WholeFloorClean(Avatar avatar, float percent)
    {

        return CurrentPercentage >= 1;
    }
}
