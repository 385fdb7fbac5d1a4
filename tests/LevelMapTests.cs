/*
 * Plays through the SKing level map from a fresh save with Play's taps, swipes and waits. It
 * checks the level buttons, the focus marker, the preview, the lift, the rate prompt and the
 * picture alert. The helpers find a map's level button by its map name, the focus marker's clone
 * and the preview's Info component. The waits before each tap let transitions finish.
 */
using System.Linq;
using P8Core;
using UnityEngine;
using Xunit;

/// <summary>The level map SKing through play's scenes: its level buttons, the preview, back from a level, the lift, the notifications.</summary>
[Collection("Engine")]
public class LevelMapTests
{
    static LockUnlockButtonLevel Button(string map) { return GameObject.Find(map).GetComponent<LockUnlockButtonLevel>(); }

    static GameObject Target() { return GameObject.Find("Target(Clone)"); }

    static GetStoredMapInfo Preview() { return GameObject.Find(LevelMap.PREVIEW).transform.Find("Info").GetComponent<GetStoredMapInfo>(); }

    [Fact]
    public void ThePlayButtonOfTheMainMenuReachesTheMapWithTheFirstMapOpenAndBackReturns()
    {
        Levels.FreshSave();
        Play.Start(new[] { Menus.MENU });
        Play.Wait(Play.Step);
        Play.Tap("PlayButton");
        Play.Wait(14f);   // the take-off, the first run's intro, the lift coming down, the first picture's alert
        Play.Tap("Close");
        Assert.Equal(Menus.KING, Core.SINGLETON.CurrentScene);
        Assert.Equal("Ship1(Clone)", GameObject.Find("Ships").transform.GetChild(0).name);
        Assert.False(Button("map_100").Locked);
        Assert.True(Button("map_101").Locked);
        // A locked button shows the lock frame on its sprite.
        Assert.Equal("Button_Square_Lock.png", Button("map_101")._sprite.CurrentFrame);
        Assert.Equal("1,000", GameObject.Find("Wallet").GetComponent<TextMesh>().text);

        Play.Tap("Back");
        Play.Wait(Play.Step);
        Assert.Equal(Menus.MENU, Application.loadedLevelName);
        Assert.NotNull(GameObject.Find(Menus.MAIN));
        Play.Tap("PlayButton");   // no longer the first run: straight to the map, no intro
        Play.Wait(2.5f);
        Assert.Equal(Menus.KING, Core.SINGLETON.CurrentScene);
    }

    [Fact]
    public void AfterAWinExitShowsTheMedalAndSealTheNextMapOpenAndTheFocusMovesOnThePreviewShowsTheRecord()
    {
        Levels.FreshSave();
        Levels.Play("map_100");
        Play.Wait(3f);
        // Swiping east wins map_100, and eight seconds reach the end screen with its Exit button.
        Play.Swipe("E");
        Play.Wait(8f);
        Assert.True(Play.Tap("Exit"));
        Play.Wait(Play.Step);
        Assert.Equal(Menus.KING, Application.loadedLevelName);
        LoadInfoToLevelButton won = GameObject.Find("map_100").GetComponent<LoadInfoToLevelButton>();
        Assert.True(won.MedalDisplay.activeSelf);
        // The medal shown is gold.
        Assert.Equal("medal_gold", won.MedalDisplay.GetComponent<Renderer>().material.name);
        Assert.True(won.SealDisplay.activeSelf);
        Assert.False(Button("map_101").Locked);
        // The focus marker first sits at (0,1,1) from the button of the map played last, and two
        // seconds later it has moved to the newly opened map_101.
        Assert.Equal(won.transform.position + new Vector3(0, 1, 1), Target().transform.position);   // the map played last
        Play.Wait(2f);
        Assert.Equal(GameObject.Find("map_101").transform.position + new Vector3(0, 1, 1), Target().transform.position);

        Play.Tap("map_100");
        Play.Wait(1f);
        // The saved entry is split on ", ". Element 1 is the record in whole seconds, which the
        // preview formats and the game receives.
        string[] saved = ConfigServer.SINGLETON.PersistentBoard["map_100"].Split(new[] { ", " }, System.StringSplitOptions.None);
        Assert.Equal("medal_gold.png", Preview().Medal.GetComponent<SpriteComponent>().CurrentFrame);
        Assert.Equal(UTILS.FormatSeconds(int.Parse(saved[1])), Preview().Record.text);
        Assert.True(Preview().Star.activeSelf);
        Assert.True(Play.Tap("PlayButton"));
        Play.Wait(1.1f);
        Assert.Equal(Scenes.GAME, Application.loadedLevelName);
        // Starting the map from the preview hands the saved record to the game through
        // LEVEL_RECORD.
        Assert.Equal(saved[1], ConfigServer.SINGLETON.LightBoard[GLOBALS.LEVEL_RECORD]);
    }

    [Fact]
    public void TheLiftGoesToTheSecondShipWhoseFirstMapWantsGoldMedalsAndBack()
    {
        Levels.FreshSave();
        Play.Start(new[] { Menus.KING });
        // map_200 is unlocked after the map scene starts, before the lift is used.
        LevelServer.SINGLETON.UnlockMap("map_200");
        Play.Wait(6f);
        Play.Tap("Close");   // the first picture's alert
        Play.Tap("LiftButton");
        Assert.True(Play.Tap("Up"));
        Play.Wait(10f);
        Assert.Equal("Ship2", ConfigServer.SINGLETON.LightBoard[GLOBALS.CURRENT_SHIP]);
        Assert.Null(GameObject.Find("map_100"));
        Play.Tap("map_200");
        Play.Wait(1f);
        // map_200 previews as NOT AVAILABLE, with its play button hidden.
        Assert.Equal("NOT AVAILABLE", Preview().Record.text);
        Assert.False(Preview().PlayButton.activeSelf);

        Play.Tap("Close");
        Play.Tap("LiftButton");
        Assert.True(Play.Tap("Down"));
        Play.Wait(10f);
        Assert.Equal("Ship1", ConfigServer.SINGLETON.LightBoard[GLOBALS.CURRENT_SHIP]);
        Assert.NotNull(GameObject.Find("map_100"));
    }

    [Fact]
    public void BackFromTheLastMapOfAShipTheRatePromptOpensAndAStarClosesIt()
    {
        Levels.FreshSave();
        Levels.Play("map_109");
        // The map runs 50 seconds with no input before Exit is tapped.
        Play.Wait(50f);
        Assert.True(Play.Tap("Exit"));
        Play.Wait(1.1f);
        Assert.Equal(LevelMap.RATE, Core.SINGLETON.CurrentSubScene);
        // The rate prompt opens as a subscene over the map, and the last two scenes traced are the
        // game and then the map.
        Assert.Equal(new[] { Scenes.GAME, Menus.KING }, Core.SINGLETON.TraceScenesQueue.Skip(Core.SINGLETON.TraceScenesQueue.Count - 2));
        // A tap on a star closes the prompt.
        Play.Tap("Star2");
        Play.Wait(1.1f);
        Assert.Null(GameObject.Find(LevelMap.RATE));
    }

    [Fact]
    public void WithTheStarsOfANewPictureTheMapOpensThePictureAlertShowingIt()
    {
        Levels.FreshSave();
        Play.Start(new[] { Menus.KING });
        // Setting 3 stars after the map starts is enough for it to open Ship1's alert within three
        // seconds.
        ConfigServer.SINGLETON.PersistentBoard.SetInt(GLOBALS.TOTAL_STARS, 3);
        Play.Wait(3f);
        Assert.Equal("Ship1", ConfigServer.SINGLETON.LightBoard[GLOBALS.NEW_PIC_ALERT]);
        Assert.Equal("Ship1(Clone)", GameObject.Find(Gallery.PIC_ALERT).transform.Find("Picture").GetChild(0).name);
        // Showing the alert clears the picture's new flag.
        Assert.False(GalleryServer.SINGLETON.GetPicFromString("Ship1").IsNew);
        Play.Tap("Close");
        Play.Wait(1f);
        Assert.Null(GameObject.Find(Gallery.PIC_ALERT));
    }
}
