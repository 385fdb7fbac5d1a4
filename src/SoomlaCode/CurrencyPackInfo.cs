namespace SoomlaCode
{
	/// <summary>What the shop shows of a pack for sale: its texts, the currency it gives, its id and its prices.</summary>
	public class CurrencyPackInfo
	{
		public string Name { get; private set; }
		public string Description { get; private set; }
		public int Amount { get; private set; }
		public string ItemID { get; private set; }
		/// <summary>The catalogue price.</summary>
		public double Price { get; private set; }
		/// <summary>The price with its currency as the app store gives it; null or empty until the store answered.</summary>
		public string MarketPrice { get; private set; }

		public CurrencyPackInfo(string name, string description, int amount, string itemId, double price, string marketPriceAndCurrency)
		{
			Name = name;
			Description = description;
			Amount = amount;
			ItemID = itemId;
			Price = price;
			MarketPrice = marketPriceAndCurrency;
		}
	}
}
