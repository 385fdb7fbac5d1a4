/*
 * Drives the shop through the real menus: the packs and their prices, failed and completed
 * purchases, the timed offer, income paid in the menus and for time away, the free-credit items,
 * and the popup reached from a level's lose screen. The constructor gives each test a fresh save
 * and sends engine output to a log, and Dispose restores the console. The purchase tests call
 * CompleteNextPurchaseForTest first, and the one purchase made without that call fails. A rewarded
 * video pays unless SkipNextVideoForTest was called. Wallet figures start from the 1,000 credits
 * of a first run.
 */
using System;
using System.IO;
using System.Linq;
using P8Core;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop through play's scenes: MenuIni's SShop section (its packs, billing, the offer, the timed income, the free
/// credits) and the shop popup of a level's lose screen.
/// </summary>
[Collection("Engine")]
public class ShopTests : IDisposable
{
    /// <summary>
    /// Collects Engine output so tests can look for logged lines in it.
    /// </summary>
    readonly StringWriter _log = new StringWriter();
    string _save;

    /// <summary>
    /// xUnit builds a new instance for each test, so each test has its own log and save file.
    /// </summary>
    public ShopTests()
    {
        Engine.Output = _log;
        _save = Levels.FreshSave();
    }

    public void Dispose() { Engine.Output = Console.Out; }

    static PlayerSoot Player { get { return PlayersServer.SINGLETON.Player0; } }

    static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }

    /// <summary>A player back with three stars saved (the main menu shows SHOP) taps SHOP, until the shop is loaded.</summary>
    static void OpenShop()
    {
        Play.Start(new[] { Menus.MENU });
        Play.Wait(0.1f);   // the first run: 1,000 credits
        // Three stars saved, followed by a restart, make the main menu show SHOP.
        ConfigServer.SINGLETON.PersistentBoard.SetInt(GLOBALS.TOTAL_STARS, 3);
        Play.Start(new[] { Menus.MENU });
        Play.Wait(0.5f);
        Assert.True(Play.Tap("SHOP"));
        // Polls one step at a time, at most 60 times, until the shop section is current.
        for (int i = 0; i < 60 && Core.SINGLETON.CurrentSubScene != Shop.SECTION; i++) Play.Wait(Play.Step);
        Assert.Equal(Shop.SECTION, Core.SINGLETON.CurrentSubScene);
    }

    /// <summary>The offer comes up over the shop: closed.</summary>
    static void CloseOffer()
    {
        // The offer opens 1.5 s after the shop, so 1.6 s leaves a margin before closing it.
        Play.Wait(1.6f);
        Assert.True(Play.Tap("OfferClose"));
    }

    [Fact]
    public void ShopFromTheMainMenuShowsTheFourCreditPacksOfTheCatalogueWithPricesAndBackReturns()
    {
        OpenShop();
        Play.Wait(1f);
        Assert.Equal(new[] { "+15,000", "+50,000", "+200,000", "+500,000" }, Enumerable.Range(1, 4).Select(i => Text("SShop/Packs/Pack" + i + "/Description")));
        // The expected prices come from double.ToString, so they follow the current culture's
        // number format.
        Assert.Equal(new[] { 0.5, 1.99, 2.99, 5.99 }.Select(p => p.ToString()), Enumerable.Range(1, 4).Select(i => Text("SShop/Packs/Pack" + i + "/Price")));
        Assert.Equal(ShopAssets.SOOT_200000_PACK_PRODUCT_ID, GameObject.Find("Buy3").GetComponent<BuyItemOnPress>().ItemID);
        Assert.Equal("1,000", Text("SShop/Wallet"));

        Assert.True(Play.Tap("Back"));
        Play.Wait(1f);
        Assert.Equal(Menus.MAIN, Core.SINGLETON.CurrentSubScene);
    }

    [Fact]
    public void TappedBuyFailsUnpaidWithWaitingShownMeanwhileAndLeavesTheWallet()
    {
        OpenShop();
        CloseOffer();

        Assert.True(Play.Tap("Buy1"));
        Assert.NotNull(GameObject.Find("Waiting"));   // until the store answers, the back key stays in the shop
        Play.Key("Escape");
        Assert.Equal(Shop.SECTION, Core.SINGLETON.CurrentSubScene);
        // After 1.5 s the unanswered purchase has failed. The waiting sign is gone, neither the
        // wallet nor the store balance has changed, and the purchase achievement is not set.
        Play.Wait(1.5f);

        Assert.Null(GameObject.Find("Waiting"));
        Assert.Equal(1000, Player.Wallet);
        Assert.Equal(1000, StoreInventory.GetItemBalance(ShopAssets.SOOT_CURRENCY_ITEM_ID));
        Assert.Equal("1,000", Text("SShop/Wallet"));
        Assert.False(ConfigServer.SINGLETON.LightBoard.SureGetBool(GLOBALS.ACHIEVE_IAP));
    }

    [Fact]
    public void PaidPurchaseAddsThePackToTheShownWalletSetsTheIapAchievementAndStaysAfterARestart()
    {
        OpenShop();
        CloseOffer();
        // Makes the next purchase succeed.
        SoomlaStore.CompleteNextPurchaseForTest();

        Assert.True(Play.Tap("Buy2"));
        Play.Wait(1.2f);

        // 1,000 plus the 50,000 pack gives 51,000.
        Assert.Equal(51000, Player.Wallet);
        Assert.Equal("51,000", Text("SShop/Wallet"));
        string unlocked = null;
        // The callback keeps only the first locked achievement it is given, which must be the bank
        // one.
        AchivementServer.SINGLETON.CheckLockedAchievements(a => unlocked = unlocked ?? a.ID);
        Assert.Equal("ACHIEVE_BANK", unlocked);

        // Saving, then restarting from a copy of the save file, checks that the wallet comes back
        // from disk.
        Player.SaveWalletInDB();
        PlayerPrefs.FilePath = _save + ".2";
        File.Copy(_save, PlayerPrefs.FilePath);
        Play.Start(new[] { Menus.MENU });
        Assert.Equal(51000, Player.Wallet);
    }

    [Fact]
    public void OfferOfTheNoAdsGoodsOpensOneAndAHalfSecondsAfterTheShopAndClosesBack()
    {
        OpenShop();
        // At 1.4 s the offer is absent; at 1.6 s it is shown.
        Play.Wait(1.4f);
        Assert.Null(GameObject.Find(Shop.OFFER));
        Play.Wait(0.2f);

        Assert.NotNull(GameObject.Find(Shop.OFFER));
        Assert.Equal(ShopAssets.SOOT_NOADS_50000_PACK_PRODUCT_ID, GameObject.Find("OfferBuy2").GetComponent<BuyItemOnPress>().ItemID);
        Assert.Equal("+50,000", Text(Shop.OFFER + "/Pack2/Description"));
        Play.Key("Escape");
        Assert.Null(GameObject.Find(Shop.OFFER));
        Assert.Equal(Shop.SECTION, Core.SINGLETON.CurrentSubScene);
    }

    [Fact]
    public void PaidNoAdsGoodGivesItsCreditsAndTheOfferNoLongerOpens()
    {
        OpenShop();
        Play.Wait(1.6f);
        SoomlaStore.CompleteNextPurchaseForTest();
        // OfferBuy1 adds 15,000: 1,000 + 15,000 = 16,000.
        Assert.True(Play.Tap("OfferBuy1"));
        Play.Wait(1.2f);
        Assert.Equal(16000, Player.Wallet);

        Assert.True(Play.Tap("OfferClose"));
        Assert.True(Play.Tap("Back"));
        Play.Wait(1f);
        // Once the no-ads good is bought, reopening the shop and waiting 3 s shows no offer.
        Assert.True(Play.Tap("SHOP"));
        Play.Wait(3f);
        Assert.Null(GameObject.Find(Shop.OFFER));
    }

    [Fact]
    public void TimedIncomeCountsDownInTheShopAndPaysAfterSixtySecondsInTheMenus()
    {
        OpenShop();
        // 1,000 − 800 leaves 200, which is saved, so the income adds to 200.
        Player.DecreaseWallet(800);
        Player.SaveWalletInDB();
        Play.Wait(0.5f);
        Assert.Equal("00:59", Text("SShop/TimeLeft"));

        // At 59.5 s in total nothing has been paid; a second later 100 credits arrive and the
        // shop's wallet text shows 300.
        Play.Wait(59f);
        Assert.Equal(200, Player.Wallet);
        Play.Wait(1f);
        Assert.Equal(300, Player.Wallet);
        Assert.Equal("300", Text("SShop/Wallet"));
    }

    [Fact]
    public void OfflineIncomeIsPaidOnceNotAgainOnTheNextStart()
    {
        Play.Start(new[] { Menus.MENU });
        Play.Wait(0.1f);   // the first run: 1,000 credits
        Player.DecreaseWallet(1000);
        Player.SaveWalletInDB();
        // The saved time stamp is moved 150 s into the past, as if the player had been away.
        ConfigServer.SINGLETON.PersistentBoard["TIME_STAMP"] = P8Core.P8Time.TimeServer.DateTimeToString(DateTime.Now.AddSeconds(-150));

        // 150 s holds two whole minutes at 100 credits each: 0 + 200.
        Play.Start(new[] { Menus.MENU });
        Play.Wait(0.1f);
        Assert.Equal(200, Player.Wallet);   // two minutes away
        // A third start must leave the wallet at 200.
        Play.Start(new[] { Menus.MENU });
        Play.Wait(0.1f);
        Assert.Equal(200, Player.Wallet);
    }

    [Fact]
    public void NoTimedIncomeWhileInALevel()
    {
        Levels.Play("map_102");
        Player.DecreaseWallet(750);   // 250: under the income's 300, enough to play again
        Play.Wait(14f);               // lost: 150
        Assert.True(Play.Tap("Reset"));   // SGame again, loaded through Core
        Play.Wait(61f);               // lost again, and a minute passed
        // Without income the wallet is 250 − 100 − 100 = 50; a minute paid during the level would
        // have made it 150.
        Assert.Equal(50, Player.Wallet);
    }

    [Fact]
    public void FreeItemsVisitOpensItsUrlAndGivesItsCreditsOnce()
    {
        OpenShop();
        CloseOffer();
        Assert.True(Play.Tap("FreeCredits"));
        Play.Wait(0.1f);
        Assert.Equal(0.5f, GameObject.Find("Slider").transform.localScale.x);   // two items: a column
        // Visiting adds 200 credits and records the item as used, so the next opening lists only
        // the video.
        Assert.True(Play.Tap("Visit(Clone)"));

        Assert.Equal(1200, Player.Wallet);
        Assert.Equal(0.5f, GameObject.Find("Slider").transform.localScale.x);   // the video alone: still a column
        // The visit is checked through the engine log, where the OpenURL call is written.
        Assert.Contains("OpenURL: http://studio.example/", _log.ToString());
        Assert.Equal("visit_studio", ConfigServer.SINGLETON.PersistentBoard[GLOBALS.FREE_CREDITS_USED]);
        Assert.True(Play.Tap("FreeCreditsClose"));
        Assert.True(Play.Tap("FreeCredits"));
        Play.Wait(0.1f);
        Assert.NotNull(GameObject.Find("Video(Clone)"));
        Assert.Null(GameObject.Find("Visit(Clone)"));
        Assert.Equal(1200, Player.Wallet);
    }

    [Fact]
    public void RewardedVideoGivesItsCreditsOnceWatchedAndNothingWhenSkipped()
    {
        OpenShop();
        CloseOffer();
        Assert.True(Play.Tap("FreeCredits"));
        Play.Wait(0.1f);
        // The tap itself pays nothing; 1.2 s later 100 credits arrive and the video stays
        // available.
        Assert.True(Play.Tap("Video(Clone)"));
        Assert.Equal(1000, Player.Wallet);

        Play.Wait(1.2f);
        Assert.Equal(1100, Player.Wallet);
        Assert.NotNull(GameObject.Find("Video(Clone)"));

        VungleServer.SkipNextVideoForTest();   // a video closed before its end gives nothing
        Assert.True(Play.Tap("Video(Clone)"));
        Play.Wait(1.2f);
        Assert.Equal(1100, Player.Wallet);
    }

    [Fact]
    public void LoseScreensShopOpensTheShopPopupWhoseCloseReturnsToTheLoseScreen()
    {
        Levels.Play("map_102");
        // 1,000 − 850 leaves 150, from which the loss takes 100.
        Player.DecreaseWallet(850);
        Play.Wait(14f);
        Assert.True(Play.Tap("Shop"));
        Play.Wait(0.2f);
        // The popup is a sub-scene over the lose screen. Closing it makes the lose screen current
        // again, and the Shop button must work a second time.
        Assert.Equal(Shop.POPUP, Core.SINGLETON.CurrentSubScene);
        Assert.Equal("+15,000", Text(Shop.POPUP + "/Packs/Pack1/Description"));

        Assert.True(Play.Tap("Close"));
        Assert.Null(GameObject.Find(Shop.POPUP));
        Assert.Equal(GameGui.LOSE, Core.SINGLETON.CurrentSubScene);
        Assert.True(Play.Tap("Shop"));
        Assert.Equal(Shop.POPUP, Core.SINGLETON.CurrentSubScene);
    }
}
