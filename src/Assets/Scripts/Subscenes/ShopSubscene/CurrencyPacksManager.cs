using UnityEngine;
using SoomlaCode;

/// <summary>
/// Joins the shop's rows and the player to the store: each CurrencyPack gets a pack of the store (the no-ads goods
/// when Goods), Waiting shows while a purchase runs, and the player's wallet follows the store's balance.
/// </summary>
public class CurrencyPacksManager : MonoBehaviour
{
	public CurrencyPack[] Packs;
	public bool Goods;
	public GameObject Waiting;

	private IShop _shop;

	void Awake()
	{
		// Read in Awake, so ItemShopServer must exist first. The same shop is unsubscribed in
		// OnDestroy.
		_shop = ItemShopServer.SINGLETON.Shop;
		_shop.OnStartTransaction += mStartTransaction;
		_shop.OnFinishTransaction += mFinishTransaction;
		// Errors and refused purchases only hide Waiting; only a finished purchase sets
		// ACHIEVE_IAP.
		_shop.OnError += mEndTransaction;
		_shop.OnCantPurchase += mEndTransaction;
		_shop.OnCurrencyBalanceChanged += mCurrencyBalanceChanged;
	}

	void Start()
	{
		CurrencyPackInfo[] packs = Goods ? _shop.GetGoodsPackInfo() : _shop.GetCurrencyPackInfo();
		// Row i gets store pack i, so the store must list at least as many packs as there are
		// rows, in matching order.
		for(int i = 0; i < Packs.Length; ++i)
		{
			Packs[i].mSetPack(packs[i]);
		}
	}

	void OnDestroy()
	{
		_shop.OnStartTransaction -= mStartTransaction;
		_shop.OnFinishTransaction -= mFinishTransaction;
		_shop.OnError -= mEndTransaction;
		_shop.OnCantPurchase -= mEndTransaction;
		_shop.OnCurrencyBalanceChanged -= mCurrencyBalanceChanged;
	}

	void mStartTransaction()
	{
		// the store's balance holds what the player has before a pack is added to it
		PlayersServer.SINGLETON.Player0.SaveWalletInDB();
		Waiting.SetActive(true);
	}

	void mFinishTransaction()
	{
		ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.ACHIEVE_IAP, true);
		mEndTransaction();
	}

	void mEndTransaction()
	{
		Waiting.SetActive(false);
	}

	void mCurrencyBalanceChanged(int balance, int amountAdded)
	{
		// The event's numbers are ignored; the wallet is reloaded from the database instead.
		PlayersServer.SINGLETON.Player0.UpdateWalletFromDB();
	}
}
