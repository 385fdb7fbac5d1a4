/*
 * Shows the skip button for 2 alarm units when a press is released while it is hidden; the alarm
 * then hides it again. _isActive mirrors the button's activeSelf, refreshed every frame, so a
 * release while the button is showing does not restart the timer.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Input;
using P8Core.P8GUI;
using P8Core.P8Time;

public class SkipCredits : P8Component , IButton {

	public GameObject SkipButton;
	private bool	  _isActive;
	IAlarmData		  _alarm;
	
	#region Unity Methods	
	protected override void Start ()
	{
		base.Start ();
		this._isActive = this.SkipButton.activeSelf;
	}

	protected override void Update ()
	{
		base.Update ();
		this._isActive = this.SkipButton.activeSelf;
	}

	protected override void OnDestroy ()
	{
		AlarmData.DeactivateAlarm(ref _alarm);
	}
	#endregion

	#region IButton Methods
	public void mButtonDown (Press press)
	{
	}

	public void mButtonUp (Press press)
	{
		// A disabled component ignores releases.
		if(!enabled){
			return;
		}

		if(!this._isActive){
			this.SkipButton.SetActive(true);
			_alarm = TimeServer.SINGLETON.addAlarm (this, 2,false,OnAlarm);
		}
		this._isActive = this.SkipButton.activeSelf;
	}

	public void mButtonRelease ()
	{
	}
	#endregion

	void OnAlarm(IAlarmData data)
	{
		this.SkipButton.SetActive(false);
		this._isActive = this.SkipButton.activeSelf;
	}
}
