// Stand-in for the SOOMLA Store catalogue (Soomla.Store): the store-assets interface that the game's ShopAssets
// implements and the item classes it builds. They only hold the values given to them.
namespace Soomla.Store
{
    public interface IStoreAssets
    {
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
    }

    /// <summary>Common part of the catalogue items.</summary>
    public abstract class VirtualItem
    {
        public string Name { get; private set; }
        public string Description { get; private set; }
        public string ItemId { get; private set; }
        protected VirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType { get; private set; }
        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId) { PurchaseType = purchaseType; }
    }

    /// <summary>A pack of CurrencyAmount units of the currency CurrencyItemId.</summary>
    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount { get; private set; }
        public string CurrencyItemId { get; private set; }
        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId; }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    /// <summary>A good bought once and kept (balance 0 or 1).</summary>
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public abstract class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public MarketItem MarketItem { get; private set; }
        public PurchaseWithMarket(MarketItem marketItem) { MarketItem = marketItem; }
    }

    /// <summary>A product of the app store. MarketPriceAndCurrency / MarketDescription come from the store (none here).</summary>
    public class MarketItem
    {
        public string ProductId { get; private set; }
        public double Price { get; private set; }
        public string MarketPriceAndCurrency { get; set; }
        public string MarketDescription { get; }
        public MarketItem(string productId, double price) { ProductId = productId; Price = price; }
    }

    /// <summary>A group of goods; the game defines none.</summary>
    public class VirtualCategory { }
}
