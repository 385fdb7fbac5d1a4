/*
 * Holds a VideoName, but its button-up only checks enabled and returns, so it plays no video.
 */
using UnityEngine;
using P8Core;
using P8Core.P8GUI;
using P8Core.P8Input;

public class BPlayVideoOnUp : P8Component, IButton
{
	public string VideoName;

	#region IButton implementation
	public void mButtonDown (Press press)
	{		
	}

	public void mButtonUp (Press press)
	{
		if(!enabled) return;
	}

	public void mButtonRelease ()
	{
	}
	#endregion
}
