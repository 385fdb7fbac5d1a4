/*
 * Chooses between two countdown displays from the time left in the level's limit, checked on each
 * UpdateByTime tick. When the player has no pet and at least RecoverTime remains, the recover
 * countdown starts and the time countdown hides. Otherwise the recover countdown hides, and the
 * time countdown starts once InitCountTime or less remains, while time is still above zero.
 */
using P8Core;

/// <summary>
/// Missisipi on Fire
/// </summary>
public class CountdownManager : P8Core.P8Component
{
    public TenToOneCounter CountTimeCondition;
    public RecoverPetCountdown CountLostPet;

    private int _totalTime;

    public int RecoverTime = 10;
    public int InitCountTime = 20;

    protected override void Start()
    {
        base.Start();
        ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.TIME_CONDITION, ref _totalTime);
        // A missing or zero TIME_CONDITION means no limit: int.MaxValue keeps the time left so
        // large that the final-countdown branch never fires.
        if (_totalTime == 0)
            _totalTime = int.MaxValue;

        CountTimeCondition.RealLength = InitCountTime;
        CountLostPet.RealLength = RecoverTime;

        TimeToUpdate = 0.1f;
    }

    protected override void UpdateByTime(float timePassed)
    {
        base.UpdateByTime(timePassed);

        float timeLeft = TimeLeft();
        if (AvatarManager.SINGLETON.Player0.NoPet)
        {
            if (timeLeft >= RecoverTime)
            {
                CountLostPet.Init();
                CountTimeCondition.Hide();
            }
        }
        else
        {
            CountLostPet.Hide();
            if (timeLeft <= InitCountTime && timeLeft > 0)
            {
                CountTimeCondition.Init();
            }
        }

    }

    private void OnDisable() {
        
    }

    private float TimeLeft()
    {
        // Negative once the limit has passed, which keeps the time countdown from starting.
        return _totalTime - GameplayTimeServer.SINGLETON.Time;
    }


}
