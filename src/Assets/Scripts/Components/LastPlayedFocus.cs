/*
 * Marks the last-played map on the level map and, after a delay, moves markers on to the maps it
 * unlocks. SetPosition collects the position of every LoadPreviewMap button by map name. It then
 * spawns the first icon over the button of the map stored under CURRENT_MAP_PLAYING and moves this
 * object there. SetPosition must run before the alarm set by InitTarget fires, because OnAlarm
 * reads that icon and the button table. OnAlarm walks that map's graph node and, for each
 * connected map that LevelServer reports as unfinished but available, spawns a new icon that
 * slides to its button or sits at SwitchFloor, then removes the first icon.
 */
using UnityEngine;
using System.Collections.Generic;
using P8Core.P8Time;
using P8Core;
using P8Core.P8Sound;
using P8Graph;

public class LastPlayedFocus : P8Core.P8Component
{
    public GameObject TargetIconPrefab;

    public GameObject SwitchFloor;
    public LiftDoor LiftDoor;

    public Vector3 ModVector;
    public Vector3 StartPosition;

    /// <summary>
    /// Maps each map name to the world position of its button; SetPosition rebuilds it on every
    /// call.
    /// </summary>
    private Dictionary<string, Vector3> _mapButtons = new Dictionary<string, Vector3>();
    private bool _showIcon;
    private bool _initialized;

    private IAlarmData _alarm;      
    
    private GameObject _targetIcon;

    /// <summary>
    /// Holds every icon this component instantiates, so ClearList can destroy them all and
    /// ShowTarget can switch them together.
    /// </summary>
    List<GameObject> _targetList = new List<GameObject>();

    public void SetPosition()
    {
        _showIcon = false;
        _initialized = false;

        ClearList();

        _targetIcon = Instantiate(TargetIconPrefab);        
        _targetIcon.transform.parent = transform.parent;
        _targetList.Add(_targetIcon);

        _targetIcon.transform.localPosition = StartPosition;

        _mapButtons.Clear();
        transform.localPosition = StartPosition;

        // Each button in the scene must carry a distinct MapToLoad, because Dictionary.Add throws
        // on a repeated key.
        LoadPreviewMap [] all = FindObjectsOfType(typeof(LoadPreviewMap)) as LoadPreviewMap [];
        for (int i = 0; i < all.Length; i++)
        {
            _mapButtons.Add(all[i].MapToLoad, all[i].transform.position);
        }
        // If the last-played map has no button, _showIcon stays false and the icon stays hidden at
        // StartPosition; ShowTarget then keeps every icon hidden as well.
        if (_mapButtons.ContainsKey(ConfigServer.SINGLETON.PersistentBoard[GLOBALS.CURRENT_MAP_PLAYING]))
        {
            var position = _mapButtons[ConfigServer.SINGLETON.PersistentBoard[GLOBALS.CURRENT_MAP_PLAYING]];
            _targetIcon.transform.localPosition = position + ModVector;
            transform.localPosition = _targetIcon.transform.localPosition;
            _showIcon = true;
        }

        _targetIcon.SetActive(_showIcon);
    }

    public void ShowTarget(bool show)
    {
        for(int i=0; i < _targetList.Count; i++)
        {
            _targetList[i].SetActive(show && _showIcon);
        }
    }

    private void ClearList()
    {
        for(int i=0; i < _targetList.Count; i++)
        {
            Destroy(_targetList[i]);
        }

        _targetList.Clear();
    }

    public void InitTarget(float delay)
    {
        // Only SetPosition resets this flag, so repeated calls schedule at most one alarm per
        // SetPosition.
        if(!_initialized)
        {    
		    _alarm = TimeServer.SINGLETON.addAlarm(this, delay, false, OnAlarm);
            _initialized = true;
        }
    }

    protected override void OnDestroy()
    {
        if(_alarm != null)
            _alarm.active = false;

        base.OnDestroy();
    }

    private void OnAlarm(IAlarmData data)
    {
        var targetNode = LevelServer.SINGLETON.Graph.NodesDictionary[ConfigServer.SINGLETON.PersistentBoard[GLOBALS.CURRENT_MAP_PLAYING]];
       
        foreach(var connection in targetNode.Connections)
        {
            if(LevelServer.SINGLETON.UnfinishedButAvailable(connection.Key))
            {
                var showTarget = Instantiate(TargetIconPrefab);
                 showTarget.transform.parent = transform.parent;
                _targetList.Add(showTarget);

                if (_mapButtons.ContainsKey(connection.Key))
                {
                    ShowTarget(true);

                    var newPosition = _mapButtons[connection.Key]; 
                    
                    SoundServer.SINGLETON.PlaySound("LevelUnlock");
                    StartCoroutine(UTILS.CoPosition(showTarget.transform, _targetIcon.transform.localPosition, newPosition + ModVector, 1f, null, null));

                    ParticlesServer.SINGLETON.PlayAndReleaseParticle("LEVEL_UNLOCK", newPosition);
			    }
			    else
			    {
                    // When this scene has no button for the map, the icon goes to SwitchFloor and
                    // LiftDoor plays its walk toward the lift.
                    var nextPosition = SwitchFloor.transform.position;

				    showTarget.transform.localPosition = nextPosition + ModVector;

				    LiftDoor.AnimationAfterEndShip();
			    }
            
			    if(_targetIcon)
			    {
                    _targetIcon.SetActive(false);
					_targetList.Remove(_targetIcon);
				    Destroy(_targetIcon);
			    }
            }
        }
    }
}
