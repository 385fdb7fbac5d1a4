/*
 * Unity component that owns the device shop instance, starts it and caches its currency balance.
 * Awake creates the shop and routes balance changes into CURRENCY_BALANCE, and Start initializes
 * it when AutoStart is set. The initialized handler refreshes the cache, copies localized market
 * prices onto the asset items after each market refresh and starts SOOMLA's background billing
 * service, which OnDisable stops. An optional debug GUI offers init, grant, take and buy buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;
using SoomlaCode;
using P8Core.P8Log;

public class SoomlaServer : MonoBehaviour
{
	public bool ShowGUI;
	public bool AutoStart = true;
	public SoomlaCode.IShop Shop { get { return _shop; } }
	public int CURRENCY_BALANCE = 0;		// cache shop.getCurrencyBalance()

    private SoomlaCode.IShop _shop;

	void Awake()
	{
		_shop = new MobileShop<SoomlaPurchaseServe>();
        if (_shop != null)
			_shop.OnCurrencyBalanceChanged += _shop_OnCurrencyBalanceChanged;
    }

	void _shop_OnCurrencyBalanceChanged(int balance, int amoundAdded)
	{       
		CURRENCY_BALANCE = balance;
	}

    private void OnGUI()
    {
        if (ShowGUI)
        {
            // Rows are 256 by 64 pixels, stacked from y = 0: balance label, Ini Store, add,
            // remove, then one buy button per pack. With three packs, the buy buttons sit at y =
            // 256, 320 and 384.
            int h = 64;
            int s = 0;
            Rect r = new Rect(0, s, 256, h);

            if (Shop.IsInitialized)
                GUI.Label(r, "AMOUNT: " + CURRENCY_BALANCE);
            // Advanced outside the if, so the label row is kept even before initialization.
            r.y += h;

            if (GUI.Button(r, "Ini Store"))
                Initialize();
            r.y += h;

            if (GUI.Button(r, "Add Currency: 100"))
                Shop.GiveCurrency(100);
            r.y += h;

            if (GUI.Button(r, "Remove Currency: 100"))
                Shop.TakeCurrency(100);

            foreach (VirtualCurrencyPack vcp in ShopAssets.Assets.GetCurrencyPacks())
            {
                r.y += h;

                if (GUI.Button(r, vcp.ItemId + " BUY"))
                    Shop.BuyCurrencyPack(vcp.ItemId);
            }
        }
    }

    void Start()
    {
		if (AutoStart)
        	Initialize();
    }

    void Initialize()
    {
        // Handlers are attached before Shop.Initialize, which matters for shops that raise
        // OnInitialized inside that call.
        Shop.OnInitialized += Shop_OnInitialized;
        Shop.OnError += Shop_OnError;
        Shop.Initialize(ShopAssets.Assets);
    }

    void Shop_OnError()
    {
    }

    public void Shop_OnInitialized()
    {
        if (LogServer.Enable)
            LogServer.SINGLETON.Log(this, "onStoreControllerInitialized");

		CURRENCY_BALANCE = Shop.GetCurrencyBalance();   // refresh cache

		Soomla.Store.StoreEvents.OnMarketItemsRefreshFinished += (List<Soomla.Store.MarketItem> items) => { 
			if (items == null || items.Count == 0)
			{
				if (LogServer.Enable)
			        LogServer.SINGLETON.Log(this, "NO ITEMS TO SELL");
				
				return; 
			}
			
		    foreach (MarketItem it in items)
		    {
		        // Market items are matched to asset items by product ID; an ID not found in the
		        // assets is only logged.
		        MarketItem mi = ShopAssets.GetMarketItem(it.ProductId);
				if (mi != null)
		        	mi.MarketPriceAndCurrency = it.MarketPriceAndCurrency;
				
				string info = "ITEM:" + it.ProductId + " , price:" + it.Price + ", market price:" + it.MarketPriceAndCurrency + " , description" + it.MarketDescription;
				if (LogServer.Enable)
			        LogServer.SINGLETON.Log(this, info);
		    }
		};

        if (LogServer.Enable)
            LogServer.SINGLETON.Log(this, "StartIabServiceInBg ");

        SoomlaStore.StartIabServiceInBg();
    }

    void OnDisable()
    {
        if (LogServer.Enable)
            LogServer.SINGLETON.Log(this, "StopIabServiceInBg ");

        SoomlaStore.StopIabServiceInBg();

		if (_shop != null)
			_shop.OnCurrencyBalanceChanged -= _shop_OnCurrencyBalanceChanged;
	}		
}
