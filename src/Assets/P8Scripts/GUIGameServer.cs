/*
 * Central in-game HUD hub, reached through a static singleton that is set in Awake and cleared in
 * OnDestroy. It holds values other scripts write (gasoline, mission percentage, enemies left and
 * medal time limits) and toggles the timer, gasoline, percent bar and enemy counter widgets, all
 * of which Awake hides. Each frame, Update turns CurrentPercent into the PercentReached flag,
 * whose setter raises OnPercentReached or OnPercentLost only when the flag flips. EnemyKilled
 * lowers the enemy count and then raises OnEnemyKilled.
 */
using UnityEngine;
using System;

public class GUIGameServer :P8Core.P8Component
{
    static GUIGameServer _instance = null;

    public event Action<GUIGameServer> OnPercentReached;
    public event Action<GUIGameServer> OnPercentLost;
    public delegate void EnemiesHandler();
    public event EnemiesHandler OnEnemyKilled;

    public static GUIGameServer SINGLETON {
        get {
            return _instance;
        }
    }

    public GameObject GUITimer = null;
    public GameObject GUICountdown = null;
    public GameObject GUIGasoline = null;
    public GameObject GUIPercentBar = null;
    public GameObject GUIEnemies = null;

    public Camera GUICamera = null;

    int _gasoline = 0;
    public int CurrentGasoline {
        get {
            return _gasoline;
        }
        set {
            _gasoline = value;
        }
    }

    /// <summary>
    /// Fraction of the goal done; Update treats 1 or more as reached, so 0.99 is not reached and
    /// 1.0 is.
    /// </summary>
    float _percent = 0;
    public float CurrentPercent {
        get {
            return _percent;
        }
        set {
            _percent = value;
        }
    }

    float _percentageToAccomplish = 0;
    public float TotalPercent {
        get {
            return _percentageToAccomplish;
        }
        set {
            _percentageToAccomplish = value;
        }
    }

    /// <summary>
    /// Changed only from Update; the setter compares before assigning, so listeners hear only
    /// transitions and never a repeated value.
    /// </summary>
    bool _percentReached = false;
    public bool PercentReached {
        get {
            return _percentReached;
        }
        private set {
            if (_percentReached != value) {
                _percentReached = value;
                // NOTIFY
                if (_percentReached) {
                    if (OnPercentReached != null)
                        OnPercentReached(this);
                } else if (_percentReached == false) {
                    if (OnPercentLost != null)
                        OnPercentLost(this);
                }
            }
        }
    }

    private int _enemies = 0;
   
    public int EnemiesToKill {
        get {
            return _enemies;
        }
        set {
            _enemies = value;
        }
    }

    /// <summary>
    /// Medal limits start at -1 and are filled by MedalsInGame from the config board.
    /// </summary>
    int _goldTime = -1;
    public int GoldTime {
        get {
            return _goldTime;
        }
        set {
            _goldTime = value;
        }
    }

    int _silverTime = -1;
    public int SilverTime  {
        get {
            return _silverTime;
        }
        set {
            _silverTime = value;
        }
    }

    int _bronzeTime = -1;
    public int BronzeTime  {
        get {
            return _bronzeTime;
        }
        set {
            _bronzeTime = value;
        }
    }

    #region MONO_BEHAVIOUR_METHODS

    void Awake ()
    {
        // Set in Awake so that components subscribing in Start, such as FeedbackOnPercentReached,
        // find it ready.
        _instance = this;
        // First time
        EnableTimer(false);
        // Each Enable method calls SetActive directly, so all four widget references must be
        // assigned in the inspector.
        EnablePercentBar(false);
        EnableGasoline(false);
        EnableEnemyCounter(false);
    }

    protected override void OnDestroy ()
    {
        // Clearing the reference lets subscribers detect in their own OnDestroy that the server is
        // gone.
        _instance = null;
        base.OnDestroy();
    }

    protected override void Start()
    {
        base.Start();
	}
	
    #endregion

    #region PUBLIC_INTERNAL_METHODS

    public void EnableTimer (bool enable)
    {
        GUITimer.SetActive(enable);
    }

    public void EnableGasoline (bool enable)
    {
        GUIGasoline.SetActive(enable);
    }

    public void EnablePercentBar (bool enable)
    {
        GUIPercentBar.SetActive(enable);
    }

    public void EnableEnemyCounter (bool enable)
    {
        GUIEnemies.SetActive(enable);
    }
    #endregion



    public void EnemyKilled ()
    {
        // There is no lower limit, so calls past zero give negative counts.
        EnemiesToKill--;
        if (OnEnemyKilled != null)
            OnEnemyKilled();
    }

    protected override void Update ()
    {
	    base.Update();

        // Recomputed every frame; the setter filters out unchanged values, so events fire only on
        // a change.
        PercentReached = CurrentPercent >= 1f;
	}
}
