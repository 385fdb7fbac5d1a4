/*
 * Wraps the SOOMLA store for device builds. Initialize hooks SOOMLA store events and creates the
 * generic purchase server, and the shop reports readiness through OnInitialized only when SOOMLA
 * signals it. Balances, grants and pack listings go through SOOMLA's inventory, using the first
 * currency and first good of the store assets. A purchase or restore runs as one transaction
 * guarded by InTransaction: a start step subscribes the result handlers, and the first finishing
 * handler to run unsubscribes them, clears the flag and raises OnFinishTransaction, OnError or
 * OnCantPurchase, while later ones find the flag cleared and do nothing. A successful purchase or
 * a qualifying restore also sets the persistent no-ads flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Soomla.Store;
using P8Core.P8Log;

namespace SoomlaCode
{
    /// <summary>
    /// Generic Android/iOS Store
    /// </summary>
    public class MobileShop<T> : IShop where T : IPurchaseServer, new() 
    {
        public const string TAG = "SOOMLA MobileShop";

        public event ShopEventHandler OnInitialized;
        public event ShopEventHandler OnStartTransaction;
        public event ShopEventHandler OnFinishTransaction;
        public event ShopEventHandler OnError;
        public event ShopCurrencyChangedHandler OnCurrencyBalanceChanged;
        public event ShopEventHandler OnReStartShop;
        public event ShopEventHandler OnCantPurchase;
        /// <summary>
        /// True only after SOOMLA raises its initialized event, not as soon as Initialize returns.
        /// </summary>
        public bool IsInitialized { get { return _initialized; } }
        public bool InTransaction { get { return _transaction; } private set { _transaction = value; } }
        /// <summary>
        /// Reads from the purchase server created in Initialize; before that call the field is null
        /// and reading this throws NullReferenceException.
        /// </summary>
        public bool BillingSupported { get { return _purchaseServer.IsBillingSupported; } }

        public Soomla.Store.IStoreAssets StoreAssets { get { return _assets; } }

        private bool _initialized = false;
        private IStoreAssets _assets;
        private bool _transaction = false;

        // Android and Desktop PurchaseServers		
        IPurchaseServer _purchaseServer;
        

        /// <summary>
        /// Shop Initialization
        /// </summary>
        /// <param name="assets">Your StoreAssets implementation</param>
        public void Initialize(Soomla.Store.IStoreAssets assets)
        {
            // _initialized is set only by onSoomlaStoreInitialized, so a second call made before
            // SOOMLA's event arrives runs this block again.
            if (!_initialized)
            {
                _assets = assets;
                // Handlers are attached before SoomlaStore.Initialize so an event raised during
                // that call still reaches this shop. This restore handler stays subscribed, so a
                // restore result that arrives without RestoreTransactions having been called is
                // taken by the automatic branch.
                Soomla.Store.StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
                Soomla.Store.StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinishedDelegate;

                _purchaseServer = new T();
                                
                Soomla.Store.StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;

                Soomla.Store.SoomlaStore.Initialize(assets);
            }
        }

        /// <summary>
        /// Store is closing
        /// </summary>
        public void StoreClosing()
        {
            // Canceling any Pending Transactions
            finishTransaction(false, null);
        }

        /// <summary>
        /// Store is opening
        /// </summary>
        /// <param name="callback"></param>
        public void StoreOpening(Action<IShop> callback)
        {
            // The callback gets this shop synchronously; a null callback is ignored.
            if (callback != null)
                callback(this);
        }

        /// <summary>
        /// CoinGames BALANCE
        /// </summary>
        /// <returns></returns>
        public int GetCurrencyBalance()
        {
            // Uses the first currency in the store assets; an empty currency array throws
            // IndexOutOfRangeException.
            return StoreInventory.GetItemBalance(StoreAssets.GetCurrencies()[0].ItemId);
        }

        /// <summary>
        /// Gems BALANCE
        /// </summary>
        /// <returns></returns>
        public int GetGoodBalance()
        {
            // Same rule for goods: the first good is read, and an empty goods array throws.
            return StoreInventory.GetItemBalance(StoreAssets.GetGoods()[0].ItemId);
        }

        /// <summary>
        /// Gives Coins
        /// </summary>
        /// <param name="amount"></param>
        public void GiveCurrency(int amount)
        {
            // Credits the first currency with the amount exactly as given.
            StoreInventory.GiveItem(StoreAssets.GetCurrencies()[0].ItemId, amount);
        }

        /// <summary>
        /// Gives Certain Good
        /// </summary>
        /// <param name="amount"></param>
        public void GiveGood(int amount)
        {
            StoreInventory.GiveItem(StoreAssets.GetGoods()[0].ItemId, amount);
        }

        /// <summary>
        /// Returns All Coin packs
        /// </summary>
        /// <returns></returns>
        public CurrencyPackInfo[] GetCurrencyPackInfo()
        {
            List<CurrencyPackInfo> list = new List<CurrencyPackInfo>();

            // Each pack's PurchaseType is cast to PurchaseWithMarket to read its prices; a pack
            // bought any other way throws InvalidCastException and aborts the whole listing.
            foreach (VirtualCurrencyPack pack in StoreAssets.GetCurrencyPacks())
            {
                list.Add(new CurrencyPackInfo(pack.Name, pack.Description, pack.CurrencyAmount, pack.ItemId,
                                              ((PurchaseWithMarket) pack.PurchaseType).MarketItem.Price, ((PurchaseWithMarket) pack.PurchaseType).MarketItem.MarketPriceAndCurrency));
            }

            return list.ToArray();
        }
                
        /// <summary>
        /// Returns All Gems packs
        /// </summary>
        /// <returns></returns>
        public CurrencyPackInfo[] GetGoodsPackInfo()
        {
            List<CurrencyPackInfo> list = new List<CurrencyPackInfo>();

            foreach (VirtualGood vg in StoreAssets.GetGoods())
            {
                // Goods carry no currency amount, so 0 is passed; the same PurchaseWithMarket cast
                // rule applies.
                list.Add(new CurrencyPackInfo(vg.Name, vg.Description, 0, vg.ItemId, 
                                              ((PurchaseWithMarket)vg.PurchaseType).MarketItem.Price, ((PurchaseWithMarket)vg.PurchaseType).MarketItem.MarketPriceAndCurrency));
            }

            return list.ToArray();
        }

        /// <summary>
        /// Take Coins to the CoinGames
        /// </summary>
        /// <param name="amount"></param>
        public void TakeCurrency(int amount)
        {
            StoreInventory.TakeItem(StoreAssets.GetCurrencies()[0].ItemId, amount);
        }
        

        #region In App Purchase

        /// <summary>
        /// Buy Coins Pack
        /// </summary>
        /// <param name="itemID"></param>
        public void BuyCurrencyPack(string itemID)
        {
            if (LogServer.Enable)
                LogServer.SINGLETON.Log(TAG, "BuyCurrencyPack " + itemID + ", BillingSupported=" + BillingSupported);

            // When billing is unsupported, or a purchase or restore is already running, the call
            // is ignored after the log line and no event is raised.
            if (BillingSupported && !InTransaction)
            {
                // Handlers must be attached before BuyItem so that a result the purchase server
                // reports right away is not missed.
                startTransaction();

                try
                {
                    DoTransaction(itemID);
                }
                catch (Exception ex)
                {
                    // If BuyItem throws, finishTransaction with false detaches the handlers,
                    // clears InTransaction and raises OnError; the "error" item ID is not used on
                    // that path.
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

            // Three result paths are subscribed: a market purchase result, a market cancellation
            // and SOOMLA's cannot-purchase event. Whichever runs first while InTransaction is true
            // ends the transaction.
            Soomla.Store.StoreEvents.OnItemCantPurchase += Transaction_cantPurchase;

            _purchaseServer.OnMarket_Purchased += _purchaseServer_OnPurchased;
            _purchaseServer.OnMarket_PurchaseCancelled += _purchaseServer_OnPurchaseCancelled;
        }

        /// <summary>
        /// A cancellation ends the transaction through OnFinishTransaction, not OnError, and grants
        /// nothing.
        /// </summary>
        private void _purchaseServer_OnPurchaseCancelled(string itemId)
        {
            if (LogServer.Enable)
                LogServer.SINGLETON.Log(this.ToString(), "onMarketPurchaseCancelled " + itemId);

            if (InTransaction)
            {
                InTransaction = false;

                Soomla.Store.StoreEvents.OnItemCantPurchase -= Transaction_cantPurchase;
                _purchaseServer.OnMarket_Purchased -= _purchaseServer_OnPurchased;
                _purchaseServer.OnMarket_PurchaseCancelled -= _purchaseServer_OnPurchaseCancelled;

                if (OnFinishTransaction != null) OnFinishTransaction();
            }
        }

        /// <summary>
        /// The server's success flag is passed on unchanged; finishTransaction picks between the
        /// success steps and OnError.
        /// </summary>
        private void _purchaseServer_OnPurchased(bool success, string itemId)
        {
            if (LogServer.Enable)
                LogServer.SINGLETON.Log(this.ToString(), "onMarketPurchase " + itemId);

            finishTransaction(success, itemId);
        }

        private void Transaction_cantPurchase(PurchasableVirtualItem pvi)
        {
            //*	Notifies of failed purchase due to item ownership.
            //This even is different from the OnConsumableItemPurchaseFailed event in the sense that this is called
            //	right when the developer calls the BuyItem function and the item's state can not allow such a purchase.
            //	Examples: When the user owns a LifetimeVG it will no longer be available for purchase and calling the
            //	Buy function of the item will cause this event to be thrown.
            
            if (InTransaction)
            {
                // Same teardown as the other result paths, but it reports through OnCantPurchase
                // instead of OnError.
                InTransaction = false;

                Soomla.Store.StoreEvents.OnItemCantPurchase -= Transaction_cantPurchase;
                _purchaseServer.OnMarket_Purchased -= _purchaseServer_OnPurchased;
                _purchaseServer.OnMarket_PurchaseCancelled -= _purchaseServer_OnPurchaseCancelled;

                if (OnCantPurchase != null) OnCantPurchase();
            }
        }        
        private void finishTransaction(bool success, string itemId)
        {
            // This guard makes a call with no transaction pending a no-op; StoreClosing relies on
            // this.
            if (InTransaction)
            {
                InTransaction = false;

                Soomla.Store.StoreEvents.OnItemCantPurchase -= Transaction_cantPurchase;
                _purchaseServer.OnMarket_Purchased -= _purchaseServer_OnPurchased;
                _purchaseServer.OnMarket_PurchaseCancelled -= _purchaseServer_OnPurchaseCancelled;

                if (success)
                {
                    Hashtable hash = new Hashtable();
                    hash.Add(FLURR_EVENTS_PARAMETERS.ITEM_ID, itemId);
                    FlurryManager.LogEvent(FLURRY_EVENTS.PLAYER_BUY_ITEM, hash, false);

                    string itemSell = null;
                    // Maps each of four hard-coded purchased product IDs to a second pack ID. Any
                    // other ID leaves itemSell null, so no currency is granted here, but the
                    // no-ads step below still runs.
                    switch (itemId)
                    {
                        case "com.torneza.germbusters.1500c":
                            itemSell = "com.torneza.germbusters.just.1500c";
                            break;
                        case "com.torneza.germbusters.5000c":
                            itemSell = "com.torneza.germbusters.just.5000c";
                            break;
                        case "com.torneza.germbusters.20000c":
                            itemSell = "com.torneza.germbusters.just.20000c";
                            break;
                        case "com.torneza.germbusters.50000c":
                            itemSell = "com.torneza.germbusters.just.50000c";
                            break;
                    }
                    if (itemSell != null)
                    {
                        VirtualCurrencyPack vcp = null;
                        var array = StoreAssets.GetCurrencyPacks();
                        {
                            int i = 0;
                            // Linear scan that stops at the first match. For example, with packs
                            // [A, B, C] and itemSell equal to B's ID, it checks A and then B, and
                            // exits with vcp = B and i = 2.
                            while (vcp == null && i < array.Length)
                            {
                                vcp = (array[i].ItemId == itemSell) ? array[i] : null;
                                ++i;
                            }
                        }
                        
                        if (vcp != null)
                        {
                            // Credits the matched pack's CurrencyAmount to the first currency, for
                            // example 200 if that pack holds 200; no match means no credit.
                            GiveCurrency(vcp.CurrencyAmount);
                        }
                    }
                    
                    // Every successful purchase turns on the persistent no-ads flag. OnReStartShop
                    // fires only on the purchase that first sets it.
                    if (!ConfigServer.SINGLETON.PersistentBoard.SureGetBool(GLOBALS.NO_ADS))
                    {
                        ConfigServer.SINGLETON.PersistentBoard.SetBool(GLOBALS.NO_ADS, true);

                        if (OnReStartShop != null) OnReStartShop();
                    }
                
                    // Raised last, after the currency grant and the no-ads update.
                    if (OnFinishTransaction != null) OnFinishTransaction();
                }
                else
                {
                    if (OnError != null) OnError();
                }
            }
        }

        public void RestoreTransactions()
        {
            if (LogServer.Enable)
                LogServer.SINGLETON.Log(TAG, "RestoreTransaction");

            // Shares the InTransaction guard with purchases, so a restore cannot start while a
            // purchase is pending, and the reverse holds too.
            if (BillingSupported && !InTransaction)
            {
                // Clears autoRestoreTransaction before asking SOOMLA, so the coming result goes to
                // finishRestoreTransactions.
                startRestoreTransactions();

                try
                {
                    DoRestoreTransactions();
                }
                catch (Exception ex)
                {
                    if (LogServer.Enable)
                        LogServer.SINGLETON.Log(this.ToString(), "EXCEPTION:" + ex.ToString());

                    // A failure to start the restore raises OnError and returns
                    // autoRestoreTransaction to true.
                    finishRestoreTransactions(false, null);
                }
            }
        }
        
        private void DoRestoreTransactions()
        {
            Soomla.Store.SoomlaStore.RestoreTransactions();
        }

        /// <summary>
        /// When true, a restore result is handled quietly: only the no-ads flag may change.
        /// startRestoreTransactions sets it to false and finishRestoreTransactions sets it back.
        /// </summary>
        private bool autoRestoreTransaction = true;
        /// <summary>
        /// Starts the transaction.
        /// </summary>
        private void startRestoreTransactions()
        {
            InTransaction = true;
            autoRestoreTransaction = false;
            if (OnStartTransaction != null) OnStartTransaction();

            // Adds the handler again for the requested restore. Removing it later with a new
            // delegate instance works because delegates compare equal by target and method.
            Soomla.Store.StoreEvents.OnRestoreTransactionsFinished += new System.Action<bool, JSONObject>(onRestoreTransactionsFinishedDelegate);
        }        

        private void finishRestoreTransactions(bool success, JSONObject json)
        {
            if (InTransaction)
            {
                InTransaction = false;

                Soomla.Store.StoreEvents.OnRestoreTransactionsFinished -= new System.Action<bool, JSONObject>(onRestoreTransactionsFinishedDelegate);

                if (success)
                {
                    try
                    {
                        // Owning at least one unit of any of the four listed product IDs counts as
                        // a past purchase. That turns on no-ads and raises OnReStartShop, even if
                        // the flag was already set.
                        if (StoreInventory.GetItemBalance("com.torneza.germbusters.1500c") >= 1 ||
                            StoreInventory.GetItemBalance("com.torneza.germbusters.5000c") >= 1 ||
                            StoreInventory.GetItemBalance("com.torneza.germbusters.20000c") >= 1 ||
                            StoreInventory.GetItemBalance("com.torneza.germbusters.50000c") >= 1)
                        {
                            ConfigServer.SINGLETON.PersistentBoard.SetBool(GLOBALS.NO_ADS, true);

                            if (OnReStartShop != null) OnReStartShop();
                        }

                        if (OnFinishTransaction != null) OnFinishTransaction();
                    }
                    catch (Exception)
                    {
                        // An exception while checking balances raises OnError instead of
                        // OnFinishTransaction.
                        if (OnError != null) OnError();
                    }
                }
                else
                {
                    if (OnError != null) OnError();
                }
            }

            // Reset outside the guard, so even a call with no transaction pending sends later
            // results back to the automatic branch.
            autoRestoreTransaction = true;
        }

        private void onRestoreTransactionsFinishedDelegate(bool restored, JSONObject json)
        {
            // Automatic branch: it raises no shop events and leaves InTransaction untouched.
            if (autoRestoreTransaction)
            {
                if (restored)
                {
                    // Uses the same four-ID ownership test as finishRestoreTransactions, but does
                    // not raise OnReStartShop.
                    if (StoreInventory.GetItemBalance("com.torneza.germbusters.1500c") >= 1 ||
                        StoreInventory.GetItemBalance("com.torneza.germbusters.5000c") >= 1 ||
                        StoreInventory.GetItemBalance("com.torneza.germbusters.20000c") >= 1 ||
                        StoreInventory.GetItemBalance("com.torneza.germbusters.50000c") >= 1)
                    {
                        ConfigServer.SINGLETON.PersistentBoard.SetBool(GLOBALS.NO_ADS, true);
                    }
                }

                // Removes one subscription of this handler, matched by target and method.
                Soomla.Store.StoreEvents.OnRestoreTransactionsFinished -= new System.Action<bool, JSONObject>(onRestoreTransactionsFinishedDelegate);
            }
            else
            {
                // Requested restore: hand the result to finishRestoreTransactions, which raises
                // the shop events.
                finishRestoreTransactions(restored, json);
            }
        }
        #endregion

        #region Handlers

        private void onSoomlaStoreInitialized()
        {
            // Set before raising OnInitialized so handlers already see IsInitialized as true.
            this._initialized = true;
            if (OnInitialized != null) OnInitialized();    
        }
        private void onCurrencyBalanceChanged(Soomla.Store.VirtualCurrency currency, int balance, int amountAdded)
        {
            // The currency argument is dropped, so a change to any SOOMLA currency is reported the
            // same way.
            if (OnCurrencyBalanceChanged != null) OnCurrencyBalanceChanged(balance, amountAdded);
        }
        #endregion
    }                
}
