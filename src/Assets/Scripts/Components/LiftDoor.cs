/*
 * Drives the lift that carries the character between ships on the map screen, using chains of
 * timed steps. Start either plays the arrival sequence or places the character at once, depending
 * on the PLAY_LIFT_ANIMATION flag, and then clears that flag. Arrival and departure each use the
 * _step counter: every alarm callback advances _step, acts, and schedules itself again until the
 * last step. ChangeShip runs the departure, whose last step re-runs Start. AnimationAfterEndShip
 * walks the character left and then frees the camera. ViewerMap.IsChangingShip and LiftButton
 * block input while a sequence runs.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Sound;
using P8Core.P8Time;

public class LiftDoor : P8Core.P8Component
{
    public GameObject SKing;

    public Vector3 StartPosition;
    public Vector3 EndPosition;
    public Vector3 UpperPosition;
    public Vector3 StartScale;
    public Vector3 EndScale;
    public float LeftPositionX;

    public GameObject Soot;
    public GameObject Icon;
    public GameObject LiftButton;

    public ViewerMap ViewerMap;

    public Camera MapCamera;

    private IAlarmData _alarm;
    /// <summary>
    /// Alarm for the departure chain, kept apart from _alarm so OnDestroy can switch off both
    /// chains.
    /// </summary>
    private IAlarmData _alarmChange;
    /// <summary>
    /// Step counter shared by both sequences; each entry point resets it to 0 because the callbacks
    /// act on the value after incrementing it.
    /// </summary>
    private int _step = 0;

    public BackgroundByFloor Background;

    private bool _isUpping = false;

    private MapCameraMovement _mapCameraMove;

    protected override void Start()
    {
        base.Start();
        _step = 0;
        ViewerMap.IsChangingShip = false;

        _mapCameraMove = MapCamera.GetComponent<MapCameraMovement>();

        Soot.SendMessage("mNoFades", SendMessageOptions.DontRequireReceiver);

        bool hasAnimation = true;

        // The branch depends on what GetBool returns, not on the value of hasAnimation after the
        // call.
        if(ConfigServer.SINGLETON.LightBoard.GetBool(GLOBALS.PLAY_LIFT_ANIMATION, ref hasAnimation))
        {
            InitLiftAnimation();
        }
        else
        {
            InitPositions();
        }
        // Cleared after use, so the arrival sequence plays again only if the flag is set once more
        // before the next Start.
        ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.PLAY_LIFT_ANIMATION, false);

        var currentShip = ConfigServer.SINGLETON.LightBoard[GLOBALS.CURRENT_SHIP];

        Background.ChangeHeight(LevelServer.CURRENT_SHIP_FROM_NAME_N(currentShip));
    }

    public void InitLiftAnimation()
    {
        LiftButton.SetActive(false);
        ViewerMap.IsChangingShip = true;

        Soot.SendMessage("mPlayAnim", "quiet_front", SendMessageOptions.DontRequireReceiver);
        Soot.SetActive(false);
        // The lift starts at the end opposite to where departure step 3 left it: StartPosition
        // after an upward change, UpperPosition otherwise.
        transform.position = _isUpping ? StartPosition : UpperPosition;

        _mapCameraMove.EnableSlider(false);
        _mapCameraMove.Following(Soot.transform);

        // The first arrival step fires after 0.8 s, and OnAlarm_EnterInLevel then runs steps 1 to
        // 5.
        _alarm = TimeServer.SINGLETON.addAlarm(this, 0.8f, false, OnAlarm_EnterInLevel);
    }

    public void InitPositions()
    {    
        LiftButton.SetActive(true);
        ViewerMap.InitPosition();

        Soot.SendMessage("mFadeIn", 0.2f, SendMessageOptions.DontRequireReceiver);
        Soot.SendMessage("mPlayAnim", "run_right", SendMessageOptions.DontRequireReceiver);
        Soot.transform.localPosition = new Vector3(Icon.transform.localPosition.x, Soot.transform.localPosition.y, Soot.transform.localPosition.z);        

        _mapCameraMove.Following(Soot.transform);
        _alarm = TimeServer.SINGLETON.addAlarm(this, .1f, false, OnAlarm_EnableInput);
    }

    public void AnimationAfterEndShip()
    {
        // While LiftButton is hidden, as it is during both sequences, the wait is 3 s; otherwise
        // it is 0.2 s.
        var time = LiftButton.activeInHierarchy ? 0.2f : 3f;
        _alarm = TimeServer.SINGLETON.addAlarm(this, time, false, OnAlarm_EnableAfterShip);
    }

    protected override void OnDestroy()
    {
        if(_alarm != null)
            _alarm.active = false;

        if (_alarmChange != null)
            _alarmChange.active = false;

        base.OnDestroy();
    }


    private void OnAlarm_EnterInLevel(IAlarmData data)
    {
        // Incremented before the switch, so the first callback after a reset to 0 runs case 1;
        // every case except 5 schedules the next call.
        _step++;

        switch(_step)
        {
            case 1:
                ViewerMap.Init();

                SoundServer.SINGLETON.PlaySound("LiftEnter", 2f);
                StartCoroutine(UTILS.CoPosition(transform, transform.position, EndPosition, 1f, null));

                // The next step waits 1.2 s, which is 0.2 s longer than the 1 s move.
                _alarm = TimeServer.SINGLETON.addAlarm(this, 1.2f, false, OnAlarm_EnterInLevel);
                break;
            case 2:
                StartCoroutine(UTILS.CoScale(transform, StartScale, EndScale, 1.2f, null));

                _alarm = TimeServer.SINGLETON.addAlarm(this, 1.2f, false, OnAlarm_EnterInLevel);
                Soot.SetActive(true);
                Soot.SendMessage("mPlayAnim", "quiet_front", SendMessageOptions.DontRequireReceiver);
                break;
            case 3:
                Soot.SendMessage("mFadeIn", 0.8f, SendMessageOptions.DontRequireReceiver);

                _alarm = TimeServer.SINGLETON.addAlarm(this, 0.8f, false, OnAlarm_EnterInLevel);
                break;
            case 4:
                Soot.SendMessage("mPlayAnim", "run_right", SendMessageOptions.DontRequireReceiver);
                StartCoroutine(UTILS.CoScale(transform, EndScale, StartScale, 1.2f, null));

                // Walk time grows with distance at 0.2 s per unit: icon x 3 and lift x -2 give (3
                // + 2) * 0.2 = 1.0 s, and step 5 follows 0.1 s later.
                float speed = (Icon.transform.localPosition.x + System.Math.Abs(transform.localPosition.x)) * 0.2f;
                var movePosition = new Vector3(Icon.transform.localPosition.x, Soot.transform.localPosition.y, Soot.transform.localPosition.z);
                StartCoroutine(UTILS.CoPosition(Soot.transform, Soot.transform.localPosition, movePosition, speed , null));

                LiftButton.SetActive(true);
                // Input comes back here while the walk is still running; step 5 only releases the
                // camera.
                ViewerMap.IsChangingShip = false;
                                
                _alarm = TimeServer.SINGLETON.addAlarm(this, speed + 0.1f, false, OnAlarm_EnterInLevel);
                break;
            case 5:
                Soot.SendMessage("mPlayAnim", "quiet_front", SendMessageOptions.DontRequireReceiver);
                _mapCameraMove.EnableSlider(true);
                _mapCameraMove.Following(null);
                break;
        }
    }

    public void ChangeShip(bool upping)
    {
        ViewerMap.Close();

        // Reset so that OnAlarm_ChangeLift starts at case 1; Start resets the counter again in
        // case 4.
        _step = 0;
        _isUpping = upping;
        LiftButton.SetActive(false);
        ViewerMap.IsChangingShip = true;

        _mapCameraMove.EnableSlider(false);
        _mapCameraMove.Following(Soot.transform);

        Soot.SendMessage("mPlayAnim", "run_left", SendMessageOptions.DontRequireReceiver);
        SoundServer.SINGLETON.PlaySound("LiftExit", 2f);
        StartCoroutine(UTILS.CoScale(transform, StartScale, EndScale, 1.2f, null));
        // Uses the same 0.2 s per unit timing as arrival, measured from the character to the lift.
        var currenttime = (Soot.transform.localPosition.x + System.Math.Abs(transform.localPosition.x) )*0.2f;
        var movePosition = new Vector3( transform.position.x, Soot.transform.localPosition.y, Soot.transform.localPosition.z);
        StartCoroutine(UTILS.CoPosition(Soot.transform, Soot.transform.localPosition, movePosition, currenttime, null));

        _alarmChange = TimeServer.SINGLETON.addAlarm(this, currenttime, false, OnAlarm_ChangeLift);
    }

    private void OnAlarm_ChangeLift(IAlarmData data)
    {
        _step++;

        switch(_step)
        {
            case 1:
                Soot.SendMessage("mPlayAnim", "quiet_back", SendMessageOptions.DontRequireReceiver);          
                Soot.SendMessage("mFadeOut", 1f, SendMessageOptions.DontRequireReceiver);
                
                // The next step comes after 0.5 s, while the 1 s fade-out is still running.
                _alarmChange = TimeServer.SINGLETON.addAlarm(this, 0.5f, false, OnAlarm_ChangeLift);
                break;
            case 2:
                StartCoroutine(UTILS.CoScale(transform, EndScale, StartScale, 1.2f, null));
                _alarmChange = TimeServer.SINGLETON.addAlarm(this, 1.2f, false, OnAlarm_ChangeLift);
                Soot.SetActive(true);
                break;
            case 3:
                var position = _isUpping ? UpperPosition : StartPosition;
                StartCoroutine(UTILS.CoPosition(transform, EndPosition, position, 1f, null));
                Soot.SetActive(false);
                _alarmChange = TimeServer.SINGLETON.addAlarm(this, 1.2f, false, OnAlarm_ChangeLift);
                break;
            case 4:
                // Re-running Start sets this lift up again through the PLAY_LIFT_ANIMATION branch,
                // and the message restarts ViewerMap.
                Start();
                ViewerMap.SendMessage("Start", SendMessageOptions.DontRequireReceiver);
                break;
        }
    }

    private void OnAlarm_EnableAfterShip(IAlarmData data)
    {
        // Skips the walk once Soot has been destroyed, because a destroyed object compares equal
        // to null in Unity.
        if (Soot != null)
        {
            Soot.SendMessage("mPlayAnim", "run_left", SendMessageOptions.DontRequireReceiver);
            _mapCameraMove.Following(Soot.transform);
            // Character x 4 and lift x -1 give (4 + 1) * 0.2 = 1.0 s of walking before input comes
            // back.
            float speed = (Soot.transform.localPosition.x + System.Math.Abs(transform.localPosition.x)) * 0.2f;
            var movePosition = new Vector3(LeftPositionX, Soot.transform.localPosition.y, Soot.transform.localPosition.z);
            StartCoroutine(UTILS.CoPosition(Soot.transform, Soot.transform.localPosition, movePosition, speed, null));

            _alarm = TimeServer.SINGLETON.addAlarm(this, speed, false, OnAlarm_EnableInput);
        }
    }

    private void OnAlarm_EnableInput(IAlarmData data)
    {
        _mapCameraMove.EnableSlider(true);
        _mapCameraMove.Following(null);
        Soot.SendMessage("mPlayAnim", "quiet_front", SendMessageOptions.DontRequireReceiver);

    }
}
