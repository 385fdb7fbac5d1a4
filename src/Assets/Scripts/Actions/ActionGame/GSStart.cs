/*
 * Runs the level intro in timed steps and then starts play. Activation sends "mOver" to each
 * avatar's current grid cell with its GridController, shows the presentation sub-scene, logs a
 * level-start event and sets an alarm for TimePaused. That alarm swaps in the GUI sub-scene and
 * sets a second alarm. The second alarm picks the music, turns the gameplay clock on and changes
 * state.
 */
using UnityEngine;
using System;
using System.Collections;
using P8Core.P8Time;
using P8Core;
using P8Core.P8Sound;
public class GSStart : GameState
{
    public float TimePaused;
    public string SUBSCENE_PRESENTATION;
    public string SUBSCENE_WITH_GUI;

    IAlarmData _alarm;
    protected override void OnActive()
    {
        for (int i = 0; i < AvatarManager.SINGLETON.AvatarsInGame.Count; i++)
        {
            GridSetter s = AvatarManager.SINGLETON.AvatarsInGame[i].GetComponent<GridSetter>();
            Grid.Model.SendMessage(s.CurrentPosition, "mOver", AvatarManager.SINGLETON.AvatarsInGame[i].GridController);
        }
        Core.SINGLETON.AddSubScene(SUBSCENE_PRESENTATION);

        _alarm = TimeServer.SINGLETON.addAlarm(this, TimePaused, false, OnEndPresentation);

        Hashtable dict = new Hashtable();
        dict.Add(FLURR_EVENTS_PARAMETERS.LEVEL_NAME, LevelServer.SINGLETON.CurrentMapName);
        FlurryManager.LogEvent(FLURRY_EVENTS.PLAYER_START_LEVEL, dict, false);

        
    }

    private void OnEndPresentation(IAlarmData data)
    {
        Core.SINGLETON.RemoveSubScene();
        Core.SINGLETON.AddSubScene(SUBSCENE_WITH_GUI);

        // The GUI step waits a tenth of TimePaused, e.g. 2 gives 0.2.
        _alarm = TimeServer.SINGLETON.addAlarm(this, TimePaused * 0.1f, false, OnGUIShown);

        
    }

    private void OnGUIShown(IAlarmData data)
    {
        //play music
        string music;

        // Random.Range with int bounds excludes the upper one, so the value is 0 or 1 and each
        // track has an even chance.
        int randomValue = UnityEngine.Random.Range(0, 2);
        switch (randomValue)
        {
            case 0: music = "SGameMusic2"; break;
            default: music = "SGameMusic"; break;
        }

        SoundServer.SINGLETON.PlayMusic(music);

        // Activate and also Change to other State
        GameplayTimeServer.SINGLETON.Active = true;
        GameStateManager.ChangeState();
    }

    public override void OnUpdate()
    {
    }

    protected override void OnDeactive()
    {
        GameplayTimeServer.SINGLETON.ResetGamePlayTime();
    }

    public override string Name
    {
        get
        {
            return this.ToString();
        }
    }
}
