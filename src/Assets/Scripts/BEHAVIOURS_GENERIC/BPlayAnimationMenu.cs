/*
 * On button-up while enabled, starts the ship animation on the linked AnimationOnPlay script and
 * calls StopMusic with 0.4.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Sound;
using P8Core.P8GUI;
using P8Core.P8Input;

public class BPlayAnimationMenu : P8Component, IButton
{
	
	public AnimationOnPlay Script;
	#region IButton implementation
	public void mButtonDown (P8Core.P8Input.Press press)
	{
	}
	public void mButtonUp (P8Core.P8Input.Press press)
	{
		if(!enabled) return;
		Script.InitShiptAnimation();
		SoundServer.SINGLETON.StopMusic(0.4f);
	}
	public void mButtonRelease ()
	{
	}
	#endregion
}
