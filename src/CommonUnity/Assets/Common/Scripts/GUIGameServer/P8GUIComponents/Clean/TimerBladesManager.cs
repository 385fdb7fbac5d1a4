/*
 * Splits the configured time limit into six equal parts. Each time gameplay time passes the next
 * boundary, it swaps the sprite to a frame with one blade fewer. It also sets the rotation speed
 * to 360 degrees per seventh of the limit.
 */
using UnityEngine;
using P8Core;

public class TimerBladesManager : P8Component
{
	public RotatingByTime Speed;
	private SpriteComponent _sprite;
	
	int _totalSeconds;
	float _bladeSeconds;
	float _deleteBladeAtSeconds;
	
	int _bladeNumber = 1;
	
	private SpriteComponent Sprite
	{
		get
		{
			if(_sprite == null)
			{
				_sprite = GetComponent<SpriteComponent>();
			}
			return _sprite;
		}
	}
	
	protected override void Start()
	{
		base.Start();
		ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.TIME_CONDITION,ref _totalSeconds);
		// E.g. a 120 s limit gives 20 s per blade, so frames change at 20, 40 and on up to 120 s.
		_bladeSeconds = _totalSeconds / 6f;
		_deleteBladeAtSeconds = _bladeSeconds;
		// With a 120 s limit this is 360 / (120 / 7) = 21.
		Speed.RotationAngles = 360f/((_totalSeconds/7f));
	}
	
	protected override void Update()
	{
		base.Update();
		if(GameplayTimeServer.SINGLETON.Time >= _deleteBladeAtSeconds)
		{
			BladeOff();
			_bladeNumber++;
			_deleteBladeAtSeconds = _bladeNumber * _bladeSeconds;
			ResetUpdatedTime();
		}
	}
	
	private void BladeOff()
	{
		// Blade numbers above 6 match no case and leave the frame unchanged.
		switch (_bladeNumber)
		{
		case 1:
			//clip off #1
			Sprite.ChangeFrame("timer_5-6.png");
			break;
		case 2:
			//clip off #2
			Sprite.ChangeFrame("timer_4-6.png");
			break;
		case 3:
			//clip off #3	
			Sprite.ChangeFrame("timer_3-6.png");
			break;
		case 4:
			//clip off #4
			Sprite.ChangeFrame("timer_2-6.png");
			break;
		case 5:
			//clip off #5
			Sprite.ChangeFrame("timer_1-6.png");
			break;
		case 6:
			Sprite.ChangeFrame("timer_5-6.png");
			break;
		}
	}
}
