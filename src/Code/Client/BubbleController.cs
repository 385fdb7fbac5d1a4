/*
 * Drives a bubble through its lifetime. Enabling starts the scale effect. An activation call with
 * a duration sets two alarms: one switches on the intermittent effect 2.5 before the end, and one
 * sends the scale component an invert message 0.5 before the end. Disabling switches both effects
 * off and deactivates both alarms.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;

public class BubbleController : MonoBehaviour
{
    #region Fields
    
    public Intermittent Interm;
    public ScaleOnEnable Scale;

    private float _itemDuration;
    private IAlarmData _alarm;
    private IAlarmData _alarm2;
    #endregion




    #region MonoBehaviour

    void OnEnable()
    {
        Scale.enabled = true;
    }

    void mActivateBubble(float duration)
    {
        _itemDuration = duration;
        // For a duration of 10, the alarms fire 7.5 and 9.5 after this call. Both handles are kept
        // so OnDisable can cancel them.
        _alarm = TimeServer.SINGLETON.addAlarm(this, _itemDuration - 2.5f, false, AlarmPlayIntermittent, true);
        _alarm2 = TimeServer.SINGLETON.addAlarm(this, _itemDuration - .5f, false, AlarmInvertBubble, true);
    }

    void AlarmPlayIntermittent(IAlarmData data)
    {
        Interm.enabled = true;
    }

    void AlarmInvertBubble(IAlarmData data)
    {
        Scale.SendMessage("mInvertGrow");
    }

    void OnDisable()
    {
        Scale.enabled = false;
        Interm.enabled = false;
        AlarmData.DeactivateAlarm(ref _alarm);
        AlarmData.DeactivateAlarm(ref _alarm2);
    }
    #endregion
}
