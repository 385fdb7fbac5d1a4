/*
 * A mission that needs ToCatch enemies caught while the first player keeps a pet; losing the pet
 * or running out of time loses. Activation caches the first player and sets up the enemy counter
 * with the target. Each update compares the cached player's kill count against that target.
 */
using UnityEngine;

public class GS_SurviveAndCatchEmAll : TargetGameState
{
    /// <summary>
    /// Set in OnActive and read in OnUpdate, so activation has to come first.
    /// </summary>
    Avatar _avatar;
    public int ToCatch = 3;

    public GS_SurviveAndCatchEmAll()
    {
        
    }

    void mSetInitialParameters(string parameters)
    {
        // kills is the only parameter read; ToCatch keeps its starting value of 3 until this
        // overwrites it.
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
        var allAvatars = GameObject.FindObjectsOfType(typeof(Avatar)) as Avatar[];
        int _totalPets = 0;
        for (int i = 0; i < allAvatars.Length; i++)
        {
            if (allAvatars[i].Pet != null)
            {
                _totalPets++;
            }
        }

        GUIGameServer.SINGLETON.EnemiesToKill = ToCatch;
        GUIGameServer.SINGLETON.EnableEnemyCounter(true);
    }

    protected override void OnDeactive()
    {
    }

    public override void OnUpdate()
    {
        // Kills alone never win without a pet; whenever NoPet is true the check falls through to
        // the loss branch.
        if (ToCatch<=_avatar.EnemiesKilled && !AvatarManager.SINGLETON.Player0.NoPet)
        {
            mWin();
        }else if (AvatarManager.SINGLETON.Player0.NoPet)
        {
            mLose();
        }
    }

    public override string ToString()
    {

        return LocalizationServer.SINGLETON[LOCALIZATION_WORDS.MISSION_SUR_CAT];
    }
    public override string MissionComment()
    {
        return LocalizationServer.SINGLETON[LOCALIZATION_WORDS.COMMENT_START_SUR_CAT];
    }
}
