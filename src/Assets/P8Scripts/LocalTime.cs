/*
 * Shows the device's local hour and minute, refreshed every frame, with a colon that blinks on a
 * TimeServer alarm which reschedules itself.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;

public class LocalTime : P8Component
{	
    public float SecondsTimePoints = 0.8f;
    public TextMesh HourText = null;
    public TextMesh MinuteText = null;
    public TextMesh ColonText = null;

    private int _seconds;
    private string _colon;
    private bool _isOff;
	
    IAlarmData _alarm;

    void OnEnable ()
    {
        _alarm = TimeServer.SINGLETON.addAlarm(this, SecondsTimePoints, false, OnAlarm, false);
        _colon = ":";
        HourText.text = System.DateTime.Now.ToString("HH");
        ColonText.text = _colon;
        MinuteText.text = System.DateTime.Now.ToString("mm");
    }

    protected override void Update ()
    {
        base.Update();
        HourText.text = System.DateTime.Now.ToString("HH");
        MinuteText.text = System.DateTime.Now.ToString("mm");
    }


    void OnAlarm (IAlarmData data)
    {
        if (!_isOff) {
            _colon = " ";
            // With the default 0.8, the colon shows for 0.8 s and hides for 0.2 s, a one-second
            // blink; after the first hide, the visible time resets to 0.8 whatever the inspector
            // set.
            SecondsTimePoints = 1f - SecondsTimePoints;
        } else {
            _colon = ":";
            SecondsTimePoints = 0.8f;
        }
        _isOff = !_isOff;

        ColonText.text = _colon;
        // Each handler schedules the next alarm and keeps its handle, so OnDestroy can deactivate
        // it.
        _alarm = TimeServer.SINGLETON.addAlarm(this, SecondsTimePoints, false, OnAlarm, false);
    }

    protected override void OnDestroy ()
    {
        if (_alarm != null)
            _alarm.active = false;
    }
}
