/*
 * On button release, records a Flurry end-of-level event marked with the reset result and the
 * current map name, copying the pairs into the Hashtable that LogEvent receives.
 */
using UnityEngine;
using System.Collections;
using P8Core.P8GUI;
using P8Core.P8Input;
using Logros;
using Developer;
using System.Collections.Generic;

public class OnPressResetButton : MonoBehaviour , IButton
{
	#region IButton Members
	
	public void mButtonDown(Press press)
	{
		
	}
	
	public void mButtonRelease()
	{
	}
	
	public void mButtonUp (Press press)
	{
		
		Dictionary<string,string> ht = new Dictionary<string, string>();
		ht.Add(FLURR_EVENTS_PARAMETERS.LEVEL_NAME, LevelServer.SINGLETON.CurrentMapName);
		ht.Add(FLURR_EVENTS_PARAMETERS.END_LEVEL_RESULT, FLURR_EVENTS_PARAMETERS.END_LEVEL_RESULT_RESET);
		Hashtable parameters = new Hashtable(ht);
		FlurryManager.LogEvent(FLURRY_EVENTS.PLAYER_END_LEVEL, parameters);
	}
	
	
	#endregion
}
