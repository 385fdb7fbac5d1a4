using System;
using Soomla.Store;

namespace SoomlaCode
{
	/// <summary>The game's shop (MobileShop, PCShop): the currency and goods balances, the packs for sale and their
	/// in-app purchase.</summary>
	public interface IShop
	{
		event ShopEventHandler OnInitialized;
		event ShopEventHandler OnStartTransaction;
		event ShopEventHandler OnFinishTransaction;
		event ShopEventHandler OnError;
		event ShopCurrencyChangedHandler OnCurrencyBalanceChanged;
		event ShopEventHandler OnReStartShop;
		event ShopEventHandler OnCantPurchase;

		bool IsInitialized { get; }
		bool InTransaction { get; }
		bool BillingSupported { get; }
		IStoreAssets StoreAssets { get; }

		void Initialize(IStoreAssets assets);
		void StoreClosing();
		void StoreOpening(Action<IShop> callback);

		int GetCurrencyBalance();
		int GetGoodBalance();
		void GiveCurrency(int amount);
		void TakeCurrency(int amount);
		void GiveGood(int amount);

		CurrencyPackInfo[] GetCurrencyPackInfo();
		CurrencyPackInfo[] GetGoodsPackInfo();
		void BuyCurrencyPack(string itemID);
		void RestoreTransactions();
	}
}
