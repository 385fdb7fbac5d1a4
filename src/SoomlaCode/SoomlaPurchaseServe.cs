using System;
using Soomla.Store;

namespace SoomlaCode
{
	/// <summary>The IPurchaseServer over SOOMLA's store: buys through StoreInventory and hands on its market events.
	/// SOOMLA itself gives a currency pack's currency when it is paid.</summary>
	public class SoomlaPurchaseServe : IPurchaseServer
	{
		public event Action<bool, string> OnMarket_Purchased;
		public event Action<string> OnMarket_PurchaseCancelled;

		public bool IsBillingSupported { get { return SoomlaStore.BillingSupported; } }

		public SoomlaPurchaseServe()
		{
			StoreEvents.OnMarketPurchase += onMarketPurchase;
			StoreEvents.OnMarketPurchaseFailed += onMarketPurchaseFailed;
		}

		public void BuyItem(string itemId)
		{
			StoreInventory.BuyItem(itemId);
		}

		private void onMarketPurchase(PurchasableVirtualItem item)
		{
			if (OnMarket_Purchased != null) OnMarket_Purchased(true, item.ItemId);
		}

		private void onMarketPurchaseFailed(PurchasableVirtualItem item)
		{
			if (OnMarket_Purchased != null) OnMarket_Purchased(false, item.ItemId);
		}
	}
}
