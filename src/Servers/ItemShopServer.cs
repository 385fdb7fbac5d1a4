using System;
using System.Collections.Generic;
using UnityEngine;
using P8Core.P8Common;
using SoomlaCode;

/// <summary>
/// The items of the game: their prefabs, a pool of instances of each, the ones unlocked for the in-level shop (saved
/// in PersistentBoard UNLOCKED_ITEMS as a comma-separated list of item IDs), and the store of credits (Shop).
/// </summary>
public class ItemShopServer : P8Core.P8Component
{
	static ItemShopServer _instance = null;

	public static ItemShopServer SINGLETON {
		get { return _instance; }
	}

	public List<Item> ItemsPrefabs = new List<Item>();

	public event Action<Item> OnItemUnlocked;

	Dictionary<string, GameObjectFactory> _factories = new Dictionary<string, GameObjectFactory>();

	IShop _shop;

	public IShop Shop {
		get { return _shop; }
	}

	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(gameObject);

		foreach (Item item in ItemsPrefabs) {
			GameObjectFactory factory = new GameObjectFactory();
			factory.Initialize(transform, item.gameObject);
			_factories[item.itemID] = factory;
		}

		_shop = new MobileShop<SoomlaPurchaseServe>();
		_shop.Initialize(ShopAssets.Assets);
	}

	/// <summary>The prefab of the item, null if there is none.</summary>
	public Item GetItemFromString(string itemID)
	{
		foreach (Item item in ItemsPrefabs)
			if (item.itemID == itemID)
				return item;
		return null;
	}

	/// <summary>An instance of the item, taken from its pool.</summary>
	public Item GetItem(string itemID)
	{
		GameObjectFactory factory;
		if (itemID == null || !_factories.TryGetValue(itemID, out factory))
			return null;
		return factory.Get().GetComponent<Item>();
	}

	/// <summary>Gives every instance back to its pool, ending the ones in use.</summary>
	public void ReleaseAllItems()
	{
		foreach (GameObjectFactory factory in _factories.Values) {
			foreach (GameObject o in new List<GameObject>(factory.UsedObjects)) {
				Item item = o.GetComponent<Item>();
				if (item.AvatarOwner != null)
					item.Finish();
				P8Utils.FactoryRelease(o);
			}
		}
	}

	public void Buy(PlayerSoot player, Item item)
	{
		player.DecreaseWallet(item.Price);
	}

	public List<Item> UnlockedItemList {
		get {
			List<Item> list = new List<Item>();
			foreach (string itemID in UnlockedIDs())
				if (GetItemFromString(itemID) != null)
					list.Add(GetItemFromString(itemID));
			return list;
		}
	}

	/// <summary>Unlocks the item for the shop; the first time, OnItemUnlocked tells it.</summary>
	public void UnlockItemForShop(string itemID)
	{
		List<string> unlocked = UnlockedIDs();
		if (unlocked.Contains(itemID))
			return;
		unlocked.Add(itemID);
		ConfigServer.SINGLETON.PersistentBoard[GLOBALS.UNLOCKED_ITEMS] = string.Join(",", unlocked.ToArray());

		if (OnItemUnlocked != null)
			OnItemUnlocked(GetItemFromString(itemID));
	}

	List<string> UnlockedIDs()
	{
		string saved = ConfigServer.SINGLETON.PersistentBoard[GLOBALS.UNLOCKED_ITEMS];
		if (string.IsNullOrEmpty(saved))
			return new List<string>();
		return new List<string>(saved.Split(','));
	}
}
