/// <summary>Reaches a level as a player does: the main menu's Play, the map's level button on SKing, the preview's Play.</summary>
public static class Levels
{
    /// <summary>A new, empty saved game (PlayerPrefs file) for the next player; its path.</summary>
    public static string FreshSave()
    {
        // Every call picks a new file under the temp path, so no test reads another's progress.
        // The assignment also yields the path.
        return UnityEngine.PlayerPrefs.FilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "save-" + System.Guid.NewGuid() + ".txt");
    }

    /// <summary>Starts at MenuIni (a fresh save gets its first-run credits there), opens the map first if it is locked, and returns once SGame is loaded.</summary>
    public static void Play(string map)
    {
        global::Play.Start(new[] { Menus.MENU });
        // The map is opened before the level map is built, so its button is already open there.
        LevelServer.SINGLETON.UnlockMap(map);
        global::Play.Wait(global::Play.Step);
        global::Play.Tap("PlayButton");
        global::Play.Wait(14f);   // the take-off, the first run's intro, the lift, the new picture's alert
        // The alert comes only when the stars earn a new picture, so it is closed only if shown.
        if (UnityEngine.GameObject.Find(Gallery.PIC_ALERT) != null) global::Play.Tap("Close");
        global::Play.Tap(map);
        global::Play.Wait(1f);
        global::Play.Tap("PlayButton");
        // Enough for SGame to finish loading before the caller goes on.
        global::Play.Wait(1.1f);
    }
}
