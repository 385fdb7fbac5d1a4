// Stand-in for SOOMLA Store's billing service (Soomla.Store.SoomlaStore) and its inventory (StoreInventory).
// There is no app store behind it: it answers unpaid, a moment later (AnswerSeconds of unscaled engine time, as a
// store answers). A market purchase (StoreInventory.BuyItem) ends failed (StoreEvents.OnMarketPurchaseFailed: no
// billing service) unless a test called SoomlaStore.CompleteNextPurchaseForTest() first; then that one purchase
// delivers and raises StoreEvents.OnMarketPurchase. Balances are kept from one run
// to the next, as the store keeps them on the phone (here in PlayerPrefs, under "Soomla." and the item id).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
    public static class SoomlaStore
    {
        static bool _paidNext;

        /// <summary>The catalogue given to Initialize (null before).</summary>
        public static IStoreAssets Assets { get; private set; }
        /// <summary>True once Initialize ran: the service answers purchases (unpaid).</summary>
        public static bool BillingSupported { get { return Assets != null; } }

        /// <summary>Keeps the catalogue and raises StoreEvents.OnSoomlaStoreInitialized (each call).</summary>
        public static void Initialize(IStoreAssets assets)
        {
            Assets = assets;
            StoreEvents.SoomlaStoreInitialized();
        }

        /// <summary>Nothing was bought in a store: the restore succeeds and leaves the balances as they are.</summary>
        public static void RestoreTransactions() { StoreEvents.RestoreTransactionsFinished(true); }

        public static void StartIabServiceInBg() { }
        public static void StopIabServiceInBg() { }

        /// <summary>FOR TESTS ONLY: the next market purchase is paid (delivers and raises OnMarketPurchase).</summary>
        public static void CompleteNextPurchaseForTest() { _paidNext = true; }

        /// <summary>Seconds the store takes to answer a market purchase.</summary>
        public const float AnswerSeconds = 1f;

        internal static void MarketBuy(PurchasableVirtualItem item)
        {
            GameObject go = new GameObject("SoomlaStore");
            UnityEngine.Object.DontDestroyOnLoad(go);
            go.AddComponent<StoreAnswer>().Item = item;
        }

        internal static void Answer(PurchasableVirtualItem item)
        {
            if (!_paidNext)
            {
                Debug.Log("[Soomla stand-in] purchase of " + item.ItemId + " not paid: failed");
                StoreEvents.MarketPurchaseFailed(item);
                return;
            }
            _paidNext = false;
            VirtualCurrencyPack pack = item as VirtualCurrencyPack;
            if (pack != null) StoreInventory.GiveItem(pack.CurrencyItemId, pack.CurrencyAmount);
            else StoreInventory.GiveItem(item.ItemId, 1);
            StoreEvents.MarketPurchase(item);
        }
    }

    /// <summary>A market purchase waiting for the store's answer.</summary>
    class StoreAnswer : MonoBehaviour
    {
        internal PurchasableVirtualItem Item;
        float _left = SoomlaStore.AnswerSeconds;

        void Update()
        {
            _left -= Time.unscaledDeltaTime;
            if (_left > 0f) return;
            Destroy(gameObject);
            SoomlaStore.Answer(Item);
        }
    }

    public static class StoreInventory
    {
        public static int GetItemBalance(string itemId) { return PlayerPrefs.GetInt("Soomla." + itemId, 0); }

        public static void GiveItem(string itemId, int amount) { Change(itemId, amount); }
        public static void TakeItem(string itemId, int amount) { Change(itemId, -amount); }

        /// <summary>Starts a market purchase of a currency pack or good of the catalogue, by item id. Ends with
        /// StoreEvents.OnMarketPurchaseFailed (unpaid), OnMarketPurchase (paid, tests only), or OnItemCantPurchase
        /// (lifetime good already owned). Unknown id: ArgumentException.</summary>
        public static void BuyItem(string itemId)
        {
            IStoreAssets a = SoomlaStore.Assets;
            PurchasableVirtualItem item = a == null ? null
                : a.GetCurrencyPacks().Cast<PurchasableVirtualItem>().Concat(a.GetGoods()).FirstOrDefault(i => i.ItemId == itemId);
            if (item == null) throw new ArgumentException("No store item '" + itemId + "'");
            if (item is LifetimeVG && GetItemBalance(itemId) > 0) { StoreEvents.ItemCantPurchase(item); return; }
            SoomlaStore.MarketBuy(item);
        }

        static void Change(string itemId, int amount)
        {
            int balance = GetItemBalance(itemId) + amount;
            PlayerPrefs.SetInt("Soomla." + itemId, balance);
            VirtualCurrency currency = SoomlaStore.Assets == null ? null
                : SoomlaStore.Assets.GetCurrencies().FirstOrDefault(c => c.ItemId == itemId);
            if (currency != null) StoreEvents.CurrencyBalanceChanged(currency, balance, amount);
        }
    }
}
