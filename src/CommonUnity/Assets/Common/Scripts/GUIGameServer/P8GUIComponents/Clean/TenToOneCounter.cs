/*
 * Counts 9 down to 0 over RealLength seconds, one tenth of it per digit. Init starts the run or,
 * while it is running, makes the text visible again after Hide. UpdateByTime alternates a digit
 * shown for _alarmTime - 0.5 s with a 0.5 s blank. Update grows the text each frame and calls End
 * once the count drops below zero.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8Sound;

public class TenToOneCounter : P8Component
{
	public TextMesh CountdownText;
	int _i = 10;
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

	Vector3 _iniScale;
	float _alarmTime = 1f;
	
	bool _started = false;
	IAlarmData _alarm = null;

	bool _startedDigitOff = true; 

	public void Init()
	{
		if(!_started)
		{
			_i = 10;
			// E.g. RealLength 20 gives 2 s per digit.
			_alarmTime = (float)_realLength / _i;
			_startedDigitOff = true;
			_started = true;
			TimeToUpdate = 0f;
		}
		else
		{
			CountdownText.GetComponent<Renderer>().enabled = true;
		}
	}

	protected override void Start()
	{
		base.Start();
		CountdownText.text = string.Empty;
		_iniScale = CountdownText.transform.localScale;
		TimeToUpdate = int.MaxValue;
	}

	protected override void Update()
	{
		base.Update();
		
		if(_started)
		{
			CountdownText.transform.localScale = new Vector3(CountdownText.transform.localScale.x + ScalingSpeed,CountdownText.transform.localScale.y + ScalingSpeed,CountdownText.transform.localScale.z);
		}

		if(_i < 0)
		{
			End();
		}
	}

	protected override void UpdateByTime(float timePassed)
	{
		base.UpdateByTime(timePassed);

		if(_startedDigitOff)
		{
			TimeToUpdate = _alarmTime - 0.5f;
			// Decrements before display, so the first digit shown is 9.
			_i--;
			CountdownText.transform.localScale = _iniScale;
			CountdownText.text = _i.ToString();

			// Hide only disables the renderer, so the count keeps running silently while hidden.
			if(CountdownText.GetComponent<Renderer>().enabled)
			{
				SoundServer.SINGLETON.PlaySound(DigitSound);
			}

			_startedDigitOff = false;
		}
		else
		{
			CountdownText.text = string.Empty;
			TimeToUpdate = 0.5f;
			_startedDigitOff = true;
		}
	}

	public void Hide()
	{
		if(_started)
		{
			CountdownText.GetComponent<Renderer>().enabled = false;
		}
	}

	public void End()
	{
		_started = false;
		TimeToUpdate = int.MaxValue;
		CountdownText.text = string.Empty;
	}

	protected override void OnDestroy()
	{
		AlarmData.DeactivateAlarm(ref _alarm);
	}

}
