/*
 * Drives SoundServer through a stepped engine scene and checks three behaviours: the mute toggle
 * and its saved state, music pausing by PauseGame, and fading by StopMusic. Load builds a fresh
 * scene holding a TimeServer and a SoundServer with FadeTime 1 s before any test-specific objects.
 * Run advances the scene in fixed Dt steps, and Source and Playing find clips by name among all
 * AudioSources.
 */
using System.IO;
using System.Linq;
using P8Core.P8Sound;
using P8Core.P8Time;
using UnityEngine;
using Xunit;

/// <summary>
/// Sharing the Engine collection keeps xUnit from running these tests in parallel with other tests
/// that use the same static Engine.
/// </summary>
[Collection("Engine")]
public class SoundServerTests
{
    const float Dt = 1f / 30f;

    /// <summary>
    /// Steps while the float sum stays under seconds, so Run(0.2f) takes six or seven steps
    /// depending on rounding.
    /// </summary>
    static void Run(float seconds) { for (float t = 0; t < seconds; t += Dt) Engine.Step(Dt); }

    static AudioSource Source(string clip) { return Object.FindObjectsOfType<AudioSource>().FirstOrDefault(s => s.clip != null && s.clip.name == clip); }

    static bool Playing(string clip) { return Object.FindObjectsOfType<AudioSource>().Any(s => s.isPlaying && s.clip != null && s.clip.name == clip); }

    static void Load(System.Action build)
    {
        Engine.Reset();
        Engine.RegisterScene("T", () => {
            new GameObject("TimeServer").AddComponent<TimeServer>();
            // A FadeTime of 1 s is the value the StopMusic test times its checks against.
            new GameObject("SoundServer").AddComponent<SoundServer>().FadeTime = 1f;
            build();
        });
        Engine.LoadNow("T");
    }


    static string MuteIcon() { return GameObject.Find("Mute").GetComponent<Renderer>().sharedMaterial.name; }

    [Fact]
    public void BMuteSoundsPressMutesAndUnmutesItsIconFollowsAndTheChoiceHoldsAfterARestart()
    {
        string prefs = Levels.FreshSave();
        Levels.Play("map_101");
        Play.Wait(3f);
        Assert.True(Play.Tap("Mute"));
        Assert.True(SoundServer.SINGLETON.IsMute);
        Assert.Equal("volume_off", MuteIcon());
        // While muted, PlaySound hands back no AudioSource at all.
        Assert.Null(SoundServer.SINGLETON.PlaySound("Points"));

        // a new player reads the saved choice from the file
        PlayerPrefs.FilePath = prefs + ".2";
        File.Copy(prefs, PlayerPrefs.FilePath);
        Levels.Play("map_101");
        Play.Wait(3f);
        Assert.True(SoundServer.SINGLETON.IsMute);
        Assert.Equal("volume_off", MuteIcon());

        Assert.True(Play.Tap("Mute"));
        Assert.False(SoundServer.SINGLETON.IsMute);
        Assert.Equal("volume_on", MuteIcon());
        Assert.True(SoundServer.SINGLETON.PlaySound("Points").isPlaying);
    }

    [Fact]
    public void PauseGamePausesTheMusicOnlyWhenAskedAndResumesIt()
    {
        Levels.FreshSave();
        Load(() => { });
        SoundServer.SINGLETON.PlayMusic("SGameMusic");
        var pause = new GameObject("Pause").AddComponent<PauseGame>();
        pause.PauseMusic = true;
        Run(0.2f);
        Assert.True(TimeServer.SINGLETON.IsGamePaused);
        Assert.False(Playing("SGameMusic"));

        Object.Destroy(pause.gameObject);
        Run(0.2f);
        Assert.False(TimeServer.SINGLETON.IsGamePaused);
        Assert.True(Playing("SGameMusic"));

        // PauseMusic is set before Run, so the flag is already false when the engine next steps.
        new GameObject("Pause").AddComponent<PauseGame>().PauseMusic = false;
        Run(0.2f);
        Assert.True(TimeServer.SINGLETON.IsGamePaused);
        Assert.True(Playing("SGameMusic"));
    }

    [Fact]
    public void StopMusicFadesTheMusicOutOverFadeTime()
    {
        Levels.FreshSave();
        Load(() => { });
        SoundServer.SINGLETON.PlayMusic("SGameMusic");
        Run(0.2f);
        new GameObject("Stop").AddComponent<StopMusic>();
        Run(0.5f);
        Assert.True(Playing("SGameMusic"));
        // Half a second into the one-second fade, the volume is checked against a wide band around
        // its midpoint rather than an exact value.
        Assert.InRange(Source("SGameMusic").volume, 0.3f, 0.7f);
        // After this, 1.1 s have passed since StopMusic, which is past FadeTime, so the source
        // must have stopped.
        Run(0.6f);
        Assert.False(Playing("SGameMusic"));
    }
}
