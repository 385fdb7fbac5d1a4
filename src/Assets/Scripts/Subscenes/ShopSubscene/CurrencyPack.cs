/*
 * Fills one shop entry from a currency pack. It sets the price text, the description, a credit
 * sprite frame chosen by the pack amount, and the item ID that the buy action will purchase.
 */
using UnityEngine;

public class CurrencyPack : P8Core.P8Component
{
    public TextMesh Price;
    public TextMesh Description;
    public GameObject Draw;
	public string[] Credits;
										
	public BuyItemOnPress OnPressAction;
									
	public void mSetPack(SoomlaCode.CurrencyPackInfo pack)
	{
		if(Price!=null)
		{
			// A non-empty market price string wins; otherwise the numeric price is shown.
			Price.text = (!string.IsNullOrEmpty(pack.MarketPrice))? pack.MarketPrice: pack.Price.ToString();
		}
		Description.text = pack.Description;
		Draw.GetComponent<SpriteComponent>().CurrentFrame = GetCreditMaterial(pack.Amount);
									
		OnPressAction.ItemID = pack.ItemID;
	}
	
	private string GetCreditMaterial( int amount )
	{
		// C# has no octal literals, so 040000 is forty thousand. For example, 150000 picks
		// Credits[2], 50000 picks Credits[1], and exactly 40000 falls through to Credits[0].
		if( amount > 100000 )
		{
			return Credits[2];
		}
		else if( amount > 040000 )
		{
			return Credits[1];
		}
		else
		{
			return Credits[0];
		}
	}
}
