/*
 * Slides the object from StartPos to EndPos after a delay, and only then lets its button be
 * clicked. Start disables the button's collider, places the object at StartPos and arms a
 * WaitingTime alarm. OnAlarm starts the move and arms a second alarm, whose handler re-enables the
 * collider.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;

public class BAppearing : P8Component
{
	public Vector3 StartPos;
	public Vector3 EndPos;
	public float AppearingTime;
	public GameObject Button;
	public float WaitingTime;
	private IAlarmData _alarm;

	protected override void Start ()
	{
		base.Start ();
		if (Button != null) {
			Button.GetComponent<Collider>().enabled = false;
		}
		transform.localPosition = StartPos;

		_alarm = TimeServer.SINGLETON.addAlarm (this, WaitingTime, false, OnAlarm, false);		
	}

	protected override void OnDestroy()
	{
		if(_alarm != null) {
			_alarm.active = false;
		}
		base.OnDestroy ();

	}

	private void OnAlarm( IAlarmData data)
	{
		StartCoroutine (UTILS.CoPosition (transform, StartPos, EndPos, AppearingTime, null, null));
		// The extra 0.2 s lets the move finish first: with AppearingTime 1, the collider comes
		// back 1.2 s after the slide starts.
		_alarm = TimeServer.SINGLETON.addAlarm (this, AppearingTime + 0.2f, false, OnEndAlarm, false);
	}

	private void OnEndAlarm( IAlarmData data)
	{
		if (Button != null) {
			Button.GetComponent<Collider>().enabled = true;
		}
	}
}
