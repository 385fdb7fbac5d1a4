/*
 * On button-up while enabled, passes Url to Application.OpenURL; press and release do nothing.
 */
using UnityEngine;

using P8Core;
using P8Core.P8GUI;
using P8Core.P8Input;
using P8Core.P8Time;

public class BOpenURLOnUp : P8Component, IButton
{
	public string Url;
	
	#region IButton implementation
	public void mButtonDown (Press press)
	{
	}
	
	public void mButtonUp (Press press)
	{		
		if(!enabled) return;
		Application.OpenURL (Url);
	}
	
	public void mButtonRelease ()
	{
	}
	#endregion
	
}
