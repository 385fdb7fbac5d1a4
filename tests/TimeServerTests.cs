/*
 * Exercises time-driven components on a TimeServer scene: TenToOneCounter's tick period,
 * RatingManager's alarm and its cancellation, and shader effects that must resume after being
 * deactivated mid-play. Each test resets the Engine and registers and loads its own scenes. It
 * then advances them with Run or single Engine.Step calls of Dt and checks visible text, sub-scene
 * state, logged output or parsed shader parameters.
 */
using System.IO;
using P8Core;
using P8Core.P8Sound;
using P8Core.P8Time;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class TimeServerTests
{
    const float Dt = 1f / 30f;

    static void Run(float seconds) { for (float t = 0; t < seconds; t += Dt) Engine.Step(Dt); }

    static TenToOneCounter Counter()
    {
        new GameObject("Sound").AddComponent<SoundServer>();   // the counter plays a sound per digit
        var counter = new GameObject("Counter").AddComponent<TenToOneCounter>();
        var text = new GameObject("Text");
        text.AddComponent<MeshRenderer>();
        counter.CountdownText = text.AddComponent<TextMesh>();
        counter.RealLength = 10;   // a digit a second: shown 0.5 s, then 0.5 s blank
        return counter;
    }

    [Fact]
    public void UpdateByTimeTicksAtThePeriodTheComponentSets()
    {
        Engine.Reset();
        TenToOneCounter counter = null;
        Engine.RegisterScene("T", () => { new GameObject("Time").AddComponent<TimeServer>(); counter = Counter(); });
        Engine.LoadNow("T");
        Engine.Step(Dt);
        counter.Init();
        Engine.Step(Dt);
        Assert.Equal("9", counter.CountdownText.text);
        // Trace: 0.4 s after the digit appears it is still inside its 0.5 s showing half. At about
        // 0.63 s it is blank, and at about 1.13 s the next digit, 8, shows.
        Run(0.4f);
        Assert.Equal("9", counter.CountdownText.text);
        Run(0.2f);
        Assert.Equal("", counter.CountdownText.text);
        Run(0.5f);
        Assert.Equal("8", counter.CountdownText.text);
    }

    [Fact]
    public void AlarmRunsAfterItsTimeAndACancelledOneNever()
    {
        Engine.Reset();
        var log = new StringWriter();
        // Log output is captured so the test can assert that no OpenURL call was written. The
        // finally block restores the console so later tests in the collection are not silenced.
        Engine.Output = log;
        Engine.RegisterScene("Menu", () => {
            new GameObject("Core").AddComponent<Core>();
            new GameObject("Time").AddComponent<TimeServer>();
        });
        RatingManager rating = null;
        Engine.RegisterScene("SRate", () => {
            rating = new GameObject("SRate").AddComponent<RatingManager>();
            // Every slot of Stars is filled with a GameObject carrying a MeshRenderer.
            for (int i = 0; i < rating.Stars.Length; i++) {
                rating.Stars[i] = new GameObject("Star" + i);
                rating.Stars[i].AddComponent<MeshRenderer>();
            }
        });
        try {
            Engine.LoadNow("Menu");
            Core.SINGLETON.AddSubScene("SRate");
            Engine.Step(Dt);
            rating.PressForRate(5);   // would open the review page after AlarmTime
            Run(0.5f);
            rating.PressForRate(2);   // cancels it and waits again
            Run(0.8f);
            Assert.Equal("SRate", Core.SINGLETON.CurrentSubScene);
            // The assertions place the alarm between 0.8 s and 1.2 s after the second press;
            // reaching it closes the sub-scene without opening the review page.
            Run(0.4f);
            Assert.Null(Core.SINGLETON.CurrentSubScene);
            Assert.DoesNotContain("OpenURL", log.ToString());
        } finally {
            Engine.Output = System.Console.Out;
        }
    }

    static float Distance(string name)
    {
        // Reads the _Distance value from the screen text with the invariant culture, so a dot
        // decimal parses the same on any locale. With no match, the empty group makes float.Parse
        // throw.
        var m = System.Text.RegularExpressions.Regex.Match(Play.Screen_(name), "_Distance=(-?[0-9.]+)");
        return float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    [Fact]
    public void AShaderEffectDeactivatedWhileItPlaysPlaysAgainOnceReactivated()
    {
        Engine.Reset();
        Engine.RegisterScene("T", () => {
            new GameObject("Time").AddComponent<TimeServer>();
            Prefabs.Quad(new GameObject("Bloom"), "bloom").gameObject.AddComponent<MaterialBloomEffect>();
            Prefabs.Quad(new GameObject("Mark"), "mark").gameObject.AddComponent<MaterialShaderTransition>();
        });
        Engine.LoadNow("T");
        Run(2.5f);   // the ping-pong starts after TransitionTime
        foreach (string name in new[] { "Bloom", "Mark" }) {
            Assert.True(Distance(name) > 0.1f);
            GameObject go = GameObject.Find(name);
            // One step while inactive interrupts the effect mid ping-pong; the later Run checks
            // that it moves again.
            go.SetActive(false);
            Engine.Step(Dt);
            go.SetActive(true);
        }
        Run(2.3f);
        Assert.True(Distance("Bloom") > 0.1f);
        Assert.True(Distance("Mark") > 0.1f);
    }

}
