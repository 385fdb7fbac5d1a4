using UnityEngine;
using Soomla.Store;

/// <summary>
/// This class defines our game's economy, which includes virtual currencies,
/// virtual goods, and virtual categories.
/// </summary>
public class ShopAssets : IStoreAssets {
	/// <summary>
	/// see parent.
	/// </summary>
	public int GetVersion() {
		// Raise this number whenever any item definition below changes, so the store treats the
		// asset set as new.
		return 14;
	}

	/** Virtual Currencies **/

	/// <summary>
	/// Virtual currencies are the in-game currencies used to sell/buy virtual goods.
	/// </summary>
	public const string SOOT_CURRENCY_ITEM_ID = "soot_currency";

	/** Virtual Goods **/
	public const string SOOT_15000_PACK_PRODUCT_ID = "com.torneza.germbusters.just.1500c";
	public const string SOOT_50000_PACK_PRODUCT_ID = "com.torneza.germbusters.just.5000c";
	public const string SOOT_200000_PACK_PRODUCT_ID = "com.torneza.germbusters.just.20000c";
	public const string SOOT_500000_PACK_PRODUCT_ID = "com.torneza.germbusters.just.50000c";
	
	public const string SOOT_NOADS_15000_PACK_PRODUCT_ID = "com.torneza.germbusters.1500c";
	public const string SOOT_NOADS_50000_PACK_PRODUCT_ID = "com.torneza.germbusters.5000c";
	public const string SOOT_NOADS_200000_PACK_PRODUCT_ID = "com.torneza.germbusters.20000c";
	public const string SOOT_NOADS_500000_PACK_PRODUCT_ID = "com.torneza.germbusters.50000c";

	/** Virtual Goods **/
	public const string NO_GOOD_PRODUCT_ID = "soot_no_good";
	public const string NO_ADDS_NONCONS_PRODUCT_ID = "soot_no_ads";

	private static IStoreAssets _assets = null;

	/// <summary>
	/// C# runs static initializers in textual order, so these market items must stay above the
	/// packs and goods that wrap them, or PurchaseWithMarket would receive null.
	/// </summary>
	private static MarketItem marketitem_SOOT_15000 = new MarketItem(SOOT_15000_PACK_PRODUCT_ID, 0.50); // 1500 Soot pack
	private static MarketItem marketitem_SOOT_50000 = new MarketItem(SOOT_50000_PACK_PRODUCT_ID, 1.99); // 5000 Soot pack
	private static MarketItem marketitem_SOOT_200000 = new MarketItem(SOOT_200000_PACK_PRODUCT_ID, 2.99); // 20000 Soot pack
	private static MarketItem marketitem_SOOT_500000 = new MarketItem(SOOT_500000_PACK_PRODUCT_ID, 5.99); // 50000 Soot pack
	
	private static MarketItem marketitem_SOOT_NOADS_15000    = new MarketItem(SOOT_NOADS_15000_PACK_PRODUCT_ID, 0.50); // 1500 NoAD Soot pack
	private static MarketItem marketitem_SOOT_NOADS_50000    = new MarketItem(SOOT_NOADS_50000_PACK_PRODUCT_ID, 1.99); // 5000 NoAD Soot pack
	private static MarketItem marketitem_SOOT_NOADS_200000   = new MarketItem(SOOT_NOADS_200000_PACK_PRODUCT_ID, 2.99); // 20000 NoAD Soot pack
	private static MarketItem marketitem_SOOT_NOADS_500000    = new MarketItem(SOOT_NOADS_500000_PACK_PRODUCT_ID, 5.99); // 50000 NoAD Soot pack
	
	/** Virtual Currencies **/
	
	public static VirtualCurrency SOOT_CURRENCY = new VirtualCurrency(
		"Soot_Currency",										// name
		"Currency",												// description
		SOOT_CURRENCY_ITEM_ID									// item id
		);
	
	/** Virtual Currency Packs **/
	
	public static VirtualCurrencyPack SOOT_15000_CURRENCY_PACK = new VirtualCurrencyPack(
		"+15,000", 												// name
		"+15,000", 												// description
		SOOT_15000_PACK_PRODUCT_ID,								// item id
		15000, 													// number of currencies in the pack
		SOOT_CURRENCY_ITEM_ID, 									// the currency associated with this pack
		new PurchaseWithMarket(marketitem_SOOT_15000));
	
	/// <summary>
	/// Each currency pack reuses its market product id as its item id and names
	/// SOOT_CURRENCY_ITEM_ID as its currency, which must match a currency returned by
	/// GetCurrencies.
	/// </summary>
	public static VirtualCurrencyPack SOOT_50000_CURRENCY_PACK = new VirtualCurrencyPack(
		"+50,000", 												// name
		"+50,000", 												// description
		SOOT_50000_PACK_PRODUCT_ID,								// item id
		50000, 													// number of currencies in the pack
		SOOT_CURRENCY_ITEM_ID, 									// the currency associated with this pack
		new PurchaseWithMarket(marketitem_SOOT_50000));
	
	public static VirtualCurrencyPack SOOT_200000_CURRENCY_PACK = new VirtualCurrencyPack(
		"+200,000", 												// name
		"+200,000", 												// description
		SOOT_200000_PACK_PRODUCT_ID,								// item id
		200000, 													// number of currencies in the pack
		SOOT_CURRENCY_ITEM_ID, 									// the currency associated with this pack
		new PurchaseWithMarket(marketitem_SOOT_200000));
	
	public static VirtualCurrencyPack SOOT_500000_CURRENCY_PACK = new VirtualCurrencyPack(
		"+500,000", 												// name
		"+500,000", 												// description
		SOOT_500000_PACK_PRODUCT_ID,								// item id
		500000, 													// number of currencies in the pack
		SOOT_CURRENCY_ITEM_ID, 									// the currency associated with this pack
		new PurchaseWithMarket(marketitem_SOOT_500000));
	
	/** Virtual Currency Packs - NO ADDS VERSIONS **/
	
	public static VirtualGood SOOT_15000_NOADS_CURRENCY_PACK = new LifetimeVG(
		"+15,000", 												// name
		"+15,000", 												// description
		SOOT_NOADS_15000_PACK_PRODUCT_ID, 								// item id
		new PurchaseWithMarket(marketitem_SOOT_NOADS_15000));

	/// <summary>
	/// The no-ads packs are lifetime goods, not currency packs, so they carry no currency amount
	/// and are listed by GetGoods rather than GetCurrencyPacks.
	/// </summary>
	public static VirtualGood SOOT_50000_NOADS_CURRENCY_PACK = new LifetimeVG(
		"+50,000", 												// name
		"+50,000", 												// description
		SOOT_NOADS_50000_PACK_PRODUCT_ID, 								// item id
		new PurchaseWithMarket(marketitem_SOOT_NOADS_50000));

	public static VirtualGood SOOT_200000_NOADS_CURRENCY_PACK = new LifetimeVG(
		"+200,000", 												// name
		"+200,000", 												// description
		SOOT_NOADS_200000_PACK_PRODUCT_ID, 								// item id
		new PurchaseWithMarket(marketitem_SOOT_NOADS_200000));

	public static VirtualGood SOOT_500000_NOADS_CURRENCY_PACK = new LifetimeVG(
		"+500,000", 												// name
		"+500,000", 												// description
		SOOT_NOADS_500000_PACK_PRODUCT_ID, 								// item id
		new PurchaseWithMarket(marketitem_SOOT_NOADS_500000));

	/** Static Methods **/

	public static IStoreAssets Assets {
		get {
			// Built on first access; every later read returns the same instance.
			if (_assets == null) {
				_assets = new ShopAssets();
			}
			return _assets;
		}
	}

	/// <summary>
	/// Every market item must appear here, or GetMarketItem cannot find it by product id.
	/// </summary>
	private static MarketItem[] GetMarketItems()
	{
		return new MarketItem[] { 
			marketitem_SOOT_NOADS_15000,
			marketitem_SOOT_NOADS_50000,
			marketitem_SOOT_NOADS_200000,
			marketitem_SOOT_NOADS_500000,
			
			marketitem_SOOT_15000,
			marketitem_SOOT_50000,
			marketitem_SOOT_200000,
			marketitem_SOOT_500000,
		};
	}

	public static MarketItem GetMarketItem( string itemId )
	{
		// A fresh array is built on every call, so the search is linear over all eight items.
		MarketItem[] tempArray = GetMarketItems();
		MarketItem theItem = null;
		// The loop stops at the first match. A null or unknown id never matches, so the method
		// then returns null; callers must check for it.
		for( int i = 0; ( theItem == null ) && ( i < tempArray.Length ); i++ )
			theItem = ( tempArray[ i ].ProductId == itemId ) ? tempArray[ i ] : null;
		
		return theItem;
	}
	
	
	/** IStoreAssets **/
	

	/** Currencies **/
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{ SOOT_CURRENCY };
	}

	/** Goods **/
	public VirtualGood[] GetGoods() {

		// Only the four no-ads lifetime goods are returned here.
		return new VirtualGood[]{  
			
			SOOT_15000_NOADS_CURRENCY_PACK,
			SOOT_50000_NOADS_CURRENCY_PACK,
			SOOT_200000_NOADS_CURRENCY_PACK,
			SOOT_500000_NOADS_CURRENCY_PACK
		};
	}

	/** Currency Packs **/
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[] {  SOOT_15000_CURRENCY_PACK, SOOT_50000_CURRENCY_PACK, SOOT_200000_CURRENCY_PACK, SOOT_500000_CURRENCY_PACK };
	}

	/** Categories **/
	public  VirtualCategory[] GetCategories() {
		// No categories are defined, so an empty array is returned.
		return new VirtualCategory[]{ };

	}

	public LifetimeVG[] GetNonConsumableItems()
	{
		// Empty; the lifetime goods are supplied through GetGoods instead.
		return new LifetimeVG[] { };
	}
}
