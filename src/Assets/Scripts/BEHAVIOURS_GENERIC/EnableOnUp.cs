/*
 * On button-up while enabled, activates GOToEnable; it never deactivates it, and press and release
 * do nothing.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8GUI;
using P8Core.P8Input;

public class EnableOnUp : MonoBehaviour, IButton
{
	public GameObject GOToEnable;
	
	#region IButton implementation
	public void mButtonDown (Press press)
	{
	}
	public void mButtonUp (Press press)
	{
		if(!enabled) return;
		GOToEnable.SetActive (true);
	}
	public void mButtonRelease ()
	{
	}
	#endregion
}
