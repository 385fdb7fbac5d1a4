using Soomla.Store;

namespace SoomlaCode
{
	/// <summary>The game's shop (MobileShop, PCShop): the currency balance, the packs for sale and their
	/// in-app purchase.</summary>
	public interface IShop
	{
		event ShopEventHandler OnInitialized;
		event ShopEventHandler OnStartTransaction;
		event ShopEventHandler OnFinishTransaction;
		event ShopEventHandler OnError;
		event ShopCurrencyChangedHandler OnCurrencyBalanceChanged;
		event ShopEventHandler OnCantPurchase;

		bool IsInitialized { get; }

		void Initialize(IStoreAssets assets);

		int GetCurrencyBalance();
		void GiveCurrency(int amount);
		void TakeCurrency(int amount);

		CurrencyPackInfo[] GetCurrencyPackInfo();
		CurrencyPackInfo[] GetGoodsPackInfo();
		void BuyCurrencyPack(string itemID);
	}
}
