// Stand-in for SOOMLA Store's static events (Soomla.Store.StoreEvents). Raised by the stand-in SoomlaStore and
// StoreInventory in this folder.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class StoreEvents
    {
        public static event Action OnSoomlaStoreInitialized;
        /// <summary>(success, details)</summary>
        public static event Action<bool, JSONObject> OnRestoreTransactionsFinished;
        /// <summary>(currency, new balance, amount added; negative when taken)</summary>
        public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        /// <summary>A purchase refused before reaching the market (a lifetime good already owned).</summary>
        public static event Action<PurchasableVirtualItem> OnItemCantPurchase;
        /// <summary>
        /// This stub has no method that raises this event, so it never fires. SOOMLA raises it when
        /// a market items refresh finishes.
        /// </summary>
        public static event Action<List<MarketItem>> OnMarketItemsRefreshFinished;
        /// <summary>A market purchase was paid and delivered.</summary>
        public static event Action<PurchasableVirtualItem> OnMarketPurchase;
        /// <summary>A market purchase ended unpaid.</summary>
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseFailed;

        internal static void SoomlaStoreInitialized() { if (OnSoomlaStoreInitialized != null) OnSoomlaStoreInitialized(); }
        internal static void RestoreTransactionsFinished(bool success) { if (OnRestoreTransactionsFinished != null) OnRestoreTransactionsFinished(success, new JSONObject()); }
        internal static void CurrencyBalanceChanged(VirtualCurrency c, int balance, int added) { if (OnCurrencyBalanceChanged != null) OnCurrencyBalanceChanged(c, balance, added); }
        internal static void ItemCantPurchase(PurchasableVirtualItem item) { if (OnItemCantPurchase != null) OnItemCantPurchase(item); }
        internal static void MarketPurchase(PurchasableVirtualItem item) { if (OnMarketPurchase != null) OnMarketPurchase(item); }
        internal static void MarketPurchaseFailed(PurchasableVirtualItem item) { if (OnMarketPurchaseFailed != null) OnMarketPurchaseFailed(item); }
    }
}
