/// <summary>Reaches a level as a player does: the main menu's Play, the map's level button on SKing, the preview's Play.</summary>
public static class Levels
{
    /// <summary>Starts at MenuIni (a fresh save gets its first-run credits there), opens the map first if it is locked, and returns once SGame is loaded.</summary>
    public static void Play(string map)
    {
        global::Play.Start(new[] { Menus.MENU });
        LevelServer.SINGLETON.UnlockMap(map);
        global::Play.Wait(global::Play.Step);
        global::Play.Tap("PlayButton");
        for (int i = 0; i < 200 && !global::Play.Tap(map); i++) global::Play.Wait(0.1f);
        global::Play.Wait(1f);
        global::Play.Tap("PlayButton");
        global::Play.Wait(1.1f);
    }
}
