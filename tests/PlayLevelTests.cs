/*
 * Plays shipped maps through the menus and checks what a player would meet. A win by swipes saves
 * a gold record and unlocks the next map, a loss on time costs credits, and the countdown runs at
 * the pace set for it. The record test copies the save file and starts again from the copy to
 * check what a later run reads.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Shipped maps reached from the level map and played through play's scenes (SGame and its sub-scenes), by swipes and time.</summary>
[Collection("Engine")]
public class PlayLevelTests
{
    /// <summary>
    /// Returns the first object of type T in the scene; indexing throws if there is none.
    /// </summary>
    static T Find<T>() where T : Object { return Object.FindObjectsOfType<T>()[0]; }

    [Fact]
    public void Map101IsWonBySwipesThePetCleansTheTilesAndTheRecordIsKeptForTheNextRun()
    {
        string save = Levels.FreshSave();
        Levels.Play("map_101");
        Play.Wait(3f);
        Avatar soot = AvatarManager.SINGLETON.Player0;
        Assert.True(soot.HasPet);
        int credits = soot.Player.Wallet;

        Play.Swipe("E");
        Play.Wait(2f);
        Assert.Equal(new Vector2(4, 0), soot.GridController.CurrentGridPosition);   // the wall at 5,0 stops him
        Assert.Equal(TileColor.TileStatus.CLEAN, Grid.SINGLETON.Tiles[3, 0].State);
        Assert.True(soot.Player.Wallet > credits);
        Assert.False(Find<GS_Win>().Active);

        Play.Swipe("N");
        Play.Wait(8f);
        Assert.True(Find<GS_Win>().Active);
        Assert.True(Grid.SINGLETON.CleanPercent >= 0.9f);
        Assert.NotNull(GameObject.Find("SGameWin"));
        // The map's record splits on ", " into three fields. The first and third are checked here;
        // the middle one must come back as the level record on the next run.
        string[] saved = ConfigServer.SINGLETON.PersistentBoard["map_101"].Split(new[] { ", " }, System.StringSplitOptions.None);
        Assert.Equal(new[] { "MEDAL_GOLD", "True" }, new[] { saved[0], saved[2] });   // gold, never robbed
        Assert.InRange(int.Parse(saved[1]), 1, 8);
        Assert.False(LevelServer.SINGLETON.IsLocked("map_102"));

        // The next run reads a copy of this save under a new file name, so the record and the
        // finished flag must already be in the file.
        PlayerPrefs.FilePath = save + ".2";
        File.Copy(save, PlayerPrefs.FilePath);
        Levels.Play("map_101");
        Assert.Equal(saved[1], ConfigServer.SINGLETON.LightBoard[GLOBALS.LEVEL_RECORD]);
        Assert.True(LevelServer.SINGLETON.HasBeenFinished("map_101"));
    }

    [Fact]
    public void Map102IsLostWhenItsTimeRunsOutWithTheFloorDirtyAndTheLossCostsCredits()
    {
        Levels.FreshSave();
        Levels.Play("map_102");
        Play.Wait(3f);
        int credits = AvatarManager.SINGLETON.Player0.Player.Wallet;
        Play.Wait(8f);
        Assert.False(Find<GS_Lose>().Active);

        Play.Wait(3f);
        Assert.True(Find<GS_Lose>().Active);
        Assert.True(Grid.SINGLETON.CleanPercent < 0.9f);
        Assert.NotNull(GameObject.Find("SGameLose"));
        // The loss takes 100 credits from the wallet that was read at 3 s.
        Assert.Equal(credits - 100, AvatarManager.SINGLETON.Player0.Player.Wallet);
        Assert.Equal("", ConfigServer.SINGLETON.PersistentBoard["map_102"]);
    }

    [Fact]
    public void Map102sCountdownTimesItsTenDigitsByItsRealLength()
    {
        Levels.FreshSave();
        Levels.Play("map_102");
        while (Object.FindObjectsOfType<CountdownManager>().Length == 0) Play.Wait(Play.Step);
        Find<CountdownManager>().InitCountTime = 15;   // from the start of the 10 s: a digit each 1.5 s
        TextMesh digit = Find<TenToOneCounter>().CountdownText;
        // 2.2 s falls between 1.5 and 3 s, so exactly one 1.5 s step has passed since the
        // override.
        Play.Wait(2.2f);
        Assert.Equal("8", digit.text);
    }
}
