/*
 * Checks Core's scene flow with three scenes registered inline. A key in A loads B, B adds the
 * subscene Sub and goes back once no subscene is left, and going back from A alone keeps A. The
 * two events record loadedLevelName at OnLoadLevel and OnLevelLoaded, so their order shows where
 * the switch falls within a frame.
 */
using System.Collections.Generic;
using P8Core;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class CoreTests
{
    /// <summary>
    /// One frame at 30 per second, the time each Engine.Step below advances.
    /// </summary>
    const float Dt = 1f / 30f;

    [Fact]
    public void ScenesLoadSubScenesComeAndGoAndGoBackReturns()
    {
        Engine.Reset();
        Engine.RegisterScene("A", () => {
            new GameObject("Core").AddComponent<Core>();
            var key = new GameObject("Go").AddComponent<GoOnPressKey>();
            key.Key = KeyCode.Space;
            key.SceneToGo = "B";
        });
        Engine.RegisterScene("B", () => {
            new GameObject("Loader").AddComponent<SubSceneLoader>().SUBSCENE_TO_LOAD = "Sub";
            new GameObject("Back").AddComponent<GoBackOnNoSubscene>();
        });
        Engine.RegisterScene("Sub", () => { new GameObject("Sub"); });
        Engine.LoadNow("A");
        var events = new List<string>();
        Core.SINGLETON.OnLoadLevel += () => events.Add("before " + Application.loadedLevelName);
        Core.SINGLETON.OnLevelLoaded += () => events.Add("after " + Application.loadedLevelName);

        Input.SetKey(KeyCode.Space, true);
        Engine.Step(Dt);
        Input.SetKey(KeyCode.Space, false);
        // Both events fire within the single step with the key down: the name still reads A before
        // the load and already reads B after it.
        Assert.Equal(new[] { "before A", "after B" }, events);
        // B's objects run on the next step, when SubSceneLoader adds Sub.
        Engine.Step(Dt);
        Assert.Equal("B", Core.SINGLETON.CurrentScene);
        Assert.Equal("Sub", Core.SINGLETON.CurrentSubScene);
        Assert.NotNull(GameObject.Find("Sub"));

        Assert.True(Core.SINGLETON.RemoveSubScene());
        // Only the first call finds a subscene to remove; the second returns false.
        Assert.False(Core.SINGLETON.RemoveSubScene());
        Engine.Step(Dt);   // GoBackOnNoSubscene goes back
        Engine.Step(Dt);
        Assert.Null(GameObject.Find("Sub"));
        Assert.Equal("A", Application.loadedLevelName);
        Assert.Equal("A", Core.SINGLETON.CurrentScene);

        Core.SINGLETON.GoBack();   // A alone on the stack: it stays there, and B still goes back to it
        Input.SetKey(KeyCode.Space, true);
        Engine.Step(Dt);
        Input.SetKey(KeyCode.Space, false);
        Engine.Step(Dt);
        // True again shows that B was reached a second time and loaded Sub anew, so its back step
        // returns to A once more.
        Assert.True(Core.SINGLETON.RemoveSubScene());
        Engine.Step(Dt);
        Engine.Step(Dt);
        Assert.Equal("A", Application.loadedLevelName);
    }

}
