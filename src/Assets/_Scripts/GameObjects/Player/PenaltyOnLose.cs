/*
 * Applies the loss penalty on the lose screen. Awake stops the music and hides the shop button,
 * then swaps in the shop button in place of reset if paying CREDITS_ON_LOSE would leave the wallet
 * below the minimum for playing. Start plays the lose sound and arms an alarm of 1.25 that deducts
 * the penalty.
 */
using P8Core;
using P8Core.Cial;
using P8Core.P8Renderer;
using P8Core.P8Sound;
using P8Core.P8Time;
using UnityEngine;

/// <summary>
/// Missisipi on Fire
/// </summary>
public class PenaltyOnLose : P8Core.P8Component
{
    public GameObject ResetButton;
    public GameObject ShopButton;
    private int _loseCredits;

    private IAlarmData _alarm;

    private void Awake()
    {
        //Stop music
        SoundServer.SINGLETON.StopMusic(null);

        //Fetch data
        int minCredits=0;
        ConfigServer.SINGLETON.LightBoard.GetInt("CREDITS_MIN_FOR_PLAYING", ref minCredits);
        ConfigServer.SINGLETON.LightBoard.GetInt("CREDITS_ON_LOSE", ref _loseCredits);

        //No buttons
        ShopButton.SetActive(false);

        //Check if player has enought credits
        if (AvatarManager.SINGLETON.Player0.Player.Wallet - _loseCredits < minCredits)
        {
            ResetButton.SetActive(false);
            ShopButton.SetActive(true);
        }
    }

    protected override void Start()
    {
        base.Start();

        //Play sound
        SoundServer.SINGLETON.PlaySound("EndLose");

        //Alarm
        _alarm = TimeServer.SINGLETON.addAlarm(this, 1.25f, false, OnAlarm, false);
    }

    protected override void OnDestroy()
    {
        // Marks the pending alarm inactive before teardown.
        if (_alarm != null)
            _alarm.active = false;
        base.OnDestroy();
    }

    private void OnAlarm(IAlarmData data)
    {
        AvatarManager.SINGLETON.Player0.Player.DecreaseWallet(_loseCredits);
    }
}
