/*
 * Pause toggle driven by this button, by an escape press that is not yet handled, and by the app
 * going to the background. All three go through _mButtonUp, which either pauses time and lowers
 * the sound volume to 0.3, or resumes and sets the volume back to 1.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8GUI;
using P8Core.P8Input;
using P8Core.P8Sound;

public class BPause : P8Component, IButton
{
	
	private void OnEnable()
	{
		InputServer.SINGLETON.OnEscapePressed += SINGLETON_OnEscapePressed;
	}
	
	private void OnDisable()
	{
		InputServer.SINGLETON.OnEscapePressed -= SINGLETON_OnEscapePressed;
	}

	void SINGLETON_OnEscapePressed (ref bool managed)
	{
		if(!managed) {
			_mButtonUp();
			managed = true;
		}
	}



	#region IButton implementation
	public void mButtonDown(Press press) 
	{
		
	}
	

	public void mButtonRelease()
	{
	
	}
	
	public void mButtonUp(Press press) 
	{
		_mButtonUp();

	}

	private void _mButtonUp()
	{
		if(!enabled) return;
		if(!TimeServer.SINGLETON.IsGamePaused) {
			TimeServer.Pause ();
			SoundServer.SINGLETON.Volume = 0.3f;
		} else {
			TimeServer.Resume ();
			SoundServer.SINGLETON.Volume = 1f;
		}
	}
	#endregion
	
	private void OnApplicationPause(bool paused )
	{
		if(paused) {
			// This path only pauses: when the app returns to the foreground the game stays paused
			// until it is toggled again.
			if(!TimeServer.SINGLETON.IsGamePaused) {
				_mButtonUp();
			}
		}
	}
}
