/*
 * On button-up while enabled, sets RATED to true on the persistent board and opens the review URL
 * from GLOBALS; the Url field is never read.
 */
using UnityEngine;

using P8Core;
using P8Core.P8GUI;
using P8Core.P8Input;
using P8Core.P8Time;

public class BGoToRate : MonoBehaviour, IButton
{
	
	public string Url = string.Empty;



	#region IButton implementation
	public void mButtonDown (Press press)
	{
	}

	public void mButtonUp (Press press)
	{		
		if(!enabled) return;

		ConfigServer.SINGLETON.PersistentBoard.SetBool ("RATED", true);

		Application.OpenURL (GLOBALS.URL_REVIEW_GAME);
	}

	public void mButtonRelease ()
	{
	}
	#endregion
}
