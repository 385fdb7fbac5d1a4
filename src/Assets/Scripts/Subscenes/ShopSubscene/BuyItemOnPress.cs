using UnityEngine;
using P8Core.P8GUI;
using P8Core.P8Input;

/// <summary>The buy button of a credit pack row (CurrencyPack sets ItemID): a tap buys that pack through the shop.</summary>
public class BuyItemOnPress : MonoBehaviour, IButton
{
	public string ItemID;

	public void mButtonDown(Press press)
	{
	}

	public void mButtonRelease()
	{
	}

	public void mButtonUp(Press press)
	{
		// Buys only on button up; the down and release callbacks do nothing.
		ItemShopServer.SINGLETON.Shop.BuyCurrencyPack(ItemID);
	}
}
