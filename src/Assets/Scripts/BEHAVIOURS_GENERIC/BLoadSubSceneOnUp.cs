/*
 * On button-up while enabled, asks the core to add the scene named SceneToLoad as a sub-scene;
 * press and release do nothing.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8GUI;
using P8Core.P8Input;

public class BLoadSubSceneOnUp : MonoBehaviour, IButton
{
	public string SceneToLoad;

	#region IButton implementation
	public void mButtonDown(Press press)
	{
	}
	public void mButtonUp(Press press)
	{
		if(!enabled) return;
		Core.SINGLETON.AddSubScene (SceneToLoad);
	}
	public void mButtonRelease ()
	{
	}
	#endregion
}
