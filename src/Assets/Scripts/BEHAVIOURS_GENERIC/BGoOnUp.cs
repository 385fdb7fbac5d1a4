/*
 * On button-up while enabled, pops CleanStack scenes from the core, then loads SceneToLoad with
 * LoadingTime.
 */
using UnityEngine;
using P8Core;
using P8Core.P8GUI;
using P8Core.P8Input;

public class BGoOnUp : P8Component, IButton
{
	public float LoadingTime;
	public string SceneToLoad;	
	public int CleanStack;
	#region IButton implementation

	public void mButtonDown (Press press)
	{	
	}

	public void mButtonUp (Press press)
	{
		if(!enabled) return;

		// A CleanStack of zero or less pops nothing; with 2, two scenes are popped before the
		// load.
		if (CleanStack > 0) {
			for(int i=0; i < CleanStack;i++){
				Core.SINGLETON.PopScene ();
			}
		}

		Core.SINGLETON.LoadScene (SceneToLoad, LoadingTime);


	}

	public void mButtonRelease ()
	{
	}

	#endregion


}
