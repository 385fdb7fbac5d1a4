/*
 * On button-up, calls RemoveSubScene on the core; unlike most buttons here, it does not check
 * enabled first.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8GUI;
using P8Core.P8Input;

public class BRemoveSubSceneOnUp : P8Component, IButton
{
	#region IButton implementation
	public void mButtonDown(Press press)
	{
	}
	public void mButtonRelease ()
	{
	}
	public void mButtonUp(Press press)
	{
		Core.SINGLETON.RemoveSubScene ();
	}
	#endregion
}
