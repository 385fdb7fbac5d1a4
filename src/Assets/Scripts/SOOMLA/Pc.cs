/*
 * Runs the shop without SOOMLA's inventory. Balances live in PlayerPrefs, keyed by the item ID of
 * the first currency or first good, and pack listings come from the store assets. Initialize
 * finishes synchronously and raises OnInitialized at once, so handlers must be attached before
 * calling it. Purchases go through the generic purchase server with the same InTransaction guard
 * and start/finish pairing as the device shop, and the purchased pack's currency amount is added
 * here when the server reports a purchase. RestoreTransactions only turns on the persistent no-ads
 * flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;
using P8Core.P8Log;

namespace SoomlaCode
{
    /// <summary>
    /// Generic PC Store, use this class to test your In-App Purchase implementation
    /// without spending real money from your account.
    /// </summary>
    public class PCShop<T> : IShop where T : IPurchaseServer, new() 
    {
        public event ShopEventHandler OnInitialized;
        public event ShopEventHandler OnStartTransaction;
        public event ShopEventHandler OnFinishTransaction;
        public event ShopEventHandler OnError;
        public event ShopCurrencyChangedHandler OnCurrencyBalanceChanged;
        public event ShopEventHandler OnReStartShop;
        public event ShopEventHandler OnCantPurchase;
        public Soomla.Store.IStoreAssets StoreAssets { get { return _assets; } }

        public void Initialize(Soomla.Store.IStoreAssets assets)
        {
            // All setup happens inside this call: the purchase server is created, the flag is set
            // and OnInitialized is raised before it returns. Later calls do nothing.
            if (!_initialized)
            {
                _purchaseServer = new T();
                _assets = assets;
                _initialized = true;
                if (OnInitialized != null) OnInitialized();
            }
        }

        private bool _inTransaction;
        public bool InTransaction
        {
            get { return _inTransaction; }
            private set { _inTransaction = value; }
        }

        private bool _initialized;
        public bool IsInitialized
        {
            get { return _initialized; }
        }
        private IStoreAssets _assets;

        private IPurchaseServer _purchaseServer;
        
        #region FLAGS
        
        /// <summary>
        /// Reads from the purchase server created in Initialize; before that the field is null and
        /// this throws.
        /// </summary>
        public bool BillingSupported { get { return _purchaseServer.IsBillingSupported; } }
     
        #endregion

        public void StoreClosing()
        {
            // With no purchase pending, the guard in finishTransaction makes this a no-op;
            // otherwise it detaches the handlers and raises OnError.
            finishTransaction(false, null);            
        }

        public void StoreOpening(System.Action<IShop> callback)
        {
            if (callback != null)
                callback(this);
        }

        public int GetCurrencyBalance()
        {            
            // A missing key is seeded with 0, so the first read on a new install returns 0 and the
            // key exists afterwards. Needs at least one currency in the assets.
            if (!PlayerPrefs.HasKey(StoreAssets.GetCurrencies()[0].ItemId))
            {
                if (LogServer.Enable)
                    LogServer.SINGLETON.Log("PlayerPrefs has no " + StoreAssets.GetCurrencies()[0].ItemId);

                PlayerPrefs.SetInt(StoreAssets.GetCurrencies()[0].ItemId, 0);
            }

            return PlayerPrefs.GetInt(StoreAssets.GetCurrencies()[0].ItemId);
        }

        public int GetGoodBalance()
        {
            if (!PlayerPrefs.HasKey(StoreAssets.GetGoods()[0].ItemId))
            {
                if (LogServer.Enable)
                    LogServer.SINGLETON.Log("PlayerPrefs has no " + StoreAssets.GetGoods()[0].ItemId);

                PlayerPrefs.SetInt(StoreAssets.GetGoods()[0].ItemId, 0);
            }

            return PlayerPrefs.GetInt(StoreAssets.GetGoods()[0].ItemId);
        }

        public void GiveCurrency(int amount)
        {
            // Read-modify-write: a stored 300 with amount 100 writes 400 and raises
            // OnCurrencyBalanceChanged(400, 100).
            int tmp = GetCurrencyBalance();

            tmp += amount;
            PlayerPrefs.SetInt(StoreAssets.GetCurrencies()[0].ItemId, tmp);
            if (OnCurrencyBalanceChanged != null) OnCurrencyBalanceChanged(tmp, amount);
        }

        public void GiveGood(int amount)
        {
            int tmp = GetGoodBalance();

            tmp += amount;
            PlayerPrefs.SetInt(StoreAssets.GetGoods()[0].ItemId, tmp);
            // Reports the good's new balance and amount through the same currency-changed event.
            if (OnCurrencyBalanceChanged != null) OnCurrencyBalanceChanged(tmp, amount);
        }

        public CurrencyPackInfo[] GetCurrencyPackInfo()
        {
            List<CurrencyPackInfo> list = new List<CurrencyPackInfo>();

            foreach (VirtualCurrencyPack pack in StoreAssets.GetCurrencyPacks())
            {
                // The market price string is passed as null here, while GetGoodsPackInfo passes
                // MarketPriceAndCurrency. The PurchaseWithMarket cast throws for packs bought any
                // other way.
                list.Add(new CurrencyPackInfo(pack.Name, pack.Description, pack.CurrencyAmount, pack.ItemId,
                                              ((PurchaseWithMarket)pack.PurchaseType).MarketItem.Price, null));
            }

            return list.ToArray();
        }

         public CurrencyPackInfo[] GetGoodsPackInfo()
        {
            List<CurrencyPackInfo> list = new List<CurrencyPackInfo>();

            foreach (VirtualGood vg in StoreAssets.GetGoods())
            {
                list.Add(new CurrencyPackInfo(vg.Name, vg.Description, 0, vg.ItemId,
                                              ((PurchaseWithMarket)vg.PurchaseType).MarketItem.Price, ((PurchaseWithMarket)vg.PurchaseType).MarketItem.MarketPriceAndCurrency));
            }

            return list.ToArray();
        }

        public void TakeCurrency(int amount)
        {
            int tmp = GetCurrencyBalance();

            // No lower bound: a stored 50 with amount 100 writes -50 and raises the event with
            // (-50, -100).
            tmp -= amount;
            PlayerPrefs.SetInt(StoreAssets.GetCurrencies()[0].ItemId, tmp);
            if (OnCurrencyBalanceChanged != null) OnCurrencyBalanceChanged(tmp, -amount);
        }

        #region In App Purchase

        /// <summary>
        /// When the player want to buy CoinGames
        /// </summary>
        /// <param name="itemID"></param>
        public void BuyCurrencyPack(string itemID)
        {
            if (LogServer.Enable)
                LogServer.SINGLETON.Log("PC Shop", "BuyCurrencyPack " + itemID + ", BillingSupported=" + BillingSupported);

            // When billing is unsupported or a purchase is pending, the call is ignored after the
            // log line.
            if (BillingSupported && !InTransaction)
            {
                startTransaction();
                try
                {
                    DoTransaction(itemID);
                }
                catch (Exception ex)
                {
                    if (LogServer.Enable)
                        LogServer.SINGLETON.Log(this.ToString(), "EXCEPTION:" + ex.ToString());
                    
                    finishTransaction(false, "error");
                }
            }
        }

        private void DoTransaction(string itemID)
        {
            _purchaseServer.BuyItem(itemID);
        }

        /// <summary>
        /// Starts the transaction.
        /// </summary>
        private void startTransaction()
        {
            InTransaction = true;
            if (OnStartTransaction != null) OnStartTransaction();

            // Only the purchase and cancellation results are subscribed; there is no
            // cannot-purchase path here.
            _purchaseServer.OnMarket_Purchased += _purchaseServer_OnPurchased;
            _purchaseServer.OnMarket_PurchaseCancelled += _purchaseServer_OnPurchaseCancelled;
        }

        private void _purchaseServer_OnPurchaseCancelled(string itemId)
        {
            if (LogServer.Enable)
                LogServer.SINGLETON.Log(this.ToString(), "onMarketPurchaseCancelled " + itemId);

            finishTransaction(true, itemId);
        }

        private void _purchaseServer_OnPurchased(bool success, string itemId)
        {
            if (LogServer.Enable)
                LogServer.SINGLETON.Log(this.ToString(), "onMarketPurchase " + itemId);

            // Finds the first currency pack whose ItemId equals the purchased ID and credits its
            // CurrencyAmount through GiveCurrency, which also raises OnCurrencyBalanceChanged. An
            // ID with no matching pack credits nothing.
            var array = StoreAssets.GetCurrencyPacks();
            // search pack object
            VirtualCurrencyPack vcp = null;
            {
                int i = 0;
                while (vcp == null && i < array.Length)
                {
                    vcp = (array[i].ItemId == itemId) ? array[i] : null;
                    ++i;
                }
            }
            if (vcp != null)
                GiveCurrency(vcp.CurrencyAmount);

            // Runs after the credit; the success flag only decides whether OnFinishTransaction or
            // OnError follows.
            finishTransaction(success, itemId);
        }

        private void finishTransaction(bool success, string itemId)
        {
            // The guard makes repeat or idle calls, such as StoreClosing with nothing pending, do
            // nothing.
            if (InTransaction)
            {
                InTransaction = false;

                _purchaseServer.OnMarket_Purchased -= _purchaseServer_OnPurchased;
                _purchaseServer.OnMarket_PurchaseCancelled -= _purchaseServer_OnPurchaseCancelled;

                if (success)
                {
                    Hashtable hash = new Hashtable();
                    hash.Add(FLURR_EVENTS_PARAMETERS.ITEM_ID, itemId);
                    FlurryManager.LogEvent(FLURRY_EVENTS.PLAYER_BUY_ITEM, hash, false);
                
                    if (OnFinishTransaction != null) OnFinishTransaction();
                }
                else
                {
                    if (OnError != null) OnError();
                }
            }
        }

        /// <summary>
        /// Restores the transactions.
        /// </summary>
        public void RestoreTransactions()
        {
            // No purchase history is checked: every call sets the no-ads flag and raises
            // OnReStartShop, and InTransaction is left untouched.
            ConfigServer.SINGLETON.PersistentBoard.SetBool(GLOBALS.NO_ADS, true);

            if (OnReStartShop != null) OnReStartShop();
        }
        #endregion
    }
}
