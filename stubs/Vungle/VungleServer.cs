// Stand-in for the Vungle rewarded-video service (VungleServer, global namespace). A video is always available;
// PlayAd "plays" a blank video for VideoSeconds of unscaled engine time, then calls back with true (watched), or
// false (skipped) for the one video a test's SkipNextVideoForTest() marked.
// SINGLETON creates the service on first use, on a GameObject kept across scene loads.
using System;
using UnityEngine;

public class VungleServer : MonoBehaviour
{
    public const float VideoSeconds = 1f;

    static VungleServer _instance;
    Action<bool> _onEnd;
    float _left;
    static bool _skipNext;

    public static VungleServer SINGLETON
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("VungleServer");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<VungleServer>();
            }
            return _instance;
        }
    }

    /// <summary>True unless a video is playing.</summary>
    public bool IsVideoAvailable { get { return _onEnd == null; } }

    /// <summary>For tests: the next video is skipped before its end (reported not watched).</summary>
    public static void SkipNextVideoForTest() { _skipNext = true; }

    public void PlayAd(Action<bool> onEnd)
    {
        Debug.Log("[Vungle] playing video");
        _onEnd = onEnd ?? (ok => { });
        _left = VideoSeconds;
    }

    void Update()
    {
        if (_onEnd == null) return;
        _left -= Time.unscaledDeltaTime;
        if (_left > 0f) return;
        Action<bool> cb = _onEnd;
        _onEnd = null;
        bool watched = !_skipNext;
        _skipNext = false;
        Debug.Log(watched ? "[Vungle] video watched" : "[Vungle] video skipped");
        cb(watched);
    }
}
