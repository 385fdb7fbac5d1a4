/*
 * Ends the level as a win: it stops the grid shine, freezes every GridController found, tells the
 * avatars of the win and calls FinishLevel on each DestroyOnFinishLevel object. It then logs an
 * end-level event with the win result and shows WinSubScene. It changes no state itself.
 */
using UnityEngine;
using System.Collections;
using P8Core;
using System.Collections.Generic;
using P8Core.Localization;

public class GS_Win : GameState
{
    public string WinSubScene;

    protected override void OnActive()
    {
        Grid.SINGLETON.StopShine();

        GridController[] gcs = FindObjectsOfType(typeof(GridController)) as GridController[];
        for (int i = 0; i < gcs.Length; i++)
            gcs[i].Freeze();


        AvatarManager.SINGLETON.NotifyPlayerWin();

        DestroyOnFinishLevel[] gos = FindObjectsOfType(typeof(DestroyOnFinishLevel)) as DestroyOnFinishLevel[];
        for (int i = 0; i < gos.Length; i++)
        {
            gos[i].FinishLevel();
        }

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add(FLURR_EVENTS_PARAMETERS.LEVEL_NAME, LevelServer.SINGLETON.CurrentMapName);
        dict.Add(FLURR_EVENTS_PARAMETERS.END_LEVEL_RESULT, FLURR_EVENTS_PARAMETERS.END_LEVEL_RESULT_WIN);
        FlurryManager.LogEvent(FLURRY_EVENTS.PLAYER_END_LEVEL, new Hashtable(dict), false);

        Core.SINGLETON.AddSubScene(WinSubScene);
    }

    protected override void OnDeactive()
    {

    }

    public override void OnUpdate()
    {

    }

}
