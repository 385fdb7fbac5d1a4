/*
 * Pulses the object's scale now and then. It waits DoPingPongAt seconds, then grows the scale
 * linearly toward ScaleFactor times the scale captured in OnEnable over PingPongTime. It shrinks
 * back over the same time, snaps to the start scale and waits again. UseRealTime chooses unscaled
 * time.
 */
using UnityEngine;
using P8Core.P8Time;

public class BScalePingPongByTime : MonoBehaviour
{
	public float PingPongTime = 0.5f;
	public float ScaleFactor= 1.5f;
	public bool UseRealTime;
	public float DoPingPongAt = 2;
	
	private Vector3 _startScale;
	private Vector3 _endScale;
	private float _accumTime;
	private float _accumTimeForPingPong;
	private float _dir = 1;
	private Transform _transform;
	
	private float DeltaTime {
		get {
			if(UseRealTime) {
				return TimeServer.RealDeltaTime;
			} else {
				return TimeServer.DeltaTime;
			}
		}
	}
	
	private void Start ()
	{
	}
	
	private void OnEnable ()
	{
		_startScale = transform.localScale;
		_endScale = _startScale * ScaleFactor;
		
		_transform = transform;
		_accumTime =0;
	}

	private void OnDisable()
	{
		// Restores the captured scale, so disabling mid-pulse never leaves the object enlarged.
		transform.localScale = _startScale;
	}
	private void Update ()
	{
		float dt = Mathf.Min (DeltaTime, DoPingPongAt);
		_accumTimeForPingPong += dt;
		if(_accumTimeForPingPong > DoPingPongAt) {
			// The cycle ends after twice PingPongTime. With the defaults 2 and 0.5, that is 2 s
			// idle then about 1 s of pulse, and the snap removes drift left by uneven frame steps.
			if(DoPingPong () > PingPongTime * 2) {
				_transform.localScale = _startScale;
				_accumTimeForPingPong = 0;
				_accumTime = 0;
			}
		}
	}


	private float DoPingPong ()
	{
		float dt = Mathf.Min (DeltaTime, PingPongTime);
		_accumTime += dt;
		
		_transform.localScale += (_endScale - _startScale) * dt / PingPongTime * _dir;
		if(_accumTime > PingPongTime) {
			_dir = -1;
		} else {
			_dir=1;
		}
		
		return _accumTime;
	}
}
