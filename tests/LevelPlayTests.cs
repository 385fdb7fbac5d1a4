/*
 * Each test starts a map from a fresh save through the real menus, drives it with Play's swipes,
 * taps, keys and timed waits, and then checks the singletons and scene objects the level creates.
 * The waits move the game forward, so every assertion depends on how long the wait before it is. A
 * swipe is followed by a wait long enough for the move to finish before positions, wallets or
 * states are read. After "P", the arrow keys steer the thief, so thief routes are written as arrow
 * presses. The class belongs to the "Engine" collection, so xUnit does not run it in parallel with
 * the other engine test classes.
 */
using System.Linq;
using P8Core;
using P8Core.P8GUI;
using P8Core.P8Time;
using UnityEngine;
using Xunit;

/// <summary>Level play through play's scenes: items, tutorials, thieves' vacuums, knock-out, the pet source, Escape, fuel.</summary>
[Collection("Engine")]
public class LevelPlayTests
{
    /// <summary>
    /// The fresh save comes first, so credits, unlocked maps and tutorial flags are those of a
    /// first run.
    /// </summary>
    static void StartLevel(string map)
    {
        Levels.FreshSave();
        Levels.Play(map);
    }

    /// <summary>The map's ITEM_BOX percentages (read with the map, before the HUD) set so the box gives that item.</summary>
    static void BoxGives(string itemID)
    {
        // The first wait lets the map be read, so its percentages exist before they are
        // overwritten. Every shop item's entry is then written, "100" for the chosen item and "0"
        // for each other, and the second wait lets the level go on with those values.
        Play.Wait(1f);
        foreach (Item item in ItemShopServer.SINGLETON.ItemsPrefabs)
            ConfigServer.SINGLETON.LightBoard[item.itemID] = item.itemID == itemID ? "100" : "0";
        Play.Wait(2f);
    }

    /// <summary>
    /// Soot is player zero's avatar; Thief is the first avatar that is not a player, and First
    /// throws if the map has none.
    /// </summary>
    static Avatar Soot { get { return AvatarManager.SINGLETON.Player0; } }
    static Avatar Thief { get { return AvatarManager.SINGLETON.AvatarsInGame.First(a => !a.IsPlayer); } }
    static bool Paused { get { return TimeServer.SINGLETON.IsGamePaused; } }

    [Fact]
    public void TheBoxGivesTheBreakerItsAlertNamesItItSlowsTheThiefForItsTimeAndTheShopThenSellsIt()
    {
        StartLevel("map_103");
        BoxGives("soot_item_breaker");
        PlayerSoot player = Soot.Player;
        Play.Swipe("N");                                   // over the box at 0,3
        Play.Wait(1f);
        ItemInventoryBox inventory = Object.FindObjectsOfType<ItemInventoryBox>()[0];
        Assert.False(inventory.GetComponent<P8Button>().enabled);   // spinning
        // The extra 2.5 s lets the spin end; the alert then names the item and keeps the game
        // paused until Close is tapped.
        Play.Wait(2.5f);
        Assert.Equal("soot_item_breaker", player.CurrentItemAtInventory.itemID);
        Assert.Equal("item_frosthene.png", inventory.Icon.CurrentFrame);
        Assert.Equal("Breaker", GameObject.Find("Name").GetComponent<TextMesh>().text);
        Assert.True(Paused);
        Play.Tap("Close");
        Assert.False(Paused);

        Play.Tap("ItemBox");
        // Using the breaker doubles the thief's step time: 0.5 s while the effect lasts, 0.25 s
        // once the 5.2 s wait has passed, and the item has left the inventory.
        Assert.Equal(0.5f, Thief.GridController.TimeToGo, 3);
        Assert.True(Object.FindObjectsOfType<FreezeEffect>()[0].gameObject.activeInHierarchy);
        Play.Wait(5.2f);
        Assert.Equal(0.25f, Thief.GridController.TimeToGo, 3);
        Assert.Null(player.CurrentItemAtInventory);

        // With the inventory empty, the shop box offers the breaker at 100 credits; buying takes
        // exactly that from the wallet and puts the item back in the inventory.
        int wallet = player.Wallet;
        Assert.Equal("100", GameObject.Find("Price").GetComponent<TextMesh>().text);
        Play.Tap("ShopBox");
        Assert.Equal(wallet - 100, player.Wallet);
        Assert.Equal("soot_item_breaker", player.CurrentItemAtInventory.itemID);
    }

    [Fact]
    public void TheCompassSlowsTheClockForAllButSootUntilItsTimeEndsAndEscapeClosesTheAlert()
    {
        StartLevel("map_103");
        BoxGives("soot_item_compass");
        Play.Swipe("N");
        // After 4 s the box has spun and its alert is up; Escape must close it and unpause the
        // game.
        Play.Wait(4f);
        Play.Key("Escape");                                // the alert window's way out
        Assert.Null(GameObject.Find(GameGui.ALERT));
        Assert.False(Paused);

        // Soot's normal step time is kept for comparison; at a time scale of 0.1 his step becomes
        // a tenth of it, so only the rest of the level slows.
        float sootStep = Soot.GridController.TimeToGo;
        GR_TimerCondition clock = Object.FindObjectsOfType<GR_TimerCondition>()[0];
        Play.Tap("ItemBox");
        // The clock's time left is read when the compass is used; over the next 10 s wait the
        // range expects it to drop by about 10 × 0.1 = 1 s.
        float left = clock.TimeLeft;
        Play.Wait(10f);
        Assert.Equal(0.1f, Time.timeScale, 3);
        Assert.Equal(sootStep * 0.1f, Soot.GridController.TimeToGo, 4);
        Assert.InRange(left - clock.TimeLeft, 0.9f, 1.1f);
        // By 21 s after use the effect is over: the time scale is back to 1 and Soot's step
        // matches the value kept above.
        Play.Wait(11f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(sootStep, Soot.GridController.TimeToGo, 4);
    }

    [Fact]
    public void TheMapsTutorialsShowOneAtATimeAndTheirFlagsAreUsedUp()
    {
        StartLevel("map_100");
        Play.Wait(3f);
        // The two tutorial objects are looked up by name in the first TutorialManaging found, and
        // First throws if either is missing.
        GameObject[] tutorials = Object.FindObjectsOfType<TutorialManaging>()[0].Tutorials;
        GameObject swipe = tutorials.First(t => t.name == "SWIPE_TUTORIAL"), paint = tutorials.First(t => t.name == "M_PALL_TUTORIAL");
        // Assert.Equal on a sequence checks that the swipe tutorial is the only active one; its
        // flag already reads false while it is showing.
        Assert.Equal(new[] { swipe }, tutorials.Where(t => t.activeSelf));
        Assert.False(ConfigServer.SINGLETON.LightBoard.SureGetBool("SWIPE_TUTORIAL"));

        // Tapping the swipe pad hides it, so after 1.2 s none is active; 1.5 s later
        // M_PALL_TUTORIAL is the only one shown.
        Play.Tap("SwipePad");
        Play.Wait(1.2f);
        Assert.DoesNotContain(tutorials, t => t.activeSelf);
        Play.Wait(1.5f);
        Assert.Equal(new[] { paint }, tutorials.Where(t => t.activeSelf));
    }

    [Fact]
    public void Map104IsWonByTakingTheThiefsOwnVacuumWithoutAnyRobbery()
    {
        StartLevel("map_104");
        Play.Wait(3f);
        // The thief starts out carrying its own vacuum.
        Assert.True(Thief.HasPet);
        Play.Key("P");
        Play.Key("LeftArrow");                             // the thief to 4,6, its vacuum behind at 5,6
        Play.Wait(2f);
        // Four swipes, each given 3 s to finish, take Soot onto the thief's vacuum. The win must
        // come with one catch counted and no robbery.
        foreach (string way in new[] { "N", "E", "N", "W" }) { Play.Swipe(way); Play.Wait(3f); }
        Assert.True(Object.FindObjectsOfType<GS_Win>()[0].Active);
        Assert.Equal(1, Soot.EnemiesKilled);
        Assert.Equal(0, Soot.TimesPetRobbed);
    }

    [Fact]
    public void MoreCatchesThanAskedStillWinTheCatchMissions()
    {
        // Each map name is passed as the assertion message, so a failure names the map that did
        // not win.
        foreach (string map in new[] { "map_104", "map_106", "map_107", "map_109" })   // catch, clean-and-catch, survive-and-catch, catch-and-clean-at-the-end
        {
            StartLevel(map);
            Play.Wait(2.5f);
            Soot.EnemiesKilled = 2;                        // two vacuums caught in one frame, where one is asked
            // Every non-null tile is cleaned by Soot, which meets the missions that also need a
            // clean floor.
            foreach (TileColor tile in Grid.SINGLETON.Tiles) if (tile != null) tile.Clean(Soot);
            // map_109 checks at the end, so it waits 41 s; for the others 0.2 s is enough for the
            // win to register.
            Play.Wait(map == "map_109" ? 41f : 0.2f);
            Assert.True(Object.FindObjectsOfType<GS_Win>()[0].Active, map);
        }
    }

    [Fact]
    public void SootTouchingAThiefsVacuumWhileTheThiefTeleportsIsKnockedOut()
    {
        StartLevel("map_104");
        Play.Wait(3f);
        Play.Swipe("N"); Play.Wait(2f);
        Play.Swipe("E"); Play.Wait(3f);                   // through the portal to 6,0
        Play.Swipe("N"); Play.Wait(Play.Step); Play.Tap("SwipePad"); Play.Wait(1f);   // 6,1
        Play.Key("P"); Play.Key("LeftArrow"); Play.Wait(1.5f);
        Play.Key("DownArrow"); Play.Wait(1.2f);            // the thief into the portal at 4,0, its vacuum at 4,1
        // Soot heads west into the vacuum while the thief is in the portal. Half a second later he
        // must be knocked out, with his SliderPacman disabled and no catch counted.
        Play.Swipe("W");
        Play.Wait(0.5f);
        Assert.True(Soot.KnuckeableCached.IsKnockedOut);
        Assert.False(Soot.GetComponent<SliderPacman>().enabled);
        Assert.Equal(0, Soot.EnemiesKilled);
        // Five seconds later the knock-out has ended and the slider is enabled again.
        Play.Wait(5f);
        Assert.False(Soot.KnuckeableCached.IsKnockedOut);
        Assert.True(Soot.GetComponent<SliderPacman>().enabled);
    }

    [Fact]
    public void AnExitOnlyPortalStaysSoAfterSootComesOutOfIt()
    {
        StartLevel("map_104");
        Play.Wait(3f);
        Play.Key("P");                                     // the thief stays, driven by the keys
        // The portal is picked by its GridSetter position 4,0; First throws if no portal sits
        // there.
        Portal exit = Object.FindObjectsOfType<Portal>().First(p => p.GetComponent<GridSetter>().CurrentPosition == new Vector2(4, 0));
        exit.Type = Portal.PortalType.OUT;
        Play.Swipe("N"); Play.Wait(2f);
        Play.Swipe("E"); Play.Wait(3f);                   // in at 2,6, out at 4,0, on to 6,0
        Play.Swipe("W"); Play.Wait(2f);                   // back over the exit: it takes nobody in
        // Soot stops on the exit's cell instead of being taken through, and the OUT type set above
        // is unchanged after he came out of it.
        Assert.Equal(new Vector2(4, 0), Soot.GridController.CurrentGridPosition);
        Assert.Equal(Portal.PortalType.OUT, exit.Type);
    }

    [Fact]
    public void ARobbedSootGetsAFreeVacuumFromTheSourceWhenTheThiefStaysOnTheCell()
    {
        StartLevel("map_104");
        Play.Wait(3f);
        Pet own = Thief.Pet;                               // a thief without a vacuum, free to take one
        // The thief's vacuum is released and handed back to the source manager, leaving the thief
        // free to rob.
        Thief.mFreePet(own);
        PetSourcesManager.SINGLETON.SacrifePet(own);
        Play.Swipe("N"); Play.Wait(2f);                    // Soot 0,6, his vacuum 0,5
        Play.Key("P"); Play.Key("LeftArrow"); Play.Wait(2f);
        Play.Key("DownArrow"); Play.Wait(3f);              // through the portal to the left half
        Play.Key("LeftArrow"); Play.Wait(2f);
        Play.Key("UpArrow"); Play.Wait(3f);                // onto the vacuum at 0,5: robbed, and he stays
        Assert.Equal(1, Soot.TimesPetRobbed);
        // Single throws unless exactly one pet is playing: the one the source gave after the
        // robbery, which has no owner yet.
        Pet fresh = PetSourcesManager.SINGLETON.PetsPlaying.Single();
        Assert.Null(fresh.AvatarOwner);
        Assert.True(Thief.NoPet);

        Play.Key("RightArrow"); Play.Wait(1f);
        // Stepping onto the source gives that pet to Soot and turns the source's sprite off; a pet
        // taken this way does not count as a catch.
        Play.Swipe("S"); Play.Wait(3f);                    // Soot onto the source
        Assert.Same(Soot, fresh.AvatarOwner);
        Assert.Equal("pet_source_off.png", Object.FindObjectsOfType<PetSource>()[0].SpriteComponent.CurrentFrame);
        Assert.Equal(0, Soot.EnemiesKilled);
    }

    /// <summary>
    /// mLose is private and nothing here calls it, so Count grows only when the method is invoked
    /// by name on the object the component is added to.
    /// </summary>
    class LoseCount : MonoBehaviour { public int Count; void mLose() { Count++; } }

    [Fact]
    public void WithoutHisVacuumSootLosesOnceWhenTheCountdownOfItsRealLengthEnds()
    {
        StartLevel("map_101");
        Play.Wait(3f);
        Object.FindObjectsOfType<RecoverPetCountdown>()[0].RealLength = 7;   // 5 digits of 1.4 s, then the loss
        // The counter sits on GameStateManager, so a repeated loss would show up as a count above
        // one.
        LoseCount lose = GameObject.Find("GameStateManager").AddComponent<LoseCount>();
        Play.Swipe("E"); Play.Wait(2f);                    // off the pet source, to 4,0
        Pet own = Soot.Pet;
        Soot.mFreePet(own);
        PetSourcesManager.SINGLETON.SacrifePet(own);
        // 7.5 s after the pet is given up the loss has not yet come; by 9 s it has, and it has
        // happened only once.
        Play.Wait(7.5f);
        Assert.False(Object.FindObjectsOfType<GS_Lose>()[0].Active);
        Play.Wait(1.5f);
        Assert.True(Object.FindObjectsOfType<GS_Lose>()[0].Active);
        Assert.Equal(1, lose.Count);
    }

    [Fact]
    public void EscapeOnTheLoseScreenGoesTheWayOfItsExitButton()
    {
        StartLevel("map_102");
        // 14 s is enough for map_102's time to run out and its lose screen to open.
        Play.Wait(14f);
        Assert.NotNull(GameObject.Find(GameGui.LOSE));
        // Escape must do what the exit button does: unpause the game and return to the SKing
        // scene.
        Play.Key("Escape");
        Assert.False(Paused);
        Assert.Equal("SKing", Core.SINGLETON.CurrentScene);
    }

    [Fact]
    public void TheFuelBarShrinksATileAStepAndWarnsBelowATenth()
    {
        StartLevel("map_106");
        Play.Wait(3f);
        // The test takes the bar's x scale to be 6 at full fuel, so each of the 40 tiles removes
        // 6/40 of it.
        ProgressBarController fuel = Object.FindObjectsOfType<ProgressBarController>()[0];
        Play.Swipe("E"); Play.Wait(2f);                    // 6 of the 40 tiles
        // After 6 tiles, 34 of 40 are left: 6 × 34 / 40 = 5.1, still above a tenth, so there is no
        // alert.
        Assert.Equal(6f * 34 / 40, fuel.Bar.transform.localScale.x, 3);
        Assert.False(fuel.AlertText.activeSelf);
        // Seven more swipes leave 2 of 40 tiles: 6 × 2 / 40 = 0.3, a twentieth of the bar, so the
        // alert text and the no-energy icon both show.
        foreach (string way in new[] { "N", "W", "S", "E", "N", "W", "S" }) { Play.Swipe(way); Play.Wait(2f); }
        Assert.Equal(6f * 2 / 40, fuel.Bar.transform.localScale.x, 3);
        Assert.True(fuel.AlertText.activeSelf);
        Assert.True(fuel.NoEnergyIcon.activeSelf);
    }
}
