/*
 * Spawns the current ship prefab under ShipParentTransform and animates its map view open and
 * closed in timed steps. Start instantiates the ship named on the light board, or the default
 * ship, hides its level buttons and map, and shows its name. Init and Close reset the shared _step
 * counter and chain alarms through OnAlarm or OnAlarmClose, which advance _step to scale, reveal
 * or hide parts. IsMoving stays true until the last step. InitPosition jumps straight to the open
 * state with no animation.
 */
using P8Core.P8Sound;
using P8Core.Utils;
using P8Core.P8Time;
using P8Core.P8Log;
using UnityEngine;

/// <summary>
/// This component works with opening the ship map and set position of buttons after ship.
/// </summary>
public class ViewerMap : MonoBehaviour {

   public string MapName = "ShipMap2D";
   public string ShipName = "WorldText";
   public string LevelButtons = "LevelButtons";
   public string SoundOn = "BVideoCodecOn";
   public string SoundOff = "BVideoCodecOff";

   public Vector3 StartScale;
   public Vector3 EndScale;

	public LastPlayedFocus IconFocus;
	public Transform ShipParentTransform;

   private GameObject _currentShip;
   private GameObject _levelButtons;
   private Transform _map;
   private Transform _shipName;
   // When move...
   private IAlarmData _alarm;
   private IAlarmData _alarmClose;
   private int _step;
   private bool _onMoving;
   private bool _isOpen;
   private bool _onChangingShip;

   public bool IsMoving {
      get {
         return _onMoving;
      }
   }

   public bool IsOpen {
      get {
         return _isOpen;
      }
   }

   public bool IsChangingShip {
      get{
         return _onChangingShip;
      } set {
         _onChangingShip = value;
      }
   }

   // Use this for initialization
   void Start () {

      transform.localScale = StartScale;

      // Instance the current ship from parent transform
      string shipName = ConfigServer.SINGLETON.LightBoard[GLOBALS.CURRENT_SHIP];
      if(_currentShip != null) { 
         DestroyImmediate(_currentShip);
         _currentShip = null;
      }
      // A ship name with no registered prefab gets null here, so the default ship is used instead.
      GameObject ship = ShipPrefabsServer.SINGLETON[shipName];
      if(ship == null) {
         ship = ShipPrefabsServer.SINGLETON[ShipPrefabsServer.DefaultShip];
      }
      _currentShip = Instantiate(ship);
      _currentShip.transform.parent = ShipParentTransform;

      // The prefab must contain children named by LevelButtons, MapName and ShipName, because
      // their results are used without null checks.
      _levelButtons = _currentShip.transform.FindChild(LevelButtons).gameObject;
      IconFocus.SetPosition();
      IconFocus.ShowTarget(false);
      _levelButtons.SetActive(false);
      _map = _currentShip.transform.FindChild(MapName);
      _map.GetComponent<Renderer>().enabled = false;
      _shipName = _currentShip.transform.FindChild(ShipName);
      _shipName.GetComponent<Renderer>().enabled = true;

   }

   public void Init() {
      P8Core.P8Sound.SoundServer.SINGLETON.PlaySound(SoundOn);
      _step = 0;
      _onMoving = true;

      // Cancels a pending close alarm so that OnAlarmClose cannot advance the shared _step while
      // opening.
      if(_alarmClose != null) {
         _alarmClose.active = false;
      }
      transform.localScale = StartScale;

      IconFocus.InitTarget(3);

      // A zero-delay alarm runs step 1 through the time server instead of calling OnAlarm
      // directly.
      _alarm = TimeServer.SINGLETON.addAlarm (this, 0.0f, false, OnAlarm, false);
   }

   public void InitPosition() {
      _levelButtons.SetActive(true);
      IconFocus.InitTarget(1);
      IconFocus.ShowTarget(true);
      _onMoving = false;
      _isOpen = true;
      _map.GetComponent<Renderer>().enabled = true;
      transform.localScale = EndScale;
   }

   public void Close() {
      P8Core.P8Sound.SoundServer.SINGLETON.PlaySound(SoundOff);
      _step = 0;
      _onMoving = true;

      // Erase if not close
      if(_alarm != null) {
         _alarm.active = false;
      }

      // The map is hidden after 0.5 s, but buttons and the focus target are hidden at once below.
      _alarmClose = TimeServer.SINGLETON.addAlarm (this, 0.5f, false, OnAlarmClose, false);

      _levelButtons.SetActive(false);
      IconFocus.ShowTarget(false);
   }

   void OnDestroy() {
      // Verify if alarm is active to kill it.
      if (_alarm != null) {
         _alarm.active = false;
      }
      if(_alarmClose != null) {
         _alarmClose.active = false;
      }
   }

   /// <summary>
   /// Opening timeline: step 1 scales over 1 s and waits 1.5 s, step 2 shows the map and waits 0.5
   /// s, and step 3 enables the buttons, so the view is open about 2 s after Init.
   /// </summary>
   void OnAlarm(IAlarmData data) {
      _step++;
      switch (_step) {
      case 1:
         // Zoomig 
         StartCoroutine (UTILS.CoScale (transform, StartScale, EndScale, 1f));
         _alarm = TimeServer.SINGLETON.addAlarm (this, 1.5f, false, OnAlarm);
         break;
      case 2:
         _map.GetComponent<Renderer>().enabled = true;
         _alarm = TimeServer.SINGLETON.addAlarm (this, 0.5f, false, OnAlarm);
         break;
      case 3:
         _levelButtons.SetActive(true);
         IconFocus.ShowTarget(true);
         _onMoving = false;
         _isOpen = true;
         break;
      }
   }

   /// <summary>
   /// Closing timeline: 0.5 s after Close, the map hides; 0.5 s later it scales down over 1 s; 1.1
   /// s after that, the view counts as closed, about 2.1 s in all.
   /// </summary>
   void OnAlarmClose(IAlarmData data) {
      _step++;
      switch (_step) {
      case 1:
         _map.GetComponent<Renderer>().enabled = false;
         _alarmClose = TimeServer.SINGLETON.addAlarm (this, 0.5f, false, OnAlarmClose);
         break;
      case 2:
         // Zoomig
         StartCoroutine (UTILS.CoScale (transform, transform.localScale, StartScale, 1f));
         _alarmClose = TimeServer.SINGLETON.addAlarm (this, 1.1f, false, OnAlarmClose);
         break;
      case 3:
         _onMoving = false;
         _isOpen = false;	
         break;
      }
   }
} // /ViewerMap
