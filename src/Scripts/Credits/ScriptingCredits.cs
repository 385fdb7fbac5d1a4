/*
 * Plays the credits as a timed slideshow. Start schedules an immediate alarm. Each OnAlarm shows
 * the sheet at _actualSheet, hides the previous one, schedules the next alarm with that sheet's
 * own delay, and advances the index. Step 11 records that the credits were watched and checks
 * achievements. Step 12 goes back to the main menu, ending the chain.
 */
using UnityEngine;
using P8Core.P8Time;

public class ScriptingCredits : MonoBehaviour {

	/// <summary>
	/// OnAlarm reads entries 0 to 11, so the array set on the component needs at least twelve.
	/// </summary>
	public GameObject[]		SheetArray	= new GameObject[10];
	private int				_actualSheet;
	private IAlarmData		_alarm;
	
	private void Start () {

		_alarm = TimeServer.SINGLETON.addAlarm (this, 0, false,OnAlarm);
		
	}

	/// <summary>
	/// Each step replaces _alarm, so deactivating the latest one stops the whole chain.
	/// </summary>
	private void OnDestroy(){
		if(_alarm != null){
			_alarm.active = false;
		}

	}

	void OnAlarm(IAlarmData data){
		// The delay scheduled in each case is how long that sheet stays up; for example, sheet 1
		// shows for 5.5 before sheet 2 replaces it.
		switch(_actualSheet){

		case 0:
			SheetArray[_actualSheet].SetActive(true);
			_alarm = TimeServer.SINGLETON.addAlarm (this, 2, false,OnAlarm);
			break;
			
		case 1:
			SheetArray[_actualSheet-1].SetActive(false);
			SheetArray[_actualSheet].SetActive(true);
			_alarm = TimeServer.SINGLETON.addAlarm (this, 5.5f, false,OnAlarm);
			break;

		case 2:
			SheetArray[_actualSheet-1].SetActive(false);
			SheetArray[_actualSheet].SetActive(true);
			_alarm = TimeServer.SINGLETON.addAlarm (this, 4.5f, false,OnAlarm);
			break;

		case 3:
			SheetArray[_actualSheet-1].SetActive(false);
			SheetArray[_actualSheet].SetActive(true);
			_alarm = TimeServer.SINGLETON.addAlarm (this, 6f, false,OnAlarm);
			break;

		case 4:
			SheetArray[_actualSheet-1].SetActive(false);
			SheetArray[_actualSheet].SetActive(true);
			_alarm = TimeServer.SINGLETON.addAlarm (this, 6f, false,OnAlarm);
			break;

		case 5:
			SheetArray[_actualSheet-1].SetActive(false);
			SheetArray[_actualSheet].SetActive(true);
			_alarm = TimeServer.SINGLETON.addAlarm (this, 5f, false,OnAlarm);
			break;

		case 6:
			SheetArray[_actualSheet-1].SetActive(false);
			SheetArray[_actualSheet].SetActive(true);
			_alarm = TimeServer.SINGLETON.addAlarm (this, 5f, false,OnAlarm);
			break;

		case 7:
			SheetArray[_actualSheet-1].SetActive(false);
			SheetArray[_actualSheet].SetActive(true);
			_alarm = TimeServer.SINGLETON.addAlarm (this, 5.5f, false,OnAlarm);
			break;
			
		case 8:
			SheetArray[_actualSheet-1].SetActive(false);
			SheetArray[_actualSheet].SetActive(true);
			_alarm = TimeServer.SINGLETON.addAlarm (this, 7.5f, false,OnAlarm);
			break;
			
		case 9:
			SheetArray[_actualSheet-1].SetActive(false);
			SheetArray[_actualSheet].SetActive(true);
			_alarm = TimeServer.SINGLETON.addAlarm (this, 7.5f, false,OnAlarm);
			break;
			
		case 10:
			SheetArray[_actualSheet-1].SetActive(false);
			SheetArray[_actualSheet].SetActive(true);
			_alarm = TimeServer.SINGLETON.addAlarm (this, 6.5f, false,OnAlarm);
			break;

		case 11:
			SheetArray[_actualSheet-1].SetActive(false);
			SheetArray[_actualSheet].SetActive(true);
			_alarm = TimeServer.SINGLETON.addAlarm (this, 10, false,OnAlarm);
			// The flag is set before CheckLockedAchievements so the check can see it.
			ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.ACHIEVE_WATCHED_CREDITS,true);
			AchivementServer.SINGLETON.CheckLockedAchievements (delegate(Achivement achievement) {
				
			});
			break;
			
		case 12:
			// No alarm is scheduled here, so nothing follows the return to the menu.
			P8Core.Core.SINGLETON.GoBack("SMainMenu");
			break;
		
		default:
			break;
		}
		
		// Incremented after the switch, so each case reads the index of the sheet it shows.
		_actualSheet++;
	}


}
