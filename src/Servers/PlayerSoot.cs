using UnityEngine;

/// <summary>
/// A player's profile: the wallet of credits (kept in the shop's currency balance), the gold medals won and the
/// item inventory: one item stored, and the item in use.
/// </summary>
public class PlayerSoot
{
	int _wallet;
	bool _walletRead = false;
	bool _enable = true;
	Item _itemAtInventory = null;
	Item _itemInUse = null;

	public bool Enable {
		get { return _enable; }
		set { _enable = value; }
	}

	#region WALLET
	public int Wallet {
		get {
			if (!_walletRead)
				UpdateWalletFromDB();
			return _wallet;
		}
	}

	public void IncreaseWallet(int amount)
	{
		_wallet = Wallet + amount;
	}

	public void DecreaseWallet(int amount)
	{
		_wallet = Wallet - amount;
	}

	/// <summary>Writes the wallet into the shop's currency balance.</summary>
	public void SaveWalletInDB()
	{
		int balance = ItemShopServer.SINGLETON.Shop.GetCurrencyBalance();
		if (Wallet > balance)
			ItemShopServer.SINGLETON.Shop.GiveCurrency(Wallet - balance);
		else if (Wallet < balance)
			ItemShopServer.SINGLETON.Shop.TakeCurrency(balance - Wallet);
	}

	/// <summary>Reads the wallet from the shop's currency balance.</summary>
	public void UpdateWalletFromDB()
	{
		_wallet = ItemShopServer.SINGLETON.Shop.GetCurrencyBalance();
		_walletRead = true;
	}
	#endregion

	public int GoldMedals {
		get {
			int medals = 0;
			ConfigServer.SINGLETON.PersistentBoard.GetInt(GLOBALS.TOTAL_GOLD_MEDALS, ref medals);
			return medals;
		}
		set {
			ConfigServer.SINGLETON.PersistentBoard.SetInt(GLOBALS.TOTAL_GOLD_MEDALS, value);
		}
	}

	#region INVENTORY
	public Item CurrentItemAtInventory {
		get { return _itemAtInventory; }
		set { _itemAtInventory = value; }
	}

	public bool InventoryEmpty {
		get { return _itemAtInventory == null; }
	}

	/// <summary>No item is in use, so the stored one can be used or another stored.</summary>
	public bool CanPlayerStoreItem {
		get { return _itemInUse == null; }
	}

	public void PlayerUseItemAtInventory(Avatar avatar)
	{
		if (_itemAtInventory == null)
			return;
		_itemInUse = _itemAtInventory;
		_itemAtInventory = null;
		_itemInUse.ActivateItem(avatar);
	}

	/// <summary>The item has ended.</summary>
	public void RemovePlayerItem(Item item)
	{
		if (_itemInUse == item)
			_itemInUse = null;
		if (_itemAtInventory == item)
			_itemAtInventory = null;
	}

	public void CleanInventory()
	{
		_itemAtInventory = null;
		_itemInUse = null;
	}
	#endregion
}
