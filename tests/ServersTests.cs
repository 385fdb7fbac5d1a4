using System.Collections.Generic;
using System.IO;
using P8Core.P8Event;
using P8Core.P8GUI;
using P8Core.P8Time;
using P8Graph.View;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ServersTests
{
    const float Dt = 1f / 30f;

    static void Run(float seconds) { for (float t = 0; t < seconds; t += Dt) Engine.Step(Dt); }

    /// <summary>A fresh saved game, and a scene with the servers plus what build adds.</summary>
    static void Load(System.Action build, bool freshSave = true, System.Action loaded = null)
    {
        if (freshSave) PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "servers-" + System.Guid.NewGuid() + ".txt");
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
        Load(() => { foreach (string m in maps) buttons[m] = LevelButton(m); }, false);
        return buttons;
    }

    /// <summary>What GSMain and MedalCount do with the servers when a map is won with a gold medal.</summary>
    static void Win(string map, bool star)
    {
        LevelServer.SINGLETON.CurrentMapName = map;
        Saved[LevelServer.SINGLETON.CurrentMapName] = "MEDAL_GOLD, 4, " + star;
        LevelServer.SINGLETON.UnlockMap(LevelServer.SINGLETON.CurrentMapName);
    }

    static bool Open(LockUnlockButtonLevel b) { return !b.Locked && b.GetComponent<P8Button>().enabled && b._sprite.CurrentFrame == b.Unlock; }

    [Fact]
    public void AWonMapUnlocksTheMapAfterItOnTheLevelGraph()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "servers-" + System.Guid.NewGuid() + ".txt");
        var buttons = LevelMap("map_100", "map_101", "map_102");
        Assert.True(Open(buttons["map_100"]));          // the graph's first map is open from the start
        Assert.False(Open(buttons["map_101"]));
        Assert.Equal("Button_Square_Lock.png", buttons["map_101"]._sprite.CurrentFrame);

        Win("map_100", true);

        buttons = LevelMap("map_100", "map_101", "map_102");
        Assert.True(Open(buttons["map_101"]));
        Assert.False(Open(buttons["map_102"]));
        Assert.True(LevelServer.SINGLETON.UnfinishedButAvailable("map_101"));
        Assert.False(LevelServer.SINGLETON.UnfinishedButAvailable("map_100"));
    }

    [Fact]
    public void AMapOpenedByHandDoesNotOpenTheNextUntilWonAndLockingItClosesItAgain()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "servers-" + System.Guid.NewGuid() + ".txt");
        var buttons = LevelMap("map_104", "map_105");
        buttons["map_104"].Locked = false;
        Assert.True(Open(buttons["map_104"]));
        Assert.True(LevelServer.SINGLETON.IsLocked("map_105"));

        buttons["map_104"].Locked = true;
        buttons = LevelMap("map_104", "map_105");
        Assert.False(Open(buttons["map_104"]));
    }

    static void CopyDir(string from, string to)
    {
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
        Resources.Root = Path.Combine(Path.GetTempPath(), "servers-res-" + System.Guid.NewGuid());
        try
        {
            CopyDir(root, Resources.Root);
            File.AppendAllText(Path.Combine(Resources.Root, "Maps", "map_105.txt"), "\nGOLD_MEDALS: 2\n");
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "servers-" + System.Guid.NewGuid() + ".txt");
            LockUnlockButtonLevel button = LevelMap("map_105")["map_105"];
            Assert.True(button.MedalLock.activeSelf);
            Assert.Equal("x2", button.MedalLockText.text);
            Assert.False(button.Info.activeSelf);

            Saved.SetInt(GLOBALS.TOTAL_GOLD_MEDALS, 2);
            button = LevelMap("map_105")["map_105"];
            Assert.False(button.MedalLock.activeSelf);
            Assert.True(button.Info.activeSelf);
            Assert.Equal(0, LevelServer.SINGLETON.MedalsNeeded("map_104"));
        }
        finally { Resources.Root = root; }
    }

    [Fact]
    public void TheMissionNameShowsTheShipAndLevelOfTheMapInTheDevicesLanguage()
    {
        TextMesh text = null;
        Load(() => {
            text = new GameObject("Name").AddComponent<TextMesh>();
            new GameObject("GetMapName").AddComponent<GetMapName>().MapName = text;
        }, true, () => ConfigServer.SINGLETON.LightBoard[GLOBALS.CHOSEN_MAP] = "map_101");
        Assert.Equal("Mission\n1.2", text.text);
        Assert.Equal(SystemLanguage.English, LocalizationServer.SINGLETON.Language);
    }

    [Fact]
    public void TheShopVisitIsLoggedWithTheFurthestMapOpen()
    {
        Load(() => { new GameObject("Shop").AddComponent<BLogEventOnShop>(); });
        Win("map_100", false);
        Win("map_101", false);
        var log = new StringWriter();
        Engine.Output = log;
        try { GameObject.Find("Shop").GetComponent<BLogEventOnShop>().mButtonUp(null); }
        finally { Engine.Output = System.Console.Out; }
        Assert.Contains("[Flurry] PLAYER_VISIT_SHOP {LEVEL_NAME=map_102}", log.ToString());
    }

    static bool NotificationManaged()
    {
        var args = new P8EventArgs { EventName = "ON_START_NOTIFICATIONS" };
        EventServer.Launch(null, args);
        return args["MANAGED"] != null && (bool)args["MANAGED"];
    }

    [Fact]
    public void TheRatingFormComesAfterTheLastMapOfAShipOnly()
    {
        Load(() => { new GameObject("Rating").AddComponent<RatingServer>(); });
        Assert.True(LevelServer.SINGLETON.IsTutorial);   // nothing played yet
        LevelServer.SINGLETON.CurrentMapName = "map_108";
        Assert.False(NotificationManaged());
        LevelServer.SINGLETON.CurrentMapName = "map_109";
        Assert.True(NotificationManaged());
        Engine.Reset();
    }

    [Fact]
    public void WatchingTheCreditsToTheEndUnlocksItsAchievementOnce()
    {
        var unlocked = new List<string>();
        Load(() => {
            new GameObject("Achievements").AddComponent<AchivementServer>();
            ScriptingCredits credits = new GameObject("Credits").AddComponent<ScriptingCredits>();
            for (int i = 0; i < credits.SheetArray.Length; i++) credits.SheetArray[i] = new GameObject("Sheet" + i);
            credits.SheetArray = new List<GameObject>(credits.SheetArray) { new GameObject("Sheet10"), new GameObject("Sheet11") }.ToArray();
        });
        AchivementServer.SINGLETON.CheckLockedAchievements(a => unlocked.Add(a.ID));
        Assert.Empty(unlocked);

        Run(62f);   // the eleventh sheet, the end of the credits
        Assert.Equal("ACHIEVE_CREDITS", Saved[GLOBALS.UNLOCKED_ACHIVEMENTS]);
        AchivementServer.SINGLETON.CheckLockedAchievements(a => unlocked.Add(a.ID));
        Assert.Empty(unlocked);
    }

    [Fact]
    public void AShipsGoldMedalAchievementNeedsGoldInEveryMapOfTheShip()
    {
        Load(() => { new GameObject("Achievements").AddComponent<AchivementServer>(); });
        foreach (string map in LevelServer.SINGLETON.MapsInShip(1)) Win(map, map != "map_105");
        Saved["map_107"] = "MEDAL_SILVER, 20, True";

        new GameObject("Save").AddComponent<SaveConfigOnStart>();
        Engine.Step(Dt);
        Assert.Equal("", Saved[GLOBALS.UNLOCKED_ACHIVEMENTS]);

        Win("map_107", true);
        new GameObject("Save").AddComponent<SaveConfigOnStart>();
        Engine.Step(Dt);
        Assert.Equal("ACHIEVE_GOLD_MEDALS_Ship1", Saved[GLOBALS.UNLOCKED_ACHIVEMENTS]);   // a star is missing
    }

    static Pic NewPic(string id, int stars)
    {
        Pic pic = new GameObject(id).AddComponent<Pic>();
        pic.PicID = id;
        pic.StarsToUnlock = stars;
        return pic;
    }

    static GameObject GalleryButton(int stars)
    {
        Load(() => { new GameObject("Gallery").AddComponent<GalleryServer>().Pics = new[] { NewPic("SOOT", 3), NewPic("REX", 6) }; }, false);
        Saved.SetInt(GLOBALS.TOTAL_STARS, stars);
        GameObject button = new GameObject("GalleryButton");
        button.SetActive(false);
        GameObject newMark = new GameObject("NEW");
        button.AddComponent<NewPicAlert>().ObjectNEW = newMark;
        button.SetActive(true);
        return newMark;
    }

    [Fact]
    public void APictureUnlocksAtItsStarsAndIsAnnouncedOnce()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "servers-" + System.Guid.NewGuid() + ".txt");
        Assert.False(GalleryButton(2).activeSelf);
        Assert.True(GalleryButton(3).activeSelf);

        new GameObject("Alert").AddComponent<ShowPicAlert>();
        Engine.Step(Dt);
        Assert.True(NotificationManaged());
        Assert.Equal("SOOT", ConfigServer.SINGLETON.LightBoard[GLOBALS.NEW_PIC_ALERT]);
        Assert.False(NotificationManaged());
        Engine.Reset();
    }

    [Fact]
    public void TheGraphViewerDrawsTheLevelGraphAndFindsItsWays()
    {
        GraphViewer viewer = null;
        Load(() => {
            viewer = new GameObject("Viewer").AddComponent<GraphViewer>();
            viewer.GraphPathAtResource = "levelsGraph";
            viewer.Prefab_NodeGameObject = Engine.Prefab(new GameObject("Node"));
            GameObject line = new GameObject("Line");
            line.AddComponent<LineRenderer>();
            viewer.Prefab_ConnectionGameObject = Engine.Prefab(line);
        });
        Assert.Equal(13 + 12, viewer.transform.childCount);
        Assert.Equal(new Vector3(4, 0, 0), viewer.transform.Find("map_102").localPosition);

        var log = new StringWriter();
        Engine.Output = log;
        try {
            viewer.START = "map_101";
            viewer.TARGET = "map_104";
            viewer.ASTAR = viewer.IS_WAY = viewer.DKJISTRA = true;
            Engine.Step(Dt);
            new GameObject("LevelsGraph").AddComponent<LevelsGraph>();   // asks for nodes A and O, which are not there
            Engine.Step(Dt);
        }
        finally { Engine.Output = System.Console.Out; }
        Assert.Contains("ASTAR map_101 -> map_104: map_101, map_102, map_103, map_104", log.ToString());
        Assert.Contains("ALL WAYS map_101 -> map_104: map_101, map_102, map_103, map_104", log.ToString());
        Assert.Contains("DKJISTRA map_109 (8): map_101, map_102", log.ToString());
        Assert.DoesNotContain("DKJISTRA map_100", log.ToString());
        Assert.Contains("ALL WAYS: no way from A to O", log.ToString());
    }
}
