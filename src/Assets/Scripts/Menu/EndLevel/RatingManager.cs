/*
 * Star rating widget: each new rating lights that many stars and restarts a timer. When the timer
 * fires, a rating of four or more opens the review URL, and the sub-scene is removed either way.
 */
using UnityEngine;
using P8Core.P8Time;


public class RatingManager : MonoBehaviour 
{

	public Material MStarOn;
	public Material MStarOff;
	
	public GameObject[] Stars = new GameObject[5];
	public float AlarmTime = 1.0f;
	
	IAlarmData _alarm;
	int _stars = 0;
	
	void OnDestroy()
	{
		if (_alarm != null)
		{
			_alarm.active = false;
		}
		_alarm = null;
	}

	void OnAlarm(IAlarmData data)
	{
		if (_stars > 3) {
						Application.OpenURL(GLOBALS.URL_REVIEW_GAME);
				}
		P8Core.Core.SINGLETON.RemoveSubScene();
	}
	
	void ManageStars()
	{
		for (int i = 0; i < Stars.Length; i++)
		{
			if (i < _stars)
			{
				Stars[i].GetComponent<Renderer>().material = MStarOn;
			}
			else
			{
				Stars[i].GetComponent<Renderer>().material = MStarOff;
			}
		}
	}	
	public void PressForRate(int stars)
	{
		// Repeating the current rating is ignored, so the timer is not restarted.
		if (_stars != stars)
		{
			if(_alarm!=null) 
			{
				_alarm.active=false;
			}
			
			_stars = stars;
			
			ManageStars();
			_alarm = P8Core.P8Time.TimeServer.SINGLETON.addAlarm(this, AlarmTime, false, OnAlarm);
		}
		
	}
}
