/*
 * Starts the game scene from the level preview. Start reads the chosen map name that
 * LoadPreviewMap stored under CHOSEN_MAP. Releasing the button stops the music and loads SGame
 * over the sound server's fade time.
 */
using UnityEngine;
using P8Core;
using P8Core.P8GUI;
using P8Core.P8Time;
using P8Core.P8Sound;
using P8Core.P8Input;

public class LoadMap : P8Core.P8Component, IButton
{
    protected override void Start()
    {
        MapToLoad = ConfigServer.SINGLETON.LightBoard[GLOBALS.CHOSEN_MAP];
    }

    private IAlarmData _alarm;
    private string MapToLoad = string.Empty;

    private void OnAlarm(IAlarmData data)
    {
        Core.SINGLETON.LoadScene("SGame", SoundServer.SINGLETON.FadeTime);
    }

    public void mButtonDown(Press press)
    {
        
    }

    public void mButtonRelease()
    {
        
    }

    public void mButtonUp(Press press)
    {
        SoundServer.SINGLETON.StopMusic(0f);
        Core.SINGLETON.LoadScene("SGame", SoundServer.SINGLETON.FadeTime);
    }
}
