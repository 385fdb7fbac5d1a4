/*
 * Builds a bare scene of servers and hand-made objects instead of a shipped map. The test buys an
 * item from the in-level shop box, then checks the wallet, the inventory, and the save written
 * when the level's exit is activated. Load registers and loads the scene, runs the given build
 * after the servers exist, and steps one frame of Dt.
 */
using P8Core;
using P8Core.P8Input;
using P8Core.P8Sound;
using P8Core.P8Time;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class PlayersAndItemsTests
{
    /// <summary>
    /// One frame at 30 frames per second.
    /// </summary>
    const float Dt = 1f / 30f;
    /// <summary>
    /// The PlayerPrefs key that holds the credits balance, so a test can seed it and read it back.
    /// </summary>
    const string Credits = "Soomla." + ShopAssets.SOOT_CURRENCY_ITEM_ID;   // where the store stand-in keeps the balance

    static void Load(System.Action build)
    {
        Engine.Reset();
        Engine.RegisterScene("T", () => {
            new GameObject("Core").AddComponent<Core>();
            new GameObject("ConfigServer").AddComponent<ConfigServer>();
            new GameObject("TimeServer").AddComponent<TimeServer>();
            new GameObject("SoundServer").AddComponent<SoundServer>();
            new GameObject("ParticlesServer").AddComponent<ParticlesServer>();
            new GameObject("LevelServer").AddComponent<LevelServer>();
            new GameObject("PlayersServer").AddComponent<PlayersServer>();
            build();
        });
        Engine.LoadNow("T");
        Engine.Step(Dt);
    }

    static GameObject Shop()
    {
        GameObject go = new GameObject("ItemShopServer");
        go.AddComponent<ItemShopServer>();
        return go;
    }

    /// <summary>
    /// Makes and registers an item prefab with the given id and price; each one also carries a
    /// Compass component.
    /// </summary>
    static Item ItemPrefab(string id, int price)
    {
        GameObject go = new GameObject(id);
        Item item = go.AddComponent<Item>();
        item.itemID = id;
        item.Price = price;
        go.AddComponent<Compass>();
        Engine.Prefab(go);
        return item;
    }

    [Fact]
    public void AnItemBoughtInTheLevelIsPaidFromTheWalletAndStoredUntilTheLevelEnds()
    {
        Levels.FreshSave();
        // The wallet starts at 1000 credits, enough for the 300-credit compass but not the
        // 2000-credit swollotron.
        PlayerPrefs.SetInt(Credits, 1000);
        Item compass = ItemPrefab("soot_item_compass", 300);
        Item dear = ItemPrefab("soot_item_swollotron", 2000);
        ItemBoxManager box = null;
        GSExit exit = null;
        Load(() => {
            Shop().GetComponent<ItemShopServer>().ItemsPrefabs.AddRange(new[] { compass, dear });
            new GameObject("AvatarManager").AddComponent<AvatarManager>();
            GameObject soot = new GameObject("Soot");
            soot.AddComponent<PlayerDescriptor>();
            soot.AddComponent<Avatar>();
            box = new GameObject("ItemBox").AddComponent<ItemBoxManager>();
            box.ShopBox = new GameObject("ShopBox");
            box.ItemBox = new GameObject("InventoryBox");
            exit = new GameObject("Exit").AddComponent<GSExit>();
        });
        AvatarManager.SINGLETON.InitializeAvatarsForPlayers(null);   // as GSMain does
        Engine.RegisterScene("SGUIAlertWindow", () => { });   // play's alert window (it pauses the game) is not in this scene
        // Both items are unlocked, and the new-item alert keeps the id of the later unlock.
        ItemShopServer.SINGLETON.UnlockItemForShop("soot_item_compass");
        ItemShopServer.SINGLETON.UnlockItemForShop("soot_item_swollotron");
        Assert.Equal("soot_item_swollotron", ConfigServer.SINGLETON.LightBoard[GLOBALS.NEW_ITEM_ALERT]);   // announced
        Engine.Step(Dt);
        Assert.Equal(new[] { compass }, box.ItemsForShopping);   // the one the wallet can pay

        box.CurrentItemInShop = compass;   // shown by the shop box
        box.BuyItemInShop();
        PlayerSoot player = PlayersServer.SINGLETON.Player0;
        Assert.Equal(700, player.Wallet);
        // The inventory holds its own instance with the same id, not the prefab, and the price has
        // come off the wallet: 1000 − 300 = 700.
        Assert.NotSame(compass, player.CurrentItemAtInventory);
        Assert.Equal("soot_item_compass", player.CurrentItemAtInventory.itemID);
        // 0.2 s later the box has switched from the shop view to the inventory view.
        Engine.Step(0.2f);
        Assert.True(box.ItemBox.activeSelf);
        Assert.False(box.ShopBox.activeSelf);

        // Activating the exit saves the wallet to PlayerPrefs and returns the stored item to the
        // pool, deactivated.
        exit.Active = true;
        Assert.Equal(700, PlayerPrefs.GetInt(Credits));
        Assert.False(player.CurrentItemAtInventory.gameObject.activeSelf);   // back in the pool
    }
}
