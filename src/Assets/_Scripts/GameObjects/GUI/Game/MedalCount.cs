/*
 * Runs the end-of-level results as a chain of alarms: each OnAlarm call advances _step and arms
 * the next alarm. Stage 1 resets the clock text, and stage 2 lets Update count the shown time up
 * to the player's time. Stage 3 awards the medal, checks the record and opens the comment panel.
 * Stage 4 shows the star for an unrobbed run, asks for a comment, saves progress and unlocks maps,
 * and stage 5 shows the exit button and, when affordable, the reset button. Thresholds, the record
 * and the star state come from the LightBoard; results go to the PersistentBoard and the player's
 * wallet.
 */
using P8Core;
using P8Core.CAnim;
using P8Core.CAnim.Types;
using P8Core.P8Input;
using P8Core.P8Renderer;
using P8Core.P8Sound;
using P8Core.P8Time;
using UnityEngine;

/// <summary>
/// Missisipi on Fire
/// </summary>
public class MedalCount : P8Core.P8Component
{
    public GameObject MedalDisplay;
    public GameObject Star;
    public GameObject NewRecord;
    public GameObject TimeObject;
    public GameObject ExitButton;
    public GameObject ResetButton;
    public GameObject VideoCodec;

    public string Gold;
    public string Silver;
    public string Bronze;

    public TextMesh TimeText;

    public RotatingRaysOnMedal MedalRays;

    /// <summary>
    /// Medal time thresholds. A player time at or below a threshold earns that medal, so lower is
    /// better.
    /// </summary>
    private int _gold;
    private int _silver;
    private int _bronze;

    private int _totalTime;
    private int _playerTime;

    /// <summary>
    /// Stage of the alarm chain: 0 before the first alarm fires, 5 once the buttons are shown.
    /// </summary>
    private int _step;
    /// <summary>
    /// Last value passed to ShowTime, so the text and tick sound change only when the whole number
    /// changes.
    /// </summary>
    private int _showTimeLast;

    private string _medalType;

    private float _accumTime;
    /// <summary>
    /// Multiplier on delta time, set in stage 2, so the counter reaches _playerTime in about one
    /// time unit.
    /// </summary>
    private float _modDelta = 1;

    private RatCommentsAtEnd _ratComments;

    private IAlarmData _alarm;
    private IAlarmData _alarmNewRecord;

    /// <summary>
    /// Pressing state from the previous frame, used to catch the start of a press.
    /// </summary>
    private bool _isPressed;


    private void Awake()
    {
        //Stop music
        SoundServer.SINGLETON.StopMusic(null);

        //Load objects
        MedalDisplay.GetComponent<Renderer>().enabled = false;
        Star.SetActive(false);
        NewRecord.SetActive(false);
        ExitButton.SetActive(false);
        ResetButton.SetActive(false);
        VideoCodec.SetActive(false);
        _ratComments = VideoCodec.GetComponent<RatCommentsAtEnd>();

        //Load data

        _alarm = TimeServer.SINGLETON.addAlarm(this, 0.3f, false, OnAlarm, false);

        ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.MEDAL_GOLD, ref _gold);
        ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.MEDAL_SILVER, ref _silver);
        ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.MEDAL_BRONZE, ref _bronze);

        ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.TIME_CONDITION, ref _totalTime);
        // Truncated to whole units, and every medal, record and save comparison uses this integer.
        _playerTime = (int)GameplayTimeServer.SINGLETON.Time;


    }

    protected override void Update()
    {
        base.Update();
        // In stage 2 the shown time climbs by DeltaTime*_modDelta per frame and is clamped to
        // _playerTime once reached.
        if (_step == 2)
        {
            _accumTime += TimeServer.DeltaTime*_modDelta;
            if (_accumTime < _playerTime)
            {
                int time = (int) _accumTime;
                ShowTime(time);
            }
            else
                ShowTime(_playerTime);
        }
        //Skip
        if (!_isPressed && InputServer.SINGLETON.Pressing && _step < 5)
        {
            AlarmData.DeactivateAlarm(ref _alarm);
            // OnAlarm does not read its argument, so whatever DeactivateAlarm leaves in _alarm
            // does not matter.
            OnAlarm(_alarm);
        }
        _isPressed = InputServer.SINGLETON.Pressing;
    }

    protected override void OnDestroy()
    {
        // Marks both pending alarms inactive before teardown, including the self-rearming record
        // blink.
        if (_alarm != null)
            _alarm.active = false;
        if (_alarmNewRecord != null)
            _alarmNewRecord.active = false;
        
        base.OnDestroy();
    }

    private void OnAlarm(IAlarmData data)
    {
        _step++;
        switch (_step)
        {
            case 1:
                TimeText.text = "00:00";
                _alarm = TimeServer.SINGLETON.addAlarm(this, 0.3f, false, OnAlarm, false);
                break;
            case 2:
                // Counting lasts one time unit. A player time of 45 gives _modDelta 45, so Update
                // advances 45 per unit. The next alarm comes 0.1 later, so the count finishes
                // first.
                float time = 1f;
                _modDelta = _playerTime/time;
                _alarm = TimeServer.SINGLETON.addAlarm(this, time + 0.1f, false, OnAlarm, false);
                break;
            case 3:
                // Sets the exact final value even if counting stopped short or the stage was
                // skipped.
                ShowTime(_playerTime);
                // SetMedal must run before ShowRecord, because NewRecordReward reads the
                // _medalType that SetMedal sets.
                SetMedal();
                ShowRecord();

                //Play sound
                SoundServer.SINGLETON.PlaySound("EndWin");

                _alarm = TimeServer.SINGLETON.addAlarm(this, 1.2f, false, OnAlarm, false);

                // Enabling the panel lets RatCommentsAtEnd.Start run, which reads the Medal value
                // SetMedal just assigned.
                VideoCodec.SetActive(true);
                break;
            case 4:
                // ShowSeal must come before SaveData, which reads Star.activeInHierarchy to decide
                // the saved star.
                ShowSeal();

                _ratComments.GetComment();

                SaveData();

                //Unlock next maps
                LevelServer.SINGLETON.UnlockMap(LevelServer.SINGLETON.CurrentMapName);

                _alarm = TimeServer.SINGLETON.addAlarm(this, 1.5f, false, OnAlarm, false);
                break;
            case 5:
                //Check if player has enought credits
                int minCredits = 0;
                ConfigServer.SINGLETON.LightBoard.GetInt("CREDITS_MIN_FOR_PLAYING", ref minCredits);
                // Reset is offered only if the wallet, after this screen's rewards, is at least
                // the minimum. A missing setting leaves the minimum at 0.
                if (AvatarManager.SINGLETON.Player0.Player.Wallet >= minCredits)
                {
                    ResetButton.SetActive(true);
                }

                ExitButton.SetActive(true);
                break;
        }
    }

    private void OnRecordAlarm(IAlarmData data)
    {
        // Toggles between the record badge and the time every 0.7. It re-arms itself on each call,
        // so it runs until OnDestroy deactivates it.
        TimeObject.SetActive(NewRecord.activeInHierarchy);
        NewRecord.SetActive(!NewRecord.activeInHierarchy);
        _alarmNewRecord = TimeServer.SINGLETON.addAlarm(this, 0.7f, false, OnRecordAlarm, false);
    }

    private void SetMedal()
    {
        //Set Medal
        Vector3 position = new Vector3(MedalDisplay.transform.position.x,
                                       MedalDisplay.transform.position.y,
                                       MedalDisplay.transform.position.z+5);

        
        // Thresholds are checked best first and are inclusive. With gold 60, silver 90 and bronze
        // 120, a time of 90 earns silver and 121 earns none.
        if (_playerTime <= _gold)
        {
            MedalDisplay.GetComponent<Renderer>().enabled = true;
            MedalDisplay.GetComponent<SpriteComponent>().CurrentFrame = Gold;
            _medalType = GLOBALS.MEDAL_GOLD;
            MedalRays.SetRays("Gold", 0.6f);

            ParticlesServer.SINGLETON.PlayAndReleaseParticle("GOLD_RAYS_GUI", position, false, -1);
        }
        else if (_playerTime <= _silver)
        {
            MedalDisplay.GetComponent<Renderer>().enabled = true;
            MedalDisplay.GetComponent<SpriteComponent>().CurrentFrame = Silver;
            _medalType = GLOBALS.MEDAL_SILVER;
            MedalRays.SetRays("Silver", 0.6f);

            ParticlesServer.SINGLETON.PlayAndReleaseParticle("SILVER_RAYS_GUI", position, false, -1);
        }
        else if (_playerTime <= _bronze)
        {
            MedalDisplay.GetComponent<Renderer>().enabled = true;
            MedalDisplay.GetComponent<SpriteComponent>().CurrentFrame = Bronze;
            _medalType = GLOBALS.MEDAL_BRONZE;
            MedalRays.SetRays("Bronze", 0.6f);

            ParticlesServer.SINGLETON.PlayAndReleaseParticle("BRONZE_RAYS_GUI", position, false, -1);
        }
        else
        {
            MedalDisplay.GetComponent<Renderer>().enabled = false;
            _medalType = GLOBALS.MEDAL_NONE;

            ParticlesServer.SINGLETON.PlayAndReleaseParticle("WHITE_SMOKE_GUI", position, false, -1);
        }

        //Play Credits
        MedalReward(_medalType, position);

        _ratComments.Medal = _medalType;
    }

    private void ShowTime(int time)
    {

        if (_showTimeLast != time)
        {
            //Play sound
            SoundServer.SINGLETON.PlaySound("Points");

            int minutes;
            int seconds;
            TimeText.text = UTILS.FormatSeconds(time, out minutes, out seconds);
        }

        _showTimeLast = time;

    }

    private void ShowRecord()
    {
        //Show record
        int record = 0;
        ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.LEVEL_RECORD, ref record);

        // Only a strictly lower time sets a record. A missing record reads as 0, so no
        // non-negative time beats it.
        if (_playerTime < record)
        {
            NewRecord.SetActive(true);
            _ratComments.Record = true;
            TimeObject.SetActive(false);
            NewRecordReward(NewRecord.transform.position);
            _alarmNewRecord = TimeServer.SINGLETON.addAlarm(this, 1.2f, false, OnRecordAlarm, false);
        }
    }

    private void ShowSeal()
    {
        int robbedTimes = 0;
        ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.ROBBED_PET_TIMES, ref robbedTimes);

        //Show Star
        if (robbedTimes == 0)
        {
            Vector3 finalPos = Star.transform.localPosition + new Vector3(0, 50, 0);
            StartCoroutine(UTILS.CoPosition(Star.transform, finalPos, Star.transform.localPosition, 0.25f));
            Star.SetActive(true);
            StarReward(Star.transform.position);
            _ratComments.Untouched = true;
        }
    }

    private void SaveData()
    {
        //Save Medal:
        string oldMedal = ConfigServer.SINGLETON.LightBoard[GLOBALS.LEVEL_MEDAL];
        // Ranks run from 1 (gold) to 4 (none, or any unrecognised string), and the lower rank is
        // kept. For example, old silver (2) and new bronze (3) saves silver.
        string medal = MedalToInt(_medalType) <= MedalToInt(oldMedal) ? _medalType : oldMedal; //Selection the best
        
        
        int goldMedals = PlayersServer.SINGLETON.Player0.GoldMedals;
        // The gold count rises only on the first gold for this level.
        if ((MedalToInt(_medalType) == 1 && MedalToInt(oldMedal) != 1))
            goldMedals++; //New gold medal
        PlayersServer.SINGLETON.Player0.GoldMedals = goldMedals;

        //Save Record:
        int record = 0;
        ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.LEVEL_RECORD, ref record);
        // Keeps the lower of the new time and the stored record.
        int newRecord = _playerTime <= record ? _playerTime : record; //Selection the best

        //Save Star:
        bool oldStar = false;
        ConfigServer.SINGLETON.LightBoard.GetBool(GLOBALS.LEVEL_STAR, ref oldStar);
        bool star = oldStar || Star.activeInHierarchy ? true : false;

        int totalStars = 0;
        ConfigServer.SINGLETON.PersistentBoard.GetInt(GLOBALS.TOTAL_STARS, ref totalStars);
        // The total counts a level's star only the first time it is won.
        if(!oldStar && Star.activeInHierarchy)
            totalStars++;
        ConfigServer.SINGLETON.PersistentBoard.SetInt(GLOBALS.TOTAL_STARS, totalStars);

        // Saved as one comma-separated entry under the map name: medal, time, then star, where a
        // bool prints as True or False.
        string result = medal + ", " + newRecord + ", " + star;
        string mapName = LevelServer.SINGLETON.CurrentMapName;
        ConfigServer.SINGLETON.PersistentBoard[mapName] = result;
    }


    private int PercentToSeconds(int totalTime, int percent)
    {
        return (int) (totalTime*percent*0.001f);
    }

    private int MedalToInt(string medal)
    {
        // Any string matching none of the medal constants ranks as 4, the same as no medal.
        int result = 4;
        switch (medal)
        {
            case GLOBALS.MEDAL_GOLD:
                result = 1;
                break;
            case GLOBALS.MEDAL_SILVER:
                result = 2;
                break;
            case GLOBALS.MEDAL_BRONZE:
                result = 3;
                break;
            default:
                result = 4;
                break;
        }
        return result;
    }

    private void PlayCredits(int creditsN, Vector3 position)
    {
        AvatarManager.SINGLETON.Player0.Player.IncreaseWallet(creditsN);
    }

    private void MedalReward(string medal, Vector3 position)
    {
        //Set credits
        int rewardCredits = 0;
        string oldMedal = ConfigServer.SINGLETON.LightBoard[GLOBALS.LEVEL_MEDAL];

        // Pays only the step up from the stored medal. Gold pays 400 after none, 350 after bronze
        // and 250 after silver. Silver pays 150 after none and 100 after bronze, and bronze pays
        // 100 after none. Equal or worse medals, or an unrecognised stored value, pay nothing.
        if (medal == GLOBALS.MEDAL_GOLD)
        {
            if (oldMedal == GLOBALS.MEDAL_SILVER)
                rewardCredits = 250;
            else if (oldMedal == GLOBALS.MEDAL_BRONZE)
                rewardCredits = 350;
            else if (oldMedal == GLOBALS.MEDAL_NONE)
                rewardCredits = 400;
        }
        else if (medal == GLOBALS.MEDAL_SILVER)
        {
            if (oldMedal == GLOBALS.MEDAL_BRONZE)
                rewardCredits = 100;
            else if (oldMedal == GLOBALS.MEDAL_NONE)
                rewardCredits = 150;
        }
        else if (medal == GLOBALS.MEDAL_BRONZE && oldMedal == GLOBALS.MEDAL_NONE)
            rewardCredits = 100;

        //Play credits
        if (rewardCredits > 0)
            PlayCredits(rewardCredits, position + new Vector3(15,0,-20));
    }

    private void NewRecordReward(Vector3 position)
    {
        // The record bonus scales with the medal just won: 75 for gold, 50 for silver, 25 for
        // bronze, and nothing without a medal.
        int increment = 25;
        Vector3 newPosition = position + new Vector3(2, 0, -2);
        if (_medalType == GLOBALS.MEDAL_GOLD)
        {
            PlayCredits(3 * increment, newPosition);
        }
        else if (_medalType == GLOBALS.MEDAL_SILVER)
        {
            PlayCredits(2 * increment, newPosition);
        }
        else if (_medalType == GLOBALS.MEDAL_BRONZE)
        {
            PlayCredits(increment, newPosition);
        }
    }

    private void StarReward(Vector3 position)
    {
        bool oldStar = false;
        ConfigServer.SINGLETON.LightBoard.GetBool(GLOBALS.LEVEL_STAR, ref oldStar);
        // Pays 250 credits only if the LightBoard's LEVEL_STAR flag shows the star was not already
        // earned.
        if (!oldStar)
        {
            PlayCredits(250, position + new Vector3(2, 0, -2));
        }
    }

}
