/*
 * Plays a movement sound while the car-like movement component is moving, and stops it when
 * movement stops, the game is won or lost, or the game pauses. The handlers are subscribed in
 * OnEnable and removed in OnDisable. _wasMoving records whether movement was in progress so that
 * OnContinue can restart the sound after a pause.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Sound;

[RequireComponent(typeof(GridController))]
public class AvatarMovementSound : P8Component
{
	public string Sound = "SootMoving";
	AudioSource _audio = null;
	bool _wasMoving = false;

	ICar _car;
	public ICar Car{ 
		get{
			if(_car == null){
				_car = P8Utils.GetInterface<ICar>(this);
			}
			
			return _car;
		}
	}

	void OnEnable()
	{
		Car.OnStop += GridController_OnStop;
		Car.OnStepOnTheGas += GridController_OnStepOnTheGas;
	}

	void GridController_OnStepOnTheGas (ICar owner)
	{
		_audio = SoundServer.SINGLETON.PlaySound(Sound);
		_wasMoving = true;
	}

	void GridController_OnStop (ICar owner)
	{
		StopSound();
		_wasMoving = false;
	}

	void OnDisable()
	{
		Car.OnStop -= GridController_OnStop;
		Car.OnStepOnTheGas -= GridController_OnStepOnTheGas;
		StopSound();
		_wasMoving = false;
	}
	
	public void mWin()
	{
		StopSound();
	}
	
	public void mLose()
	{
		StopSound();
	}
	
	void StopSound()
	{
		// The audio handle is passed by ref so the sound server works on the stored handle itself.
		SoundServer.SINGLETON.StopSound(ref _audio);
	}
	
	public override void OnPause()
	{
		base.OnPause();
		StopSound();
	}
	
	public override void OnContinue()
	{
		base.OnContinue();
		if(_wasMoving){
			_audio = SoundServer.SINGLETON.PlaySound(Sound);
		}
	}
}
