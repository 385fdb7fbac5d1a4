/*
 * When two tutorials start active, keeps the higher-priority one and hides the other until the
 * player's first touch. That first press schedules an alarm; after the first tutorial's
 * TimeToSetInactiveAfterTouch plus 1.5 s, it plays the Tutorial sound and reactivates the hidden
 * one.
 */
using UnityEngine;
using P8Core.P8Time;
using P8Core.P8Input;
using P8Core.P8Sound;

public class TutorialManaging : MonoBehaviour
{
	public GameObject [] Tutorials;
	/// <summary>
	/// Holds at most two entries, so no more than two of Tutorials may be active at Start.
	/// </summary>
	GameObject [] _enableTutorials = new GameObject[2];
	
	void Start () 
	{
		int currentIndex = 0;
		for (int i = 0; i < Tutorials.Length; ++i)
		{
			if(Tutorials[i].activeInHierarchy)
			{
				_enableTutorials[currentIndex] = Tutorials[i];
				currentIndex++;
			}
		}
		
		if(currentIndex > 1)
		{
			// Ties go to the second entry, since the first must score strictly higher.
			bool firstHasPriority = PriorityNumber(_enableTutorials[0]) > PriorityNumber(_enableTutorials[1]) ? true : false;
			if(firstHasPriority)
			{
				ManageTutorials(_enableTutorials[0],_enableTutorials[1]);
			}
			else
			{
				ManageTutorials(_enableTutorials[1],_enableTutorials[0]);
			}
		}
	}
	
	void Update()
	{
		if(InputServer.SINGLETON.Pressing)
		{
			// Both checks keep the alarm to a single scheduling per pending tutorial.
			if((_alarm == null) && (_secondGO != null))
			{
				_alarm = TimeServer.SINGLETON.addAlarm(this,_firstGO.GetComponent<ActiveStateOnScreenTouch>().TimeToSetInactiveAfterTouch + 1.5f,false,OnAlarm,true);
			}
		}
	}
	
	private void ManageTutorials(GameObject firstGO,GameObject secondGO)
	{
		_firstGO = firstGO;
		// A second tutorial without EnableTutorial is left as it is and never scheduled.
		if(secondGO.GetComponent<EnableTutorial>() != null)
		{
			_secondGO = secondGO;
			_secondGO.SetActive(false);
		}
		else
		{
			_secondGO = null;
		}
	}
	
	IAlarmData _alarm = null;
	
	void OnAlarm(IAlarmData data)
	{
		SoundServer.SINGLETON.PlaySound("Tutorial");
		_secondGO.SetActive(true);
		_secondGO = null;
		AlarmData.DeactivateAlarm(ref _alarm);
	}
	
	GameObject _firstGO;
	GameObject _secondGO;
	
	void OnDisable()
	{
		AlarmData.DeactivateAlarm(ref _alarm);
	}
	
	int PriorityNumber(GameObject go)
	{
		string goName = go.name;
		
		// These three names rank 1; every other name ranks 0.
		if((goName == "SWIPE_TUTORIAL") || (goName == "ITEM_TUTORIAL") || (goName == "PETSOURCE_TUTORIAL"))
			return 1;
		else
			return 0;
	}
}
