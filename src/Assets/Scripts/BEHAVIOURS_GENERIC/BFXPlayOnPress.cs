/*
 * When the button is released while this component is enabled, plays the sound named SoundName,
 * skipping it if no sound server exists.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Sound;
using P8Core.P8GUI;
using P8Core.P8Input;

public class BFXPlayOnPress : MonoBehaviour, IButton
{
	public string SoundName;
	
	public void mButtonDown (Press press)
	{
		if(!enabled) return;
	}

	public void mButtonUp (Press press)
	{		
		if(!enabled) return;
		if(SoundServer.SINGLETON != null) {
			SoundServer.SINGLETON.PlaySound (SoundName);
		}
	}
	public void mButtonRelease ()
	{
	}
}
