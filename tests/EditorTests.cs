/*
 * Drives the level editor and the graph viewer through Play's taps, typed fields and GUI buttons,
 * then checks the map files they write and the levels those maps become. Editor starts a fresh
 * save in SEditor, and NewGrid adds an empty square grid to it. Each test that saves runs inside
 * WithMapSaved, so the shipped map text is written back even when an assertion throws. Map files
 * are read and written directly under Resources.Root/Maps.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level editor (play SEditor) and the level graph viewer (play SGraph) through play's scenes.</summary>
[Collection("Engine")]
public class EditorTests
{
    static string MapFile(string map) { return Path.Combine(Resources.Root, "Maps", map + ".txt"); }

    static void Editor()
    {
        Levels.FreshSave();
        Play.Start(new[] { "SEditor" });
        // The short wait lets the editor scene start before any field is typed.
        Play.Wait(0.1f);
    }

    /// <summary>The editor with a new grid of size x size tiles.</summary>
    static void NewGrid(string size)
    {
        Editor();
        Play.Type("Rows", size);
        Play.Type("Colls", size);
        Play.Gui("Create grid");
    }

    /// <summary>Runs the test with a map of that name saved by the editor, then puts the shipped one back.</summary>
    static void WithMapSaved(string map, System.Action test)
    {
        // The shipped text is read before the test runs, so a missing map file throws here and the
        // test body never runs.
        string shipped = File.ReadAllText(MapFile(map));
        try { test(); }
        finally { File.WriteAllText(MapFile(map), shipped); }
    }

    [Fact]
    public void AMapMadeInTheEditorIsSavedLoadsBackAndPlaysAsALevel()
    {
        WithMapSaved("map_100", () =>
        {
            NewGrid("5");
            // Each pair selects a tool or entity picture and then the tile it goes on: a wall at
            // 2:2, the pet source at 0:0 with its wall at 0:1, and added dirt along 1:0 to 4:0.
            foreach (string tap in new[] { "wall.png", "tile:2:2", "pet_source_on.png", "tile:0:0", "pet_source_wall.png", "tile:0:1",
                                           "tool_dirt_add.png", "tile:1:0", "tile:2:0", "tile:3:0", "tile:4:0" })
                Assert.True(Play.Tap(tap));
            Play.Gui("GS_PaintAll");
            Play.Gui("GR_TimerCondition");
            Play.Gui("GR_GasolineCondition");
            Play.Gui("soot_item_compass");
            GameEditor editor = Object.FindObjectsOfType<GameEditor>()[0];
            // The pet count is set on the field directly, with no GUI step; the reload below
            // checks that it comes back as 2.
            editor._maxPets = 2;
            Play.Type("File", "map_100");
            Play.Gui("Save Scene");
            // The two conditions switched on are saved with parameter values the test never typed:
            // time 60 and tiles 40.
            Assert.Contains("SCRIPTS : GR_TimerCondition {time=60; }, GR_GasolineCondition {tiles=40; }", File.ReadAllLines(MapFile("map_100")));

            Editor();
            Play.Type("File", "map_100");
            Play.Gui("Load Scene");
            Play.Wait(0.1f);
            Assert.Equal(2, Object.FindObjectsOfType<GameEditor>()[0]._maxPets);
            Assert.Equal("WALL", GameObject.Find("tile:2:2").GetComponent<TileInfo>().ToolName);
            // Tile 0:0 carries both the avatar and the pet source, though only the pet source was
            // placed there.
            Assert.Equal("AVATAR, PET_SOURCE", GameObject.Find("tile:0:0").GetComponent<TileInfo>().EntityName);
            Assert.Equal(-1, GameObject.Find("tile:4:0").GetComponent<TileInfo>().Dirty);
            // Four toggles read True, one for each of the four switched on before saving.
            Assert.Equal(4, GUI.Drawn.Count(c => c.StartsWith("toggle: ") && c.EndsWith("= True")));
            Play.Type("File", "nosuchmap");   // as a file dialog closed without a choice: nothing changes
            Play.Gui("Load Scene");
            Play.Wait(0.1f);
            Assert.Equal(4, GUI.Drawn.Count(c => c.StartsWith("toggle: ") && c.EndsWith("= True")));

            // Playing the saved map checks that each editor choice reaches the game: the pet, the
            // dirt at 2,0, both conditions on the grid and the compass item at 50 on the light
            // board.
            Levels.Play("map_100");
            Play.Wait(3f);
            Avatar soot = AvatarManager.SINGLETON.Player0;
            Assert.True(soot.HasPet);
            Assert.Equal(TileColor.TileStatus.DIRTY, Grid.SINGLETON.Tiles[2, 0].State);
            Assert.NotNull(Grid.SINGLETON.GetComponent<GR_TimerCondition>());
            Assert.NotNull(Grid.SINGLETON.GetComponent<GR_GasolineCondition>());
            Assert.Equal("50", ConfigServer.SINGLETON.LightBoard["soot_item_compass"]);
            Play.Swipe("E");
            Play.Wait(3f);
            Assert.True(Object.FindObjectsOfType<GS_Win>()[0].Active);
        });
    }

    [Fact]
    public void AShippedMapLoadedAndSavedAgainPlaysWithSootOnHisPetSourceAndTheMapsDirt()
    {
        WithMapSaved("map_105", () =>
        {
            Editor();
            Play.Type("File", "map_105");
            Play.Gui("Load Scene");
            // Saved straight after loading with no edits, so the file becomes the editor's rewrite
            // of the shipped map.
            Play.Gui("Save Scene");
            Levels.Play("map_105");
            Play.Wait(3f);
            Assert.True(AvatarManager.SINGLETON.Player0.HasPet);
            Assert.Equal(TileColor.TileStatus.DIRTY, Grid.SINGLETON.Tiles[5, 5].State);   // DIRTY_LEVEL -1
            Assert.Equal(TileColor.TileStatus.DIRTY, Grid.SINGLETON.Tiles[3, 0].State);   // under the push tile
        });
    }

    [Fact]
    public void TheTileSearchGivesNoPathFromAWalledInStartNorToACellOutOfReach()
    {
        WithMapSaved("map_100", () =>
        {
            NewGrid("3");
            foreach (string tap in new[] { "pet_source_on.png", "tile:0:0", "pet_source_wall.png", "tile:0:1", "wall.png", "tile:1:0", "tool_dirt_add.png", "tile:2:2" })
                Assert.True(Play.Tap(tap));
            Play.Gui("GS_PaintAll");
            Play.Type("File", "map_100");
            Play.Gui("Save Scene");
            Levels.Play("map_100");
            // Runs BestFirstSearch between two cells given as column and row; a null result means
            // no path.
            System.Func<int, int, int, int, System.Collections.Generic.List<ANode>> search = (c0, r0, c1, r1) =>
                SearchAlgoritms.BestFirstSearch(new TileProblem(new TileNode(new Vector2(c0, r0)), new TileNode(new Vector2(c1, r1))));
            Assert.Null(search(0, 0, 2, 2));                  // Soot at 0,0 walled in by the source's wall and the wall
            Assert.Null(search(2, 2, 0, 0));
            // From 2,0 to 0,2 a path exists, and element 0 of it is the goal cell.
            Assert.Equal(new Vector2(0, 2), ((TileNode)search(2, 0, 0, 2)[0]).Tile);
        });
    }

    [Fact]
    public void ASavedMapKeepsItsGridsSizeAndItsWholeFloatParametersAfterTheSizeFieldsChange()
    {
        WithMapSaved("map_100", () =>
        {
            Editor();
            StringWriter log = new StringWriter();
            // Engine output goes to the writer, so an exception logged while the grid is resized
            // or recreated fails the check below; finally restores the console for later tests.
            Engine.Output = log;
            try
            {
                Play.Type("Rows", "5");
                Play.Type("Colls", "5");
                Play.Gui("Create grid");
                foreach (string tap in new[] { "wall.png", "tile:4:4", "tool_select.png", "tile:4:3" })
                    Assert.True(Play.Tap(tap));
                Play.Type("Rows", "9");   // for the next grid: the grid on screen and its selected tile stay
                Play.Type("Rows", "3");
                Play.Type("File", "map_100");
                // Saved with the size fields at 3, yet the reload finds tile 4:4, so the file
                // keeps the 5 by 5 grid on screen.
                Play.Gui("Save Scene");
                Play.Type("Colls", "3");
                Play.Gui("Create grid");   // a smaller grid: the tile selected on the last one is gone
            }
            finally { Engine.Output = System.Console.Out; }
            Assert.DoesNotContain("Exception", log.ToString());

            Editor();
            Play.Type("File", "map_100");
            Play.Gui("Load Scene");
            Play.Wait(0.1f);
            Assert.Equal("WALL", GameObject.Find("tile:4:4").GetComponent<TileInfo>().ToolName);

            // A hand-written 3 by 3 map with one TURBO on tile 1,1 whose speed is written 2.0.
            // After a load and a save, its BlackBoard still returns 2 as a float.
            File.WriteAllText(MapFile("map_100"), "COLS : 3\nROWS : 3\n1, 1, 0 :TURBO {direction=\"E\"; speed=2.0; }\n#.\n");
            Play.Gui("Load Scene");
            Play.Gui("Save Scene");
            Assert.Equal(2f, GameObject.Find("tile:1:1").GetComponent<TileInfo>().BlackBoard.GetParameter<float>("speed"));
        });
    }

    [Fact]
    public void AMapSavedWithoutSootPlaysWithAnAvatarMadeForThePlayer()
    {
        WithMapSaved("map_100", () =>
        {
            // A grid with no avatar placed, only the paint-all goal, still plays: the game makes
            // Player0 and shows SGameGUI.
            NewGrid("5");
            Play.Gui("GS_PaintAll");
            Play.Type("File", "map_100");
            Play.Gui("Save Scene");
            Levels.Play("map_100");
            Play.Wait(3f);
            Assert.NotNull(AvatarManager.SINGLETON.Player0);
            Assert.NotNull(GameObject.Find("SGameGUI"));
        });
    }

    [Fact]
    public void TheGraphViewerDrawsTheLevelGraphAndPrintsItsThreeSearches()
    {
        StringWriter log = new StringWriter();
        // The searches are checked in the captured text.
        Engine.Output = log;
        try
        {
            // The two map names after the scene name are the endpoints of the searches printed
            // below.
            Play.Start(new[] { "SGraph", "map_100", "map_105" });
            Play.Wait(0.1f);
        }
        finally { Engine.Output = System.Console.Out; }
        Assert.Equal("map_105", GameObject.Find("map_105").GetComponent<TextMesh>().text);
        // One name label is drawn for each node of the level graph.
        Assert.Equal(LevelServer.SINGLETON.Graph.NodesList.Length, Object.FindObjectsOfType<P8Graph.View.ShowName>().Length);
        // All three searches must print this same six-map way from map_100 to map_105.
        string way = "map_100, map_101, map_102, map_103, map_104, map_105";
        Assert.Contains("DKJISTRA map_105 (5): " + way, log.ToString());
        Assert.Contains("ALL WAYS map_100 -> map_105: " + way, log.ToString());
        Assert.Contains("ASTAR map_100 -> map_105: " + way, log.ToString());
    }
}
