/*
 * Tests InputServer's tap handling in small scenes built inline. Buttons are box colliders with
 * BSetActiveObjectOnPress, which hides a target, so target.activeSelf shows whether a press
 * landed. Load resets the engine and registers a scene with the server, a main camera and the
 * test's objects. It then runs one step so they all start before any input.
 */
using P8Core.P8GUI;
using P8Core.P8Input;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class InputServerTests
{
    static Camera NewCamera(string name, float depth, int cullingMask)
    {
        Camera c = new GameObject(name).AddComponent<Camera>();
        c.orthographic = true;
        c.depth = depth;
        c.cullingMask = cullingMask;
        // At z -10 with no rotation, the camera looks along +z, so objects placed at the origin
        // lie at screen centre.
        c.transform.position = new Vector3(0, 0, -10);
        return c;
    }

    /// <summary>A scene with an InputServer and a camera, plus what build adds.</summary>
    static void Load(System.Action build)
    {
        Engine.Reset();
        Engine.RegisterScene("T", () => {
            new GameObject("Input").AddComponent<InputServer>();
            // A culling mask of -1 has every bit set, so the main camera sees all layers.
            NewCamera("Main Camera", 0, -1).tag = "MainCamera";
            build();
        });
        Engine.LoadNow("T");
        Engine.Step(Play.Step);
    }

    /// <summary>A button that hides target when tapped.</summary>
    static BSetActiveObjectOnPress Button(string name, GameObject target, Vector3 at)
    {
        GameObject go = new GameObject(name);
        go.transform.position = at;
        go.AddComponent<BoxCollider>();
        BSetActiveObjectOnPress b = go.AddComponent<BSetActiveObjectOnPress>();
        b.m_GameObjectToSet = target;
        b.m_SetActive = false;
        return b;
    }

    [Fact]
    public void TappingAButtonDoesItsActionAndReleasingElsewhereDoesNot()
    {
        GameObject target = null;
        Load(() => { target = new GameObject("Target"); Button("Button", target, Vector3.zero); });

        // Screen centre lies over the button at the origin; the release at 10,10 is away from it.
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Input.SetMouseButton(0, true);
        Engine.Step(Play.Step);
        Assert.True(InputServer.SINGLETON.Pressing);
        Input.mousePosition = new Vector3(10, 10, 0);
        Input.SetMouseButton(0, false);
        Engine.Step(Play.Step);
        // A press released off the button does nothing, and Pressing is cleared on the release.
        Assert.True(target.activeSelf);
        Assert.False(InputServer.SINGLETON.Pressing);

        Assert.True(Play.Tap("Button"));
        Assert.False(target.activeSelf);
    }

    [Fact]
    public void ADisabledP8ButtonOrADeactivatedServerKeepsTheButtonFromBeingPressed()
    {
        GameObject target = null;
        P8Button widget = null;
        // P8Button sits on the same object as the press handler and gates it.
        Load(() => { target = new GameObject("Target"); widget = Button("Button", target, Vector3.zero).gameObject.AddComponent<P8Button>(); });

        widget.enabled = false;
        Play.Tap("Button");
        Assert.True(target.activeSelf);

        widget.enabled = true;
        // The server's Activated flag alone blocks the press too.
        InputServer.SINGLETON.Activated = false;
        Play.Tap("Button");
        Assert.True(target.activeSelf);

        InputServer.SINGLETON.Activated = true;
        Play.Tap("Button");
        Assert.False(target.activeSelf);
    }

    [Fact]
    public void TheCameraOnTopIsRaycastFirstUnlessInputIsIsolatedToAnother()
    {
        GameObject worldTarget = null, guiTarget = null;
        Camera main = null;
        Load(() => {
            int ui = LayerMask.NameToLayer("UI");
            main = Camera.main;
            // The main camera sees every layer except UI, while the GUI camera, at depth 1 and so
            // on top, sees only UI.
            main.cullingMask = ~(1 << ui);
            NewCamera("GUI Camera", 1, 1 << ui);
            worldTarget = new GameObject("WorldTarget");
            guiTarget = new GameObject("GuiTarget");
            Button("World", worldTarget, new Vector3(0, 0, 5));
            // Both buttons lie at screen centre, World behind at z 5, so a tap at World's point
            // hits whichever camera is raycast first.
            Button("Gui", guiTarget, Vector3.zero).gameObject.layer = ui;
        });

        Play.Tap("World");
        // The GUI camera is raycast first, so the Gui button takes the tap aimed at World.
        Assert.False(guiTarget.activeSelf);
        Assert.True(worldTarget.activeSelf);

        new GameObject("Isolate").AddComponent<DoNotPropagateInputRays>().CameraIsolated = main;
        // One step lets the isolation component start; with input isolated to the main camera, the
        // next tap reaches World.
        Engine.Step(Play.Step);
        Play.Tap("World");
        Assert.False(worldTarget.activeSelf);
    }

    [Fact]
    public void EscapeIsManagedByAvoidEscWhileEnabledAndElseReachesBEscapeButtons()
    {
        GameObject target = null;
        AvoidESC avoid = null;
        Load(() => {
            target = new GameObject("Target");
            Button("Back", target, new Vector3(100, 0, 0)).gameObject.AddComponent<BEscape>();
            avoid = new GameObject("Alert").AddComponent<AvoidESC>();
        });

        // While AvoidESC is enabled, Escape doesn't reach BEscape.
        Play.Key("Escape");
        Assert.True(target.activeSelf);

        avoid.enabled = false;
        Play.Key("Escape");
        Assert.False(target.activeSelf);
    }
}
