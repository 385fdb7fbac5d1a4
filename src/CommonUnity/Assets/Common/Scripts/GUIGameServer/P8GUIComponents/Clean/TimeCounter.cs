/*
 * Shows the time left on the scene's GR_TimerCondition, refreshed once a second. At 59 s or less
 * the text turns AlertColor, once per enable. At 30 s or less it shows the localized ALERT text,
 * enables the Intermittent component, makes the grid shine and stops its own timed updates.
 */
using UnityEngine;
using P8Core;

public class TimeCounter : P8Component
{
	public TextMesh TextMesh;
	float _seconds;
	public Color AlertColor = Color.red;
	public Color AlertShineFloor = Color.red;
	float _minute;
	Color _originalColor;
	Intermittent _intermittent;
	
	void Awake()
	{
		_originalColor = TextMesh.color;
		_timerCondition = FindObjectOfType( typeof(GR_TimerCondition) ) as GR_TimerCondition;
		// Zero so that the first timed update shows the time at once.
		TimeToUpdate = 0f;
	}
	
	protected override void Start()
	{
		base.Start();
		_intermittent = GetComponent<Intermittent>();
	}

	void OnEnable()
	{
		flag_59 = false;
	}

	bool flag_59;

	int _minutes;
	int _secondsLeft;

	GR_TimerCondition _timerCondition;
	
	protected override void UpdateByTime(float timePassed)
	{
		base.UpdateByTime(timePassed);

		_seconds = _timerCondition.TimeLeft;
		TimeToUpdate = 1f;

		if(_seconds <= 30)
		{
			UTILS.FormatSeconds((int)_seconds, out _minutes, out _secondsLeft);
			TextMesh.text = LocalizationServer.SINGLETON["ALERT"];
			_intermittent.enabled = true;
			// No further refreshes follow, so the alert text stays.
			TimeToUpdate = int.MaxValue;
			Grid.SINGLETON.Shine();

		}
		else
		{
			TextMesh.text = UTILS.FormatSeconds((int)_seconds, out _minutes, out _secondsLeft);
		}

		if((_seconds <=59) && !flag_59)
		{
			flag_59 = true;
			TextMesh.color = AlertColor;
		}
		
		if(_minute != _minutes) _minute = _minutes;
	}
}
