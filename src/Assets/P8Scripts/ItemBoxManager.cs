/*
 * A singleton that decides every 0.1 s whether the HUD shows the shop box or the inventory box for
 * the first player. It keeps the list of unlocked items the wallet can afford, rebuilding it only
 * when the wallet crosses the bounds cached by the last scan. It also tracks the current shop
 * item, which BuyItemInShop turns into the player's inventory item. ManageBoxes shows the
 * inventory while the player holds an item and the shop while the inventory is empty and storing
 * is allowed, then raises the matching events. It also builds PercentItemList for the inventory
 * box's shuffle and answers item unlocks with an alert window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ItemBoxManager : P8Core.P8Component
{
    static ItemBoxManager _instance = null;
    public delegate void ItemWindowsHandler ();

    public event ItemWindowsHandler OnInventoryEnable;
    public event ItemWindowsHandler OnInventoryDisable;
    public event ItemWindowsHandler OnShopEnable;
    public event ItemWindowsHandler OnShopDisable;

    public static ItemBoxManager SINGLETON {
        get {
            return _instance;
        }
    }

    public PlayerSoot Player {
        get {
            return AvatarManager.SINGLETON.Player0.Player;
        }
    }

    //Used to shop an item
    List<Item> _itemsForShopping = new List<Item>();

    public List<Item> ItemsForShopping {
        get {
            return _itemsForShopping;
        }
    }

    public bool UseInmediatly;
    public Item CurrentItemInShop {
        get {
            return _currentItemInShop;
        }
        set {
            _currentItemInShop = value;
        }
    }

    public void BuyItemInShop ()
    {
        // A purchase happens only with a shop item chosen and an empty inventory.
        if ((CurrentItemInShop != null) && (Player.InventoryEmpty)) {
            // A fresh item is fetched by itemID from ItemShopServer instead of storing the shop
            // entry itself.
            Player.CurrentItemAtInventory = ItemShopServer.SINGLETON.GetItem(CurrentItemInShop.itemID); 
            CurrentItemInShop = null;            

            // Clearing this flag makes ItemInventoryBox and QuestBoxTravellingEffect skip the
            // shuffle and the travel animation they play for ground pickups.
            ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.ITEM_FROM_GROUND, false);

            //Now buy it
            ItemShopServer.SINGLETON.Buy(Player, Player.CurrentItemAtInventory);
            // Rescans after the purchase so the list and bounds match the wallet that Buy leaves.
            UpdateItemsPlayerCanBuy();            
        }
    }

    int PlayerWallet {
        get {
            return Player.Wallet;
        }
    }

    public GameObject ShopBox;
    public GameObject ItemBox;

    /// <summary>
    /// Bounds from the last scan: while the wallet stays at or above this value and below
    /// _cheapestItemPlayerCanNOTBuy, the affordable list is still correct.
    /// </summary>
    int _mostExpensiveItemPlayerCanBuy = 0;
    
    int _cheapestItemPlayerCanNOTBuy = int.MaxValue;

    //Used for catch in game
    List<PercentItem> _percentItemList = new List<PercentItem>();

    public List<PercentItem> PercentItemList {
        get {
            return _percentItemList;
        }
    }

    Item _currentItemInShop = null;

    P8Core.P8Time.IAlarmData _shopAlarm;
    P8Core.P8Time.IAlarmData _inventoryAlarm;

    bool _shopEnabled = false;
    bool ShopEnabled {
        get {
            return _shopEnabled;
        }
        set {
            if (_shopEnabled != value) {
                // Turning the shop on is refused while nothing is affordable; that request falls
                // to the else branch and keeps the shop off.
                if ((value == true) && (ItemsForShopping.Count > 0)) {
                    _shopEnabled = value;
                    // ShopOnAppear reads and clears this flag when the box becomes active, so the
                    // slide-in plays once per opening.
                    ConfigServer.SINGLETON.LightBoard.SetBool("PLAY_SHOP_ANIMATION", true);
                    ShopBox.SetActive(ItemsForShopping.Count > 0);
                }else {
                    _shopEnabled = false;
                    ShopBox.SetActive(_shopEnabled);
                }
            }
        }
    }

    void OnAlarm_ShopOn (P8Core.P8Time.IAlarmData data)
    {
        ShopBox.SetActive(ShopEnabled && (ItemsForShopping.Count > 0));
    }

    bool _inventoryEnabled = false;
    bool InventoryEnabled {
        get {
            return _inventoryEnabled;
        }
        set {
            // The inventory box cannot open without an item in it; such requests are ignored.
            if ((value == true) && (Player.CurrentItemAtInventory == null)){
                return;
            }
            if (_inventoryEnabled != value) {
                _inventoryEnabled = value;
                ItemBox.SetActive(_inventoryEnabled);
            }
        }
    }

    void OnAlarm_InventoryOn (P8Core.P8Time.IAlarmData data)
    {
        ItemBox.SetActive(InventoryEnabled);
    }

    #region MONO_BEHAVIOUR_METHODS
    void Awake ()
    {
        _instance = this;
    }

    protected override void Start ()
    {
        base.Start();
        // The affordable list must exist before ManageBoxes runs, because ShopEnabled refuses to
        // turn on with an empty list.
        UpdateItemsPlayerCanBuy();
        SetItemListForItemBox();
        ManageBoxes();
        // From here on, the boxes are rechecked every 0.1 s.
        TimeToUpdate = 0.1f;
        ResetUpdatedTime();
    }

    protected override void Update ()
    {
        base.Update();

    }

    protected override void UpdateByTime (float timePassed)
    {
        base.UpdateByTime(timePassed);
        // Example: unlocked prices of 100, 250 and 400 with 300 in the wallet give bounds of 250
        // and 400, so a rescan happens only when the wallet reaches 400 or drops below 250.
        if (PlayerWallet >= _cheapestItemPlayerCanNOTBuy || PlayerWallet < _mostExpensiveItemPlayerCanBuy) // If player wallet is higher than the cheapest item with money and is not enough
            UpdateItemsPlayerCanBuy();      
        ManageBoxes();
    }

    void OnEnable ()
    {
        // Paired with OnDisable so the handler is attached to ItemShopServer only while this
        // object is active.
        ItemShopServer.SINGLETON.OnItemUnlocked += SINGLETON_OnItemUnlocked;
    }

    void SINGLETON_OnItemUnlocked (Item item)
    {
        // The unlocked itemID is stored under NEW_ITEM_ALERT before the alert sound and the alert
        // window subscene start, then the affordable list is refreshed to include the new item.
        ConfigServer.SINGLETON.LightBoard[GLOBALS.NEW_ITEM_ALERT] = item.itemID;
        P8Core.P8Sound.SoundServer.SINGLETON.PlaySound("AlertWindow");
        P8Core.Core.SINGLETON.AddSubScene("SGUIAlertWindow");
        UpdateItemsPlayerCanBuy();
    }

    void OnDisable ()
    {
        ItemShopServer.SINGLETON.OnItemUnlocked -= SINGLETON_OnItemUnlocked;
    }

    #endregion

    #region PRIVATE_METHODS

    void ManageBoxes ()
    {
        // When storing is not allowed the shop is hidden; otherwise the shop and the inventory box
        // are mutually exclusive, depending on whether the inventory is empty.
        if (Player.CanPlayerStoreItem == false){
            ShopEnabled = false;
            InventoryEnabled = !Player.InventoryEmpty;
        } else {
            InventoryEnabled = !Player.InventoryEmpty;
            ShopEnabled = Player.InventoryEmpty;
        }

        // The events fire on every call, about ten times a second, not only when a box changes.
        WindowEvents(ShopEnabled, InventoryEnabled);
    }

    void WindowEvents (bool shop, bool inventory)
    {
        if (shop) {
            if (OnShopEnable != null) OnShopEnable();
        }
        else {
            if (OnShopDisable != null) OnShopDisable();
        }

        if (inventory) {
            if (OnInventoryEnable != null) OnInventoryEnable();
        }
        else {
            if (OnInventoryDisable != null) OnInventoryDisable();
        }
    }
    void UpdateItemsPlayerCanBuy ()
    {
        ItemsForShopping.Clear();
        // Bounds restart at their widest so the loop can tighten them.
        _cheapestItemPlayerCanNOTBuy = int.MaxValue;
        _mostExpensiveItemPlayerCanBuy = 0;
        foreach (Item item in ItemShopServer.SINGLETON.UnlockedItemList) {
            if (item.Price > PlayerWallet && item.Price < _cheapestItemPlayerCanNOTBuy)
                _cheapestItemPlayerCanNOTBuy = item.Price;
            if (item.Price <= PlayerWallet && item.Price > _mostExpensiveItemPlayerCanBuy)
                _mostExpensiveItemPlayerCanBuy = item.Price;
            if (item.Price <= PlayerWallet && item != null)
                ItemsForShopping.Add(item);
        }
        // When every prefab is affordable, nothing lies above the wallet and no upper rescan bound
        // applies; the check compares against the full prefab count, not the unlocked count.
        if (ItemsForShopping.Count == ItemShopServer.SINGLETON.ItemsPrefabs.Count) {
            _cheapestItemPlayerCanNOTBuy = int.MaxValue;
        }else if (ItemsForShopping.Count == 0) {
            // With nothing affordable the lower bound is 0, so only reaching the cheapest price
            // triggers a rescan.
            _mostExpensiveItemPlayerCanBuy = 0;
        }
                
    }

    void SetItemListForItemBox ()
    {
        _percentItemList.Clear();
        for (int i = 0; i < ItemShopServer.SINGLETON.ItemsPrefabs.Count; i++){
            int percentage = 0;
            // Each percentage starts at 0 and is read from the config board, keyed by the item's
            // itemID.
            ConfigServer.SINGLETON.LightBoard.GetInt(ItemShopServer.SINGLETON.ItemsPrefabs[i].itemID, ref percentage);
            PercentItem item = new PercentItem(ItemShopServer.SINGLETON.ItemsPrefabs[i], percentage);
            _percentItemList.Add(item);
        }

    }

    #endregion
}
