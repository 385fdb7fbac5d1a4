/*
 * Loads small scenes of servers and hand-built objects to test level buttons and map locks, the
 * mission name, shop logging, sprite geometry and animation. Load takes a fresh save unless told
 * not to. It runs build inside the scene's setup and an optional loaded callback after loading but
 * before the first frame, so values set there are seen when the objects start. LevelMap reuses the
 * current save, so locks and medals written during one load are read by the next. Engine output
 * and the resource root are swapped inside try/finally and put back afterwards.
 */
using System.Collections.Generic;
using System.IO;
using P8Core.P8GUI;
using P8Core.P8Time;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ServersTests
{
    const float Dt = 1f / 30f;

    /// <summary>A fresh saved game, and a scene with the servers plus what build adds.</summary>
    static void Load(System.Action build, bool freshSave = true, System.Action loaded = null)
    {
        // Passing freshSave as false keeps the current save, so a test can reload a scene over the
        // state it left behind.
        if (freshSave) Levels.FreshSave();
        Engine.Reset();
        Engine.RegisterScene("T", () => {
            new GameObject("ConfigServer").AddComponent<ConfigServer>();
            new GameObject("TimeServer").AddComponent<TimeServer>();
            new GameObject("LevelServer").AddComponent<LevelServer>();
            new GameObject("LocalizationServer").AddComponent<LocalizationServer>();
            build();
        });
        Engine.LoadNow("T");
        if (loaded != null) loaded();
        Engine.Step(Dt);
    }

    static ConfigBoard Saved { get { return ConfigServer.SINGLETON.PersistentBoard; } }

    /// <summary>
    /// A four-vertex quad in the XZ plane from -1 to 1 with all UVs zero, so any non-zero UV read
    /// later was written by the sprite.
    /// </summary>
    static Mesh Quad()
    {
        Mesh m = new Mesh();
        m.vertices = new[] { new Vector3(-1, 0, -1), new Vector3(1, 0, -1), new Vector3(-1, 0, 1), new Vector3(1, 0, 1) };
        m.uv = new Vector2[4];
        return m;
    }

    /// <summary>A level button of the ship map, as the level map scene has one per map.</summary>
    static LockUnlockButtonLevel LevelButton(string map)
    {
        GameObject go = new GameObject(map);
        go.AddComponent<MeshFilter>().sharedMesh = Quad();
        go.AddComponent<MeshRenderer>();
        SpriteComponent sprite = go.AddComponent<SpriteComponent>();
        sprite.m_folderSpriteSheet = "Sprites";
        sprite.m_spriteSheetInfoName = "atlas.json";
        go.AddComponent<LoadPreviewMap>().MapToLoad = map;
        go.AddComponent<P8Button>();
        GameObject info = new GameObject("Info");
        info.transform.parent = go.transform;
        // Number is a TextMesh under Info; Info and MedalLock are also handed to the button
        // directly below.
        new GameObject("Number").AddComponent<TextMesh>().transform.parent = info.transform;
        GameObject medalLock = new GameObject("MedalLock");
        medalLock.transform.parent = go.transform;
        LockUnlockButtonLevel button = go.AddComponent<LockUnlockButtonLevel>();
        button.Info = info;
        button.MedalLock = medalLock;
        button.MedalLockText = medalLock.AddComponent<TextMesh>();
        return button;
    }

    static Dictionary<string, LockUnlockButtonLevel> LevelMap(params string[] maps)
    {
        var buttons = new Dictionary<string, LockUnlockButtonLevel>();
        // Passing false keeps the save, so a second LevelMap call sees what the first one changed.
        Load(() => { foreach (string m in maps) buttons[m] = LevelButton(m); }, false);
        return buttons;
    }

    /// <summary>What GSMain and MedalCount do with the servers when a map is won with a gold medal.</summary>
    static void Win(string map, bool star)
    {
        // The record written is the gold medal, 4 and the star flag, in the same three-field form
        // a won map saves.
        LevelServer.SINGLETON.CurrentMapName = map;
        Saved[LevelServer.SINGLETON.CurrentMapName] = "MEDAL_GOLD, 4, " + star;
        LevelServer.SINGLETON.UnlockMap(LevelServer.SINGLETON.CurrentMapName);
    }

    /// <summary>
    /// A button counts as open only when it is unlocked, its P8Button is enabled and its sprite
    /// shows the Unlock frame.
    /// </summary>
    static bool Open(LockUnlockButtonLevel b) { return !b.Locked && b.GetComponent<P8Button>().enabled && b._sprite.CurrentFrame == b.Unlock; }

    [Fact]
    public void AMapOpenedByHandDoesNotOpenTheNextUntilWonAndLockingItClosesItAgain()
    {
        Levels.FreshSave();
        var buttons = LevelMap("map_104", "map_105");
        // Unlocking by hand opens map_104 only; map_105 stays locked because nothing has been won.
        buttons["map_104"].Locked = false;
        Assert.True(Open(buttons["map_104"]));
        Assert.True(LevelServer.SINGLETON.IsLocked("map_105"));

        // Locking again and reloading the map over the same save must show the button closed.
        buttons["map_104"].Locked = true;
        buttons = LevelMap("map_104", "map_105");
        Assert.False(Open(buttons["map_104"]));
    }

    static void CopyDir(string from, string to)
    {
        // Copies every file under from into to, keeping relative paths and creating folders as
        // needed; File.Copy throws if a target already exists.
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string t = Path.Combine(to, Path.GetRelativePath(from, f));
            Directory.CreateDirectory(Path.GetDirectoryName(t));
            File.Copy(f, t);
        }
    }

    [Fact]
    public void ALockedMapThatNeedsMoreGoldMedalsShowsHowManyOnItsButton()
    {
        string root = Resources.Root;
        // The resources are copied to a new temporary root so map_105's file can be changed
        // without touching the originals; finally puts the old root back.
        Resources.Root = Path.Combine(Path.GetTempPath(), "servers-res-" + System.Guid.NewGuid());
        try
        {
            CopyDir(root, Resources.Root);
            // The appended line makes map_105 need two gold medals.
            File.AppendAllText(Path.Combine(Resources.Root, "Maps", "map_105.txt"), "\nGOLD_MEDALS: 2\n");
            Levels.FreshSave();
            LockUnlockButtonLevel button = LevelMap("map_105")["map_105"];
            Assert.True(button.MedalLock.activeSelf);
            Assert.Equal("x2", button.MedalLockText.text);
            Assert.False(button.Info.activeSelf);

            // With two gold medals saved, a reload shows the button's info instead of the lock,
            // and map_104 needs none.
            Saved.SetInt(GLOBALS.TOTAL_GOLD_MEDALS, 2);
            button = LevelMap("map_105")["map_105"];
            Assert.False(button.MedalLock.activeSelf);
            Assert.True(button.Info.activeSelf);
            Assert.Equal(0, LevelServer.SINGLETON.MedalsNeeded("map_104"));
        }
        finally { Resources.Root = root; }
    }

    [Fact]
    public void TheMissionNameShowsTheShipAndLevelOfTheMap()
    {
        TextMesh text = null;
        // The chosen map is set in loaded, after the scene loads and before the first frame, so
        // GetMapName reads map_101.
        Load(() => {
            text = new GameObject("Name").AddComponent<TextMesh>();
            new GameObject("GetMapName").AddComponent<GetMapName>().MapName = text;
        }, true, () => ConfigServer.SINGLETON.LightBoard[GLOBALS.CHOSEN_MAP] = "map_101");
        Assert.Equal("Mission\n1.2", text.text);
    }

    [Fact]
    public void TheShopVisitIsLoggedWithTheFurthestMapOpen()
    {
        Load(() => { new GameObject("Shop").AddComponent<BLogEventOnShop>(); });
        // With map_100 and map_101 won, map_102 is the furthest open map, and the logged event
        // must name it.
        Win("map_100", false);
        Win("map_101", false);
        var log = new StringWriter();
        // Engine output goes to a StringWriter for the tap and is restored in finally, even if the
        // tap throws.
        Engine.Output = log;
        try { GameObject.Find("Shop").GetComponent<BLogEventOnShop>().mButtonUp(null); }
        finally { Engine.Output = System.Console.Out; }
        Assert.Contains("[Flurry] PLAYER_VISIT_SHOP {LEVEL_NAME=map_102}", log.ToString());
    }

    /// <summary>
    /// A two-frame sheet in a 128×32 atlas: trim.png is 48×24 at the top left of a 64×32 source,
    /// and full.png fills its 64×32 source.
    /// </summary>
    const string TrimSheet = "{\"frames\": {"
        + "\"trim.png\": {\"frame\": {\"x\": 0, \"y\": 0, \"w\": 48, \"h\": 24}, \"rotated\": false, \"trimmed\": true, \"spriteSourceSize\": {\"x\": 0, \"y\": 0, \"w\": 48, \"h\": 24}, \"sourceSize\": {\"w\": 64, \"h\": 32}},"
        + "\"full.png\": {\"frame\": {\"x\": 64, \"y\": 0, \"w\": 64, \"h\": 32}, \"rotated\": false, \"trimmed\": false, \"spriteSourceSize\": {\"x\": 0, \"y\": 0, \"w\": 64, \"h\": 32}, \"sourceSize\": {\"w\": 64, \"h\": 32}}},"
        + "\"meta\": {\"size\": {\"w\": 128, \"h\": 32}}}";

    [Fact]
    public void ATrimmedFrameSitsInItsSourceRectangleAndAnUntrimmedOneAfterItFillsTheQuadAgain()
    {
        SpriteComponent sprite = null;
        Load(() => {
            sprite = Prefabs.Sprite(new GameObject("Sprite"), "trim.png");
            sprite.m_spriteSheetInfo = new TextAsset(TrimSheet) { name = "trim" };
        });
        Vector3[] v = sprite.GetComponent<MeshFilter>().mesh.vertices;
        // The quad spans -0.5 to 0.5. The frame covers 48/64 = 0.75 of the width from the left, so
        // x ends at 0.25, and 24/32 = 0.75 of the height from the top, so y starts at -0.25.
        Assert.Equal(new Vector3(-0.5f, -0.25f, 0), v[0]);   // the 48x24 frame at the top left of its 64x32 source
        Assert.Equal(new Vector3(0.25f, 0.5f, 0), v[1]);
        // Switching to the untrimmed frame must bring the corner back out to the full -0.5.
        sprite.CurrentFrame = "full.png";
        Assert.Equal(new Vector3(-0.5f, -0.5f, 0), sprite.GetComponent<MeshFilter>().mesh.vertices[0]);
    }

    [Fact]
    public void ASpriteWithoutASheetShowsItsFrameAsAWholeTexture()
    {
        SpriteComponent sprite = null;
        Load(() => {
            GameObject go = new GameObject("Wall");
            go.AddComponent<MeshFilter>().sharedMesh = Quad();
            go.AddComponent<MeshRenderer>();
            sprite = go.AddComponent<SpriteComponent>();
            // With no such sheet, wall.png must still map onto the whole UV square; uv[1] reaching
            // 1,1 shows the quad's zero UVs were overwritten.
            sprite.m_folderSprites = "Sprites";
            sprite.m_spriteSheetInfoName = "nosuchsheet.json";
            sprite.m_currentFrame = "wall.png";
        });
        Assert.Equal(new Vector2(1, 1), sprite.GetComponent<MeshFilter>().mesh.uv[1]);
    }

    static SpriteAnimation.AnimationInfo Anim(string name, bool loop)
    {
        // Two frames at 10 per second, so one pass of an animation lasts 0.2 s.
        return new SpriteAnimation.AnimationInfo { Name = name, Prefix = "soot_" + name, NumFrames = 2, FramesPerSecond = 10, Loop = loop };
    }

    [Fact]
    public void InDebugAnAnimationThatEndsGivesWayToTheDefaultOne()
    {
        SpriteAnimation anim = null;
        Load(() => {
            GameObject go = new GameObject("Soot");
            Prefabs.Sprite(go, "soot_quiet_front.png");
            anim = go.AddComponent<SpriteAnimation>();
            anim.animations = new[] { Anim("quiet_front", true), Anim("win", false) };
            anim._defaultAnimation = "quiet_front";
            anim._debug = true;
        });
        anim.PlayAnim("win");
        Engine.Step(Dt);
        Assert.Equal("win", anim.CurrentAnimation);
        // Ten more steps of 1/30 s, about 0.33 s, run past the end of the non-looping win
        // animation. The default then plays again and shows frames with its own prefix.
        for (int i = 0; i < 10; i++) Engine.Step(Dt);
        Assert.Equal("quiet_front", anim.CurrentAnimation);
        Assert.StartsWith("soot_quiet_front_", anim._sprite.CurrentFrame);
    }

}
