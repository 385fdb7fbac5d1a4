/*
 * Unless the NO_ADS flag is set in the persistent board, schedules an alarm with a 1.5 delay that
 * adds OfferSubScene. On destroy, a pending alarm is deactivated.
 */
using P8Core;
using P8Core.P8Time;
using UnityEngine;

public class ShowOffer : MonoBehaviour
{
    private IAlarmData _alarm; 
	public string OfferSubScene = string.Empty;
	
	private void Start()
	{
        bool noAds = ConfigServer.SINGLETON.PersistentBoard.SureGetBool(GLOBALS.NO_ADS);

        if (noAds == false)
		{
			_alarm = TimeServer.SINGLETON.addAlarm(this, 1.5f, false, OnAlarm);
		}
	}
	
	void OnDestroy()
	{
		if(_alarm != null)
		{
			_alarm.active = false;
		}
	}

	private void OnAlarm (IAlarmData data)
	{
		Core.SINGLETON.AddSubScene(OfferSubScene);
	}
}
