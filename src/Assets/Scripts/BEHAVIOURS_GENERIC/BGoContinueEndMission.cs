/*
 * Continue button for a finished mission, driven by the current map stored on the persistent
 * board. For any map but map_324 it goes back to NormalSceneToLoad, or calls plain GoBack when
 * that is empty. For map_324 it loads TheEndSceneToLoad with 0 as the loading time.
 */
using UnityEngine;
using P8Core;
using P8Core.P8GUI;
using P8Core.P8Input;
using P8Core.P8Time;


public class BGoContinueEndMission : P8Component, IButton
{	
	public string NormalSceneToLoad="SKing";
	public string TheEndSceneToLoad="STheEnd";

	#region IButton implementation
	public void mButtonDown (Press press)
	{
	}
	public void mButtonUp (Press press)
	{
		if(!enabled) return;

		if(ConfigServer.SINGLETON.PersistentBoard[GLOBALS.CURRENT_MAP_PLAYING] != "map_324") {
			if(string.IsNullOrEmpty (NormalSceneToLoad)) {		
				Core.SINGLETON.GoBack ();
			} else {
				Core.SINGLETON.GoBack (NormalSceneToLoad);
			}
		} else {
			Core.SINGLETON.LoadScene(TheEndSceneToLoad, 0);
		}
	}
	public void mButtonRelease ()
	{
	}
	#endregion
}
