/*
 * Shows the best medal still within reach during play. Start reads the gold, silver and bronze
 * time limits from the config board and copies them to GUIGameServer. Every second, the elapsed
 * gameplay time, truncated to whole seconds, is compared with the limits in that order, and the
 * first limit not exceeded picks the medal. Past the bronze limit, the display is hidden and the
 * checks stop.
 */
using UnityEngine;

public class MedalsInGame : P8Core.P8Component
{
    public enum MedalTypeEnum {
        GOLD, SILVER, BRONZE, NONE
    }
    public MedalTypeEnum CurrentMedalType = MedalTypeEnum.NONE;
    public string Gold = null;
    public string Silver = null;
    public string Bronze = null;

    SpriteComponent _medalSprite = null;
    public GameObject Display;

    int _gold = 0;
    int _silver = 0;
    int _bronze = 0;
    
    protected override void Start ()
    {
        base.Start();
        ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.MEDAL_GOLD, ref _gold);
        ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.MEDAL_SILVER, ref _silver);
        ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.MEDAL_BRONZE, ref _bronze);
        int timeCondition = 0;
        ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.TIME_CONDITION, ref timeCondition);
        GUIGameServer.SINGLETON.GoldTime = _gold;
        GUIGameServer.SINGLETON.SilverTime = _silver;
        GUIGameServer.SINGLETON.BronzeTime = _bronze;
        // Zero makes the first check run at once; later checks repeat every second.
        TimeToUpdate = 0;
        _medalSprite = GetComponent<SpriteComponent>();
    }

    protected override void UpdateByTime (float timePassed)
    {
        base.UpdateByTime(timePassed);
        // Example: limits of 60, 90 and 120 with 75 s elapsed give SILVER; at 121 s no medal is
        // left.
        int time = (int)GameplayTimeServer.SINGLETON.Time;
        TimeToUpdate = 1f;
        if (time <= _gold)
            ChangeMedal(MedalTypeEnum.GOLD);
        else if (time <= _silver)
            ChangeMedal(MedalTypeEnum.SILVER);
        else if (time <= _bronze)
            ChangeMedal(MedalTypeEnum.BRONZE);
        else {
            ChangeMedal(MedalTypeEnum.NONE);    
            Display.SetActive(false); 
            // int.MaxValue leaves the timer idle, so the medal stays NONE.
            TimeToUpdate = int.MaxValue;   
        }
    }

    void ChangeMedal (MedalTypeEnum medalType)
    {
        // The sprite and particles change only on a transition, not on every tick.
        if (CurrentMedalType != medalType) {
            CurrentMedalType = medalType;
            switch (medalType) {
            case MedalTypeEnum.GOLD:
                // Gold plays no particle effect; the other medals and NONE do.
                _medalSprite.CurrentFrame = Gold;
                break;
            case MedalTypeEnum.SILVER:
                _medalSprite.CurrentFrame = Silver;
                ParticlesServer.SINGLETON.PlayAndReleaseParticle("CHANGE_MEDAL_SILVER_GUI", this.transform.position);
                break;
            case MedalTypeEnum.BRONZE:
                _medalSprite.CurrentFrame = Bronze;
                ParticlesServer.SINGLETON.PlayAndReleaseParticle("CHANGE_MEDAL_BRONZE_GUI", this.transform.position);
                break;
            case MedalTypeEnum.NONE:
            default:
                ParticlesServer.SINGLETON.PlayAndReleaseParticle("WHITE_SMOKE_GUI", this.transform.position);
                break;
            }
        }
    }
}
