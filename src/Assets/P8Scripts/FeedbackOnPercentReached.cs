/*
 * Gives visual feedback when the mission percentage goal is met or lost, driven by events from
 * GUIGameServer. Start subscribes to both events, turns the ScalePingPong pulse off and paints the
 * renderer with the start colour. On success the material switches to the success colour and a
 * pulse runs: the first half cycle uses IncreasingScaleTime, the rest uses DeacrasingScaleTime,
 * and the pulse disables itself when the full cycle completes. Losing the goal only restores the
 * start colour.
 */
using UnityEngine;

public class FeedbackOnPercentReached : MonoBehaviour
{
    public ScalePingPong PingPong = null;
    public Color MissionStartColor = Color.white;
    public Color MissionSuccessColor = Color.white;
    public Renderer MissionColorRenderer = null;
    public string ColorShaderString = "_MainColor";
    public float IncreasingScaleTime = 0.5f;
    public float DeacrasingScaleTime = 0.1f;

    void Start ()
    {
        // Subscribing in Start relies on GUIGameServer.Awake having already set the singleton.
        GUIGameServer.SINGLETON.OnPercentReached += SINGLETON_OnPercentReached;
        GUIGameServer.SINGLETON.OnPercentLost += SINGLETON_OnPercentLost;

        PingPong.enabled = false;
        MissionColorRenderer.material.SetColor(ColorShaderString, MissionStartColor);
    }

    void OnDisable()
    {

    }

    void OnDestroy()
    {
        // GUIGameServer clears its singleton in its own OnDestroy, so it may already be null by
        // the time this runs.
        if (GUIGameServer.SINGLETON != null)
        {
            GUIGameServer.SINGLETON.OnPercentReached -= SINGLETON_OnPercentReached;
            GUIGameServer.SINGLETON.OnPercentLost -= SINGLETON_OnPercentLost;
        }
    }

    void SINGLETON_OnPercentReached(GUIGameServer obj)
    {
        MissionColorRenderer.material.SetColor(ColorShaderString, MissionSuccessColor);
        PingPong.enabled = true;
        PingPong.PingPongTime = IncreasingScaleTime;
        // Both pulse handlers remove themselves when they fire.
        PingPong.OnCycleComplete += PingPong_OnCycleComplete;
        PingPong.OnSemicycleComplete += PingPong_OnSemicycleComplete;

    }

    void PingPong_OnSemicycleComplete(ScalePingPong obj)
    {
        PingPong.OnSemicycleComplete -= PingPong_OnSemicycleComplete;
        // The rest of the pulse runs at the shorter time, 0.1 s by default against 0.5 s for the
        // first half.
        PingPong.PingPongTime = DeacrasingScaleTime;
    }

    void SINGLETON_OnPercentLost(GUIGameServer obj)
    {
        MissionColorRenderer.material.SetColor(ColorShaderString, MissionStartColor);
    }

    void PingPong_OnCycleComplete(ScalePingPong obj)
    {
        PingPong.enabled = false;
        PingPong.OnCycleComplete -= PingPong_OnCycleComplete;
    }
}
