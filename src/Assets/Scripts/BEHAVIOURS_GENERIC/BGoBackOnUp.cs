/*
 * On button-up while enabled, goes back through the core: GoBack has no argument when SceneToLoad
 * is null or empty, and is given SceneToLoad otherwise.
 */
using UnityEngine;
using P8Core;
using P8Core.P8GUI;
using P8Core.P8Input;
using P8Core.P8Time;


public class BGoBackOnUp : P8Component, IButton
{
	
	public string SceneToLoad;

	#region IButton implementation
	public void mButtonDown (Press press)
	{
	}
	public void mButtonUp (Press press)
	{
		if(!enabled) return;

		if(string.IsNullOrEmpty (SceneToLoad)) {		
			Core.SINGLETON.GoBack ();
		} else {
			Core.SINGLETON.GoBack (SceneToLoad);
		}
	}
	public void mButtonRelease ()
	{
	}
	#endregion
}
