/*
 * Button that plays a two-step transition before switching the main section. Releasing it while
 * enabled turns global input off and arms an immediate alarm. Each alarm advances _step. Step 1
 * slides the GOArrayRight objects 300 units right and the GOArrayLeft objects 300 units left over
 * 0.7 s, then re-arms the alarm. Step 2 writes SceneToLoad into the LightBoard main-section entry
 * and turns input back on.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8GUI;
using P8Core.P8Input;

public class BChangingMainSection : P8Component, IButton
{
	
	public string SceneToLoad;
	public GameObject[] GOArrayRight;
	public GameObject[] GOArrayLeft;
	private IAlarmData _alarm;
	private int _step;

	protected override void Start ()
	{
		base.Start ();
		_step =0;
	}

	protected override void OnDestroy()
	{
		if (_alarm != null) {
			_alarm.active = false;
		}
		base.OnDestroy ();
		
	}

	private void OnChanging(IAlarmData data)
	{
		_step++;
		switch(_step) {
		default:
			break;
		case 1:
			Vector3 offset = new Vector3 (300f, 0, 0);
			foreach(GameObject go in GOArrayRight) {
				StartCoroutine (
					UTILS.CoPosition (
						go.transform, go.transform.localPosition, 
						go.transform.localPosition + offset, 
						0.7f,
						null,
						null
						));
			}
			foreach(GameObject go in GOArrayLeft) {
				StartCoroutine (
					UTILS.CoPosition (
						go.transform, go.transform.localPosition, 
						go.transform.localPosition - offset, 
						0.7f,
						null,
						null
						));
			}
			// The 0.75 s delay gives the 0.7 s slides time to finish before step 2 runs.
			_alarm = TimeServer.SINGLETON.addAlarm (this, 0.75f, false, OnChanging, false);
			
			break;
		case 2:
			ConfigServer.SINGLETON.LightBoard[GLOBALS.MAIN_SECTION] = SceneToLoad;
			InputServer.SINGLETON.Activated = true;
			
			break;
		}
	}

	#region IButton implementation
	public void mButtonDown(Press press)
	{
	}
	public void mButtonUp(Press press)
	{
		if(!enabled) return;
		InputServer.SINGLETON.Activated = false;		
		
		_alarm = TimeServer.SINGLETON.addAlarm (this, 0, false, OnChanging, false);
	}
	public void mButtonRelease()
	{
	}
	#endregion
}
