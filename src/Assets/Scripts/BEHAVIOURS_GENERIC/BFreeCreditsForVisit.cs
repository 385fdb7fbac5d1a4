/*
 * On button-up while enabled, adds the free item's credits to player 0's wallet, reports the item
 * as used, and opens its Url when that is neither null nor empty.
 */
using UnityEngine;

using P8Core;
using P8Core.P8Time;
using P8Core.P8GUI;
using P8Core.P8Input;

public class BFreeCreditsForVisit : P8Component, IButton
{
	public FreeItem Item;

	#region IButton implementation
	public void mButtonDown (P8Core.P8Input.Press press)
	{
	}

	public void mButtonUp (P8Core.P8Input.Press press)
	{
		if(!enabled) return;

		PlayersServer.SINGLETON.Player0.IncreaseWallet (Item.Credits);

		FreeItemsManager.SINGLETON.UsedItem (Item);

		if(!string.IsNullOrEmpty(Item.Url)) { 	
			Application.OpenURL (Item.Url);
		}
	}

	public void mButtonRelease ()
	{
	}
	#endregion
}
