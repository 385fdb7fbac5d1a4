using System;

namespace SoomlaCode
{
	/// <summary>The billing service behind a shop (MobileShop, PCShop): buys an item in the app store and tells how
	/// the purchase ended.</summary>
	public interface IPurchaseServer
	{
		/// <summary>(success, item id): the purchase was paid.</summary>
		event Action<bool, string> OnMarket_Purchased;
		/// <summary>(item id): the purchase ended unpaid.</summary>
		event Action<string> OnMarket_PurchaseCancelled;

		bool IsBillingSupported { get; }

		void BuyItem(string itemId);
	}
}
