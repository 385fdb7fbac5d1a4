/*
 * Oscillates the object's scale between its scale at enable time and that scale times ScaleFactor,
 * each half taking PingPongTime seconds, and raises events at each half and full cycle. Disabling
 * snaps the scale back to the captured start.
 */
using UnityEngine;
using P8Core.P8Time;

public class ScalePingPong : MonoBehaviour {

    public float PingPongTime = 0.5f;
    public float ScaleFactor = 1.5f;
    public bool UseRealTime;

    private Vector3 _startScale;
    private Vector3 _endScale;
    private float _accumTime;
    private float _dir = 1;

    private Transform _transform;

    public event System.Action<ScalePingPong> OnCycleComplete;
    public event System.Action<ScalePingPong> OnSemicycleComplete;

    private float DeltaTime { get { return (UseRealTime) ? TimeServer.RealDeltaTime : TimeServer.DeltaTime; } }

    // Use this for initialization
    void Start () {
	}

    void OnEnable()
    {
        _startScale = transform.localScale;
        _endScale = _startScale * ScaleFactor;
        _transform = transform;

        _accumTime = 0;
    }

    void OnDisable()
    {
        transform.localScale = _startScale;
    }

	// Update is called once per frame
	void Update () {

        // Capping the step at PingPongTime keeps one long frame from covering more than one
        // half-cycle.
        float offsetTime = Mathf.Min(DeltaTime, PingPongTime);

        _accumTime += offsetTime;

        _transform.localScale += (_endScale - _startScale) * (offsetTime / PingPongTime) * _dir;

        if (_accumTime > PingPongTime)
        {
            _accumTime -= PingPongTime;

            _dir *= -1;

            if (OnSemicycleComplete != null)
                OnSemicycleComplete(this);

            // _dir returns to +1 only after two flips, so with PingPongTime 0.5
            // OnSemicycleComplete fires about every 0.5 s and OnCycleComplete on every second one.
            if (_dir > 0 && OnCycleComplete != null)
                OnCycleComplete(this);
        }
	}
}
