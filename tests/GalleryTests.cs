/*
 * Tests the gallery, its picture viewer, the NEW mark, achievements, credits and reset by tapping
 * through the menus on saved progress. Saved is the persistent board. Menu writes stars, two gold
 * medals and a not-first-time flag to that board between two starts of the menu scene. The first
 * start creates the fresh session's board, and the second start reads the values as a returning
 * player's.
 */
using System.Linq;
using P8Core;
using UnityEngine;
using Xunit;

/// <summary>The gallery and its viewer, the picture alert, the achievements, the credits roll and the reset, through play's menus.</summary>
[Collection("Engine")]
public class GalleryTests
{
    static ConfigBoard Saved { get { return ConfigServer.SINGLETON.PersistentBoard; } }

    /// <summary>MenuIni with SMainMenu, for a player who has played before and saved these stars.</summary>
    static void Menu(int stars)
    {
        Levels.FreshSave();
        Play.Start(new[] { Menus.MENU });
        Saved.SetBool(GLOBALS.FIRST_TIME_PLAYING, false);
        Saved.SetInt(GLOBALS.TOTAL_STARS, stars);
        Saved.SetInt(GLOBALS.TOTAL_GOLD_MEDALS, 2);
        Play.Start(new[] { Menus.MENU });
        Play.Wait(1f);
    }

    [Fact]
    public void WithThreeStarsTheGalleryUnlocksThePicturesOfUpToThreeStarsAndShowsTheStatistics()
    {
        Menu(3);
        Assert.True(Play.Tap("GALLERY"));
        Play.Wait(2f);
        LockUnlockButtonGallery[] buttons = Object.FindObjectsOfType<LockUnlockButtonGallery>();
        Assert.Equal(16, buttons.Length);
        // Three stars open exactly Ship0 and Ship1 of the 16 pictures; the names are sorted so the
        // check doesn't depend on the order the buttons are found in.
        Assert.Equal(new[] { "Ship0", "Ship1" }, buttons.Where(b => b.UnlockCapsule.activeSelf).Select(b => b.Pic).OrderBy(p => p));
        Assert.Equal("x 6", buttons.Single(b => b.Pic == "Ship2").StarsText.text);
        Assert.Equal("Metal\nShip", buttons.Single(b => b.Pic == "Ship1").NameText.text);
        ShowingStatistics statistics = Object.FindObjectsOfType<ShowingStatistics>()[0];
        // The medals text shows the 2 gold medals that Menu saved.
        Assert.Equal(new[] { "3", "2" }, new[] { statistics.StarsText.text, statistics.MedalsText.text });
    }

    [Fact]
    public void TheNewMarkShowsOnTheMainMenuUntilTheNewPicturesAreViewed()
    {
        Menu(3);
        Assert.True(Object.FindObjectsOfType<NewPicAlert>()[0].ObjectNEW.activeSelf);
        Play.Tap("GALLERY");
        Play.Wait(2f);
        // Ship2 is locked, so either the tap misses or no viewer opens.
        Assert.False(Play.Tap("Ship2") && GameObject.Find(Gallery.VIEWER) != null);   // locked
        Play.Tap("Ship1");
        Play.Wait(1f);
        // Opening Ship1 puts its picture clone under the viewer's Picture object.
        Assert.Equal("Picture", GameObject.Find("Ship1(Clone)").transform.parent.name);
        Play.Tap("Close");
        Play.Wait(1f);
        Assert.Null(GameObject.Find(Gallery.VIEWER));
        Play.Tap("Ship0");
        Play.Wait(1f);
        Play.Key("Escape");
        Play.Tap("Back");
        Play.Wait(2f);
        // With both unlocked pictures viewed, the NEW mark is off when the main menu comes back.
        Assert.False(Object.FindObjectsOfType<NewPicAlert>()[0].ObjectNEW.activeSelf);
    }

    [Fact]
    public void TheMenusSaveTheAchievementsOfAShipWhoseMapsHaveAllTheirStarsButNotAllGold()
    {
        Menu(0);
        foreach (string map in LevelServer.SINGLETON.MapsInShip(1))
            Saved[map] = (map == "map_105" ? "MEDAL_SILVER" : "MEDAL_GOLD") + ", 5, True";
        Play.Start(new[] { Menus.MENU });
        Play.Wait(1f);
        // The saved list holds only Ship1's stars achievement.
        Assert.Equal("ACHIEVE_STARS_Ship1", Saved[GLOBALS.UNLOCKED_ACHIVEMENTS]);
    }

    [Fact]
    public void TheCreditsRollIsSkippedByATapThenSkipButtonAndWatchedToItsEndItUnlocksItsAchievementOnTheMainMenu()
    {
        Menu(3);
        Play.Tap("Credits");
        Play.Wait(1f);
        // SkipButton takes a tap only after Skip has been tapped.
        Assert.False(Play.Tap("SkipButton"));
        Play.Tap("Skip");
        Assert.True(Play.Tap("SkipButton"));
        Play.Wait(1f);
        Assert.Equal(Menus.MENU, Core.SINGLETON.CurrentScene);
        // A skipped roll unlocks nothing.
        Assert.Equal("", Saved[GLOBALS.UNLOCKED_ACHIVEMENTS]);

        Play.Wait(1f);
        Play.Tap("Credits");
        // After 62 seconds the roll has reached its end: of the 12 sheets only index 11 is active,
        // and the credits achievement is saved.
        Play.Wait(62f);
        ScriptingCredits credits = Object.FindObjectsOfType<ScriptingCredits>()[0];
        Assert.Equal(new[] { 11 }, Enumerable.Range(0, 12).Where(i => credits.SheetArray[i].activeSelf));
        Assert.Equal("ACHIEVE_CREDITS", Saved[GLOBALS.UNLOCKED_ACHIVEMENTS]);
        // The roll then returns to the main menu on its own within ten more seconds.
        Play.Wait(10f);
        Assert.Equal(Menus.MENU, Core.SINGLETON.CurrentScene);
        Assert.NotNull(GameObject.Find(Menus.MAIN));
    }

    [Fact]
    public void TheResetEmptiesTheProgressAndGoesBackToTheMainMenuAsAFirstRun()
    {
        Menu(3);
        PlayerSoot player = PlayersServer.SINGLETON.Player0;
        player.IncreaseWallet(500);
        // 500 more credits are saved and map_101 is unlocked, so the reset has progress to clear.
        player.SaveWalletInDB();
        LevelServer.SINGLETON.UnlockMap("map_101");
        Play.Tap("GALLERY");
        Play.Wait(2f);
        Play.Tap("Reset");
        // The reset acts on the tap itself: total stars emptied, map_101 locked again, map_100
        // still open.
        Assert.Equal("", Saved[GLOBALS.TOTAL_STARS]);
        Assert.True(LevelServer.SINGLETON.IsLocked("map_101"));
        Assert.False(LevelServer.SINGLETON.IsLocked("map_100"));
        Assert.Equal("Ship1", ConfigServer.SINGLETON.LightBoard[GLOBALS.CURRENT_SHIP]);   // the session's starting values stay
        Play.Wait(1f);
        Assert.NotNull(GameObject.Find(Menus.MAIN));   // a first run again: the starting credits, no gallery
        // The wallet holds 1000 again, though 500 more had been saved before the reset.
        Assert.Equal(1000, player.Wallet);
        Assert.Null(GameObject.Find("GALLERY"));
        Assert.Null(GameObject.Find(Gallery.SECTION));
    }
}
