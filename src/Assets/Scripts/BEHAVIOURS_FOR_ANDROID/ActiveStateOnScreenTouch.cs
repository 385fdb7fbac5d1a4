using UnityEngine;
using P8Core.P8Time;
using P8Core.P8GUI;
using P8Core.P8Input;

/// <summary>
/// This behaviour sets the target gameobject to the selected state a while after the user touches the screen.
/// It also shows the pause button and the mission capsule and hides the info icon at that moment.
/// </summary>
public class ActiveStateOnScreenTouch : MonoBehaviour
{
	/// <summary>
	/// The object to manage.
	/// </summary>
	public GameObject GameObject;
	public GameObject PauseButton;
	public GameObject MissionCapsule;	
	public GameObject InfoIcon;
	
	public bool StateToSet;
	
	public float TimeToSetInactiveAfterTouch = 1.0f;
	
	private IAlarmData _alarm;


	
	// Use this for initialization
	void Start ()
	{
		// Start hides the pause button and mission capsule and shows the info icon; OnAlarm
		// reverses all three. MissionCapsule is optional in both places.
		PauseButton.GetComponent<Renderer> ().enabled = false;
		if (MissionCapsule != null) {
			MissionCapsule.SetActive (false);
		}
		InfoIcon.SetActive (true);
	}

	private void Update()
	{
		if (InputServer.SINGLETON.Pressing) {
			// Only a press made while no alarm is pending schedules the delay, so holding or
			// repeated taps do not restart the countdown.
			if (_alarm == null) {
				// It hasn't been called yet, call it xxx secs later
				_alarm = TimeServer.SINGLETON.addAlarm (this, TimeToSetInactiveAfterTouch, false, OnAlarm, true);
			}
		}
	}

	private void OnAlarm(IAlarmData data)
	{
		GameObject.SetActive (StateToSet);
		InfoIcon.SetActive (false);
		
		PauseButton.GetComponent<Renderer>().enabled = true;
		
		if(MissionCapsule != null) {
			MissionCapsule.SetActive(true);
		}
		AlarmData.DeactivateAlarm(ref _alarm);
	}
	
	private void OnDisable()
	{
		// Drops any pending alarm so OnAlarm does not run while the object is disabled.
		AlarmData.DeactivateAlarm(ref _alarm);
	}
}
