/*
 * Lift-style ship picker. Start reads the current ship and finds the highest unlocked floor, and
 * each press moves the shown floor within those bounds. When the shown floor differs from the
 * current ship, an alarm after AlarmTime stores the chosen ship and its first map, flags the lift
 * animation, moves the door and closes the sub-scene. Every press cancels the pending alarm first.
 */
using UnityEngine;
using P8Core.P8Time;
using P8Core.P8Sound;

public class ShipSelectionManaging : MonoBehaviour {

	public TextMesh FloorNumber;
	public GameObject BUpObj;
	public GameObject BDownObj;
	public Color CActual;
	public Color COther;
	public Intermittent NumberInter;

	public float AlarmTime = 1.0f;
	public int MinFloor = 1;
	public int MaxFloor = 3;
	int _shipNumber;
	int _currentShip;
	int _maxCurrentShip;
	LiftDoor _liftDoor;
	IAlarmData _alarm;
	public int ShipNumber
	{
		get{ return _shipNumber;}
	}
	public string ShipName
	{
		get{ return GLOBALS.SHIP + _shipNumber;}
	}
	void Start () {
		_maxCurrentShip = CurrentMaxFloor();
		_shipNumber = LevelServer.CURRENT_SHIP_FROM_NAME_N(ConfigServer.SINGLETON.LightBoard[GLOBALS.CURRENT_SHIP]);
		_currentShip = _shipNumber;
		FloorNumber.text = _shipNumber.ToString ();
		FloorNumber.color = CActual;
		ManageButtons();
		_liftDoor = FindObjectOfType (typeof(LiftDoor)) as LiftDoor;
	}

	void OnDestroy()
	{
		if (_alarm != null)
		{
			_alarm.active = false;
		}
	}
	void OnAlarm(IAlarmData data)
	{
		// Compares against the ship held at entry to pick the door's direction.
		bool upping = _shipNumber > _currentShip;
	
		ConfigServer.SINGLETON.LightBoard[GLOBALS.CHOSEN_MAP] = LevelServer.FIRST_MAP_FOR_SHIP( _shipNumber);
		ConfigServer.SINGLETON.LightBoard[GLOBALS.CURRENT_SHIP] = ShipName;
		ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.PLAY_LIFT_ANIMATION,true);
		_liftDoor.ChangeShip (upping);
		P8Core.Core.SINGLETON.RemoveSubScene();
	}
	
	void ManageButtons()
	{
		// Each arrow is hidden, with its collider off, at its limit.
		BUpObj.GetComponent<Collider>().enabled = _shipNumber <  _maxCurrentShip;
		BUpObj.SetActive (BUpObj.GetComponent<Collider>().enabled);
		BDownObj.GetComponent<Collider>().enabled = _shipNumber > MinFloor;
		BDownObj.SetActive (BDownObj.GetComponent<Collider>().enabled);
	}
	
	void ManageFloorNumber()
	{
		FloorNumber.text = _shipNumber.ToString ();
		if (_shipNumber == _currentShip)
		{
			FloorNumber.color = CActual;
			NumberInter.enabled = false;
		}
		else
		{
			FloorNumber.color = COther;
			NumberInter.enabled = true;
		}
	}

	/// <summary>
	/// Scans from MaxFloor down and returns the first floor whose map_N00 level is unlocked; for
	/// example, 2 when only map_300 is locked, or 0 when all are locked.
	/// </summary>
	int CurrentMaxFloor()
	{
		for (int i = MaxFloor; i>0; i--)
		{
			if (!LevelServer.SINGLETON.IsLocked("map_" +i +"00"))
				return i;
		}

		return 0;
	}
	
	public void MovingLift(bool upping)
	{
		if (_alarm != null)
		{
			_alarm.active = false;
		}

		
		if (upping)
		{
			// Moves up one floor unless that would pass the highest unlocked floor.
			_shipNumber = (_shipNumber + 1 > _maxCurrentShip) ? _shipNumber : _shipNumber+=1;
		}
		else
		{
			_shipNumber = (_shipNumber - 1 < MinFloor) ? _shipNumber : _shipNumber-=1;
		}
		ManageFloorNumber ();
		ManageButtons();
		// Coming back to the current ship leaves no alarm pending, since the earlier one was
		// cancelled above.
		if (_shipNumber != _currentShip)
			_alarm = P8Core.P8Time.TimeServer.SINGLETON.addAlarm(this, AlarmTime, false, OnAlarm);
	}
}
