/*
 * Ends the level as a loss: it stops the grid shine, freezes every GridController found and
 * notifies the avatars. It then logs an end-level event with the lost result and shows
 * LoseSubScene. It changes no state itself, and its update and deactivation do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using P8Core;
using P8Core.Localization;

public class GS_Lose : GameState
{
    public string LoseSubScene;

    protected override void OnActive()
    {
        Grid.SINGLETON.StopShine();

        GridController[] gcs = FindObjectsOfType(typeof(GridController)) as GridController[];
        for (int i = 0; i < gcs.Length; i++)
            gcs[i].Freeze();


        AvatarManager.SINGLETON.NotifyPlayerLose();

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add(FLURR_EVENTS_PARAMETERS.LEVEL_NAME, LevelServer.SINGLETON.CurrentMapName);
        dict.Add(FLURR_EVENTS_PARAMETERS.END_LEVEL_RESULT, FLURR_EVENTS_PARAMETERS.END_LEVEL_RESULT_LOST);
        FlurryManager.LogEvent(FLURRY_EVENTS.PLAYER_END_LEVEL, new Hashtable(dict), false);



        Core.SINGLETON.AddSubScene(LoseSubScene);
    }

    protected override void OnDeactive()
    {

    }

    public override void OnUpdate()
    {

    }
}
