namespace SoomlaCode
{
	/// <summary>The currency balance changed: the new balance and the amount added (negative when taken).</summary>
	public delegate void ShopCurrencyChangedHandler(int balance, int amountAdded);
}
