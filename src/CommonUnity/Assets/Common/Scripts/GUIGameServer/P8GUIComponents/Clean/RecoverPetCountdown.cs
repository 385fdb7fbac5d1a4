/*
 * Counts down from VirtualLength to 0 over RealLength seconds, then hides itself and sends mLose
 * to the GameStateManager. Init starts the run. Each UpdateByTime alternates between showing the
 * next digit with DigitSound and a half-second blank, while Update grows the text a little every
 * frame.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8Sound;

public class RecoverPetCountdown : P8Component
{
	public TextMesh CountdownText;
	public int VirtualLength = 5;

	int _realLength;
	public int RealLength
	{
		get
		{
			return _realLength;
		}
		set
		{
			_realLength = value;
		}
	}
	
	public float ScalingSpeed = 0.005f;
	public string DigitSound = string.Empty;

	int _i;
	Vector3 _iniScale;
	float _alarmTime = 1f;
	
	bool _started = false;

	bool _startedDigitOff = true; 

	public void Init()
	{
		if(!_started)
		{
			_started = true;
			_i = VirtualLength;
			// Time per digit including its blank; RealLength 10 and VirtualLength 5 give 2 s, so
			// each digit stays 1.5 s and the blank 0.5 s.
			_alarmTime = (float)RealLength / _i;
			TimeToUpdate = 0f;
		}
	}

	protected override void Start()
	{
		base.Start();
		_i = VirtualLength;
		CountdownText.text = string.Empty;
		_iniScale = CountdownText.transform.localScale;
		// Keeps timed updates away until Init sets this to 0.
		TimeToUpdate = int.MaxValue;
	}

	protected override void Update()
	{
		base.Update();
		
		if(_started)
		{
			// Growth is per frame; each new digit resets the scale to _iniScale.
			CountdownText.transform.localScale = new Vector3(CountdownText.transform.localScale.x + ScalingSpeed,CountdownText.transform.localScale.y + ScalingSpeed,CountdownText.transform.localScale.z);
		}

		// Reached after the blank that follows digit 0.
		if(_i == -1)
		{
			_i = VirtualLength;
			Hide();
			GameStateManager gs = FindObjectOfType( typeof(GameStateManager) ) as GameStateManager;
			gs.SendMessage("mLose",SendMessageOptions.DontRequireReceiver);
		}
	}

	protected override void UpdateByTime(float timePassed)
	{
		base.UpdateByTime(timePassed);

		if(_startedDigitOff)
		{
			TimeToUpdate = _alarmTime - 0.5f;
			SoundServer.SINGLETON.PlaySound(DigitSound);
			CountdownText.transform.localScale = _iniScale;
			CountdownText.text = _i.ToString();
			_startedDigitOff = false;
		}
		else
		{
			CountdownText.text = string.Empty;
			TimeToUpdate = 0.5f;
			_i --;
			_startedDigitOff = true;
		}
	}

	public void Hide()
	{
		if(_started)
		{
			_started = false;
			CountdownText.text = string.Empty;
			TimeToUpdate = int.MaxValue;
		}
	}
}
