/*
 * On button release, logs a Flurry shop-visit event with the name of LevelServer's highest level;
 * when MaxLevel returns null, nothing is logged.
 */
using UnityEngine;
using System.Collections;
using P8Core.P8GUI;
using P8Core.P8Input;
using Logros;
using Developer;
using System.Collections.Generic;
public class BLogEventOnShop : MonoBehaviour , IButton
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
		Dictionary<string,string> ht = new Dictionary<string,string>();
		Map max_map = LevelServer.SINGLETON.MaxLevel();
		if (max_map != null)
		{ 
			ht.Add(FLURR_EVENTS_PARAMETERS.LEVEL_NAME, max_map.Name);
			Hashtable parameters = new Hashtable(ht);
			FlurryManager.LogEvent(FLURRY_EVENTS.PLAYER_VISIT_SHOP,parameters);
		}
	}
	
	
	#endregion
	
}
