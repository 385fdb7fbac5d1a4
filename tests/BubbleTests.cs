using System.Collections.Generic;
using P8Core.P8Time;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class BubbleTests
{
    const float Dt = 1f / 30f;

    static void Run(float seconds) { for (float t = 0; t < seconds; t += Dt) Engine.Step(Dt); }

    [Fact]
    public void BubbleGrowsBlinksBeforeItEndsAndShrinksAtTheEnd()
    {
        Engine.Reset();
        BurbutaserController bubble = null;
        Renderer look = null;
        Engine.RegisterScene("T", () => {
            new GameObject("Time").AddComponent<TimeServer>();
            GameObject o = new GameObject("Bubble");
            look = o.AddComponent<MeshRenderer>();
            bubble = o.AddComponent<BurbutaserController>();
            bubble.Interm = o.AddComponent<Intermittent>();
            bubble.Interm.enabled = false;
            bubble.Scale = o.AddComponent<ScaleOnEnable>();
            bubble.Scale.enabled = false;
        });
        Engine.LoadNow("T");
        Run(0.6f);
        Assert.Equal(Vector3.one, bubble.transform.localScale);

        bubble.SendMessage("mActivateBubble", 3f);
        Run(0.4f);
        Assert.False(bubble.Interm.enabled);
        var seen = new HashSet<bool>();
        for (int i = 0; i < 30; i++) { Engine.Step(Dt); seen.Add(look.enabled); }
        Assert.True(bubble.Interm.enabled);
        Assert.Equal(2, seen.Count);   // shown and hidden in turn

        Run(1.7f);
        Assert.Equal(Vector3.zero, bubble.transform.localScale);
        for (int i = 0; i < 30 && look.enabled; i++) Engine.Step(Dt);
        bubble.enabled = false;   // its blinking stops, leaving it shown
        Assert.True(look.enabled);
    }
}
