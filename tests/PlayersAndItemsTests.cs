using System.IO;
using P8Core;
using P8Core.P8Input;
using P8Core.P8Sound;
using P8Core.P8Time;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class PlayersAndItemsTests
{
    const float Dt = 1f / 30f;
    const string Credits = "Soomla." + ShopAssets.SOOT_CURRENCY_ITEM_ID;   // where the store stand-in keeps the balance

    static void Load(System.Action build)
    {
        Engine.Reset();
        Application.platform = RuntimePlatform.Android;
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

    static string NewSave()
    {
        return PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "players-" + System.Guid.NewGuid() + ".txt");
    }

    static GameObject Shop()
    {
        GameObject go = new GameObject("ItemShopServer");
        go.AddComponent<ItemShopServer>();
        return go;
    }

    static void MainMenu()
    {
        GameObject play = new GameObject("Play");
        play.AddComponent<AnimationOnPlay>();
        MenuButtonsManager menu = new GameObject("Menu").AddComponent<MenuButtonsManager>();
        menu.PlayButton = play;
        menu.GALLERY = new GameObject("Gallery");
        menu.SHOP = new GameObject("Shop");
        menu.RATE = new GameObject("Rate");
    }

    [Fact]
    public void TheFirstRunsCreditsAreSavedInTheStoreAndReadBackAfterARestart()
    {
        string save = NewSave();
        PlayerPrefs.SetInt(Credits, 1500);   // left in the store by an earlier install
        Load(() => { Shop(); MainMenu(); });
        Assert.Equal(1000, PlayersServer.SINGLETON.Player0.Wallet);   // MenuButtonsManager: CREDITS_ON_INI
        Assert.Equal(1000, PlayerPrefs.GetInt(Credits));

        PlayerPrefs.FilePath = save + ".2";
        File.Copy(save, PlayerPrefs.FilePath);
        TextMesh counter = null;
        Load(() => {
            Shop();
            MainMenu();   // not the first run now: the wallet is left alone
            counter = new GameObject("Money").AddComponent<TextMesh>();
            new GameObject("Wallet").AddComponent<Wallet>().MoneyCounter = counter;
        });
        Assert.Equal(UTILS.FormatMoney(1000), counter.text);
        PlayersServer.SINGLETON.Player0.IncreaseWallet(250);
        PlayersServer.SINGLETON.Player0.SaveWalletInDB();
        Assert.Equal(1250, PlayerPrefs.GetInt(Credits));
    }

    [Fact]
    public void ResettingTheUserDataEmptiesTheWalletAndLocksTheMapsAgain()
    {
        NewSave();
        PlayerPrefs.SetInt(Credits, 700);
        ResetUserData reset = null;
        Load(() => { Shop(); reset = new GameObject("Reset").AddComponent<ResetUserData>(); });
        Assert.Equal(700, PlayersServer.SINGLETON.Player0.Wallet);
        LevelServer.SINGLETON.UnlockMap("map_105");
        ConfigServer.SINGLETON.PersistentBoard.SetInt(GLOBALS.TOTAL_GOLD_MEDALS, 4);

        reset.mButtonUp(null);
        Assert.Equal(0, PlayersServer.SINGLETON.Player0.Wallet);
        Assert.Equal(0, PlayersServer.SINGLETON.Player0.GoldMedals);
        Assert.True(LevelServer.SINGLETON.IsLocked("map_105"));
        Assert.False(LevelServer.SINGLETON.IsLocked("map_100"));
    }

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
        NewSave();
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
        ItemShopServer.SINGLETON.UnlockItemForShop("soot_item_compass");
        ItemShopServer.SINGLETON.UnlockItemForShop("soot_item_swollotron");
        Assert.Equal("soot_item_swollotron", ConfigServer.SINGLETON.LightBoard[GLOBALS.NEW_ITEM_ALERT]);   // announced
        Engine.Step(Dt);
        Assert.Equal(new[] { compass }, box.ItemsForShopping);   // the one the wallet can pay

        box.CurrentItemInShop = compass;   // shown by the shop box
        box.BuyItemInShop();
        PlayerSoot player = PlayersServer.SINGLETON.Player0;
        Assert.Equal(700, player.Wallet);
        Assert.NotSame(compass, player.CurrentItemAtInventory);
        Assert.Equal("soot_item_compass", player.CurrentItemAtInventory.itemID);
        Engine.Step(0.2f);
        Assert.True(box.ItemBox.activeSelf);
        Assert.False(box.ShopBox.activeSelf);

        exit.Active = true;
        Assert.Equal(700, PlayerPrefs.GetInt(Credits));
        Assert.False(player.CurrentItemAtInventory.gameObject.activeSelf);   // back in the pool
    }

    static Mesh Quad()
    {
        Mesh m = new Mesh();
        m.vertices = new[] { new Vector3(-1, 0, -1), new Vector3(1, 0, -1), new Vector3(-1, 0, 1), new Vector3(1, 0, 1) };
        m.uv = new Vector2[4];
        return m;
    }

    static GameObject Sprite(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<MeshFilter>().sharedMesh = Quad();
        go.AddComponent<MeshRenderer>();
        SpriteComponent sprite = go.AddComponent<SpriteComponent>();
        sprite.m_folderSpriteSheet = "Sprites";
        sprite.m_spriteSheetInfoName = "atlas.json";
        return go;
    }

    /// <summary>The end-of-level window, as the win sub-scene shows it.</summary>
    static void WinWindow()
    {
        MedalCount count = new GameObject("MedalCount").AddComponent<MedalCount>();
        count.MedalDisplay = Sprite("Medal");
        count.Gold = "medal_gold.png"; count.Silver = "medal_silver.png"; count.Bronze = "medal_bronze.png";
        count.Star = new GameObject("Star");
        count.NewRecord = new GameObject("NewRecord");
        count.TimeObject = new GameObject("Time");
        count.TimeText = count.TimeObject.AddComponent<TextMesh>();
        count.ExitButton = new GameObject("Exit");
        count.ResetButton = new GameObject("Reset");
        count.VideoCodec = new GameObject("VideoCodec");
        RatCommentsAtEnd rat = count.VideoCodec.AddComponent<RatCommentsAtEnd>();
        rat.Tips = new string[10];
        for (int i = 0; i < 10; i++) rat.Tips[i] = "TIP_" + (i + 1);
        rat.CommentAutoType = new GameObject("Comment").AddComponent<AutoType>();
        rat.CommentText = rat.CommentAutoType.gameObject.AddComponent<TextMesh>();
        rat.Character1 = new GameObject("Rat");
        count.MedalRays = new GameObject("MedalRays").AddComponent<RotatingRaysOnMedal>();
        count.MedalRays.RotatingRays = new GameObject("Rays");
        count.MedalRays.RotatingRays.AddComponent<MeshRenderer>();
    }

    [Fact]
    public void WinningAMapSavesItsMedalRecordAndStarPaysTheRewardsAndOpensTheNextMap()
    {
        NewSave();
        Load(() => {
            Shop();
            new GameObject("InputServer").AddComponent<InputServer>();
            new GameObject("LocalizationServer").AddComponent<LocalizationServer>();
            new GameObject("GameplayTimeServer").AddComponent<GameplayTimeServer>();
            new GameObject("AvatarManager").AddComponent<AvatarManager>();
            GameObject soot = new GameObject("Soot");
            soot.AddComponent<PlayerDescriptor>();
            soot.AddComponent<Avatar>();
        });
        Engine.RegisterScene("SWin", WinWindow);
        // what GSMain, the map's parameters and the level preview leave for the end of a first win
        ConfigBoard light = ConfigServer.SINGLETON.LightBoard;
        light[GLOBALS.CHOSEN_MAP] = "map_100";
        LevelServer.SINGLETON.CurrentMapName = light[GLOBALS.CHOSEN_MAP];
        AvatarManager.SINGLETON.InitializeAvatarsForPlayers(null);
        light.SetInt(GLOBALS.MEDAL_GOLD, 5); light.SetInt(GLOBALS.MEDAL_SILVER, 10); light.SetInt(GLOBALS.MEDAL_BRONZE, 20);
        light[GLOBALS.LEVEL_MEDAL] = GLOBALS.MEDAL_NONE;
        light.SetInt(GLOBALS.LEVEL_RECORD, int.MaxValue);
        light.SetBool(GLOBALS.LEVEL_STAR, false);
        light.SetInt(GLOBALS.ROBBED_PET_TIMES, 0);
        PlayerSoot player = PlayersServer.SINGLETON.Player0;
        Assert.Equal(0, player.Wallet);
        Assert.True(LevelServer.SINGLETON.IsLocked("map_101"));

        GameplayTimeServer.SINGLETON.Active = true;
        for (int i = 0; i < 4 * 30 + 15; i++) Engine.Step(Dt);   // 4.5 s
        GameplayTimeServer.SINGLETON.Active = false;
        Core.SINGLETON.AddSubScene("SWin");
        for (int i = 0; i < 6 * 30; i++) Engine.Step(Dt);

        Assert.Equal("MEDAL_GOLD, 4, True", ConfigServer.SINGLETON.PersistentBoard["map_100"]);
        Assert.Equal(1, player.GoldMedals);
        Assert.Equal(400 + 75 + 250, player.Wallet);   // gold, gold record, star
        Assert.True(LevelServer.SINGLETON.HasBeenFinished("map_100"));
        Assert.False(LevelServer.SINGLETON.IsLocked("map_101"));
        Assert.True(LevelServer.SINGLETON.IsLocked("map_102"));
    }
}
