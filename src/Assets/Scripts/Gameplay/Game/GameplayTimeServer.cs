/*
 * A scene-wide gameplay clock. While Active it adds P8Time's delta each frame, and switching it on
 * resets the count and raises OnTimeStarts. SINGLETON points at the instance whose Awake ran last
 * and is cleared in OnDestroy.
 */
using UnityEngine;
using P8Core;

public class GameplayTimeServer : P8Component {
    public float D_Time;// DEBUG
    public delegate void GamePlayTimeServerHandler(GameplayTimeServer owner);
    public event GamePlayTimeServerHandler OnTimeStarts;

    static GameplayTimeServer _instance = null;
    public static GameplayTimeServer SINGLETON
    {
        get { return _instance; }
    }

    float _accumTime = 0;
    public float Time
    {
        get { return _accumTime; }
    }

    bool _active = false;
    public bool Active
    {
        get
        {
            return _active;
        }
        set
        {
            // Setting true resets the clock even if it is already active; setting false pauses it
            // and keeps the total.
            _active = value;
            if (_active == true) ResetGamePlayTime();
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    override protected void OnDestroy()
    {
        _instance = null;
        base.OnDestroy();
    }

    override protected void Start()
    {
        base.Start();
    }

    override protected void Update()
    {
        base.Update();
        if (_active)
            _accumTime += P8Core.P8Time.TimeServer.DeltaTime;

        // Copies the total into a public field so it can be seen in the inspector.
        D_Time = _accumTime;//debug
    }

    public void ResetGamePlayTime()
    {
        _accumTime = 0.0f;
        if (OnTimeStarts != null) OnTimeStarts(this);
    }
}
