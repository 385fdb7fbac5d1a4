/*
 * Holds a trail renderer's trail at zero time from enabling until the next frame. Awake saves the
 * configured trail time and zeroes it, and OnEnable zeroes it again. The next Update, or an
 * mFollow message, restores the saved time.
 */
using P8Core;
using P8Core.P8Time;
using UnityEngine;

public class TrailRendererController : MonoBehaviour
{
    public TrailRenderer TrailRenderer;

    private Vector3 _pos_WS;

    public float _time = 1;
    private bool _first = true;

    void Awake()
    {
        _time = TrailRenderer.time;
        TrailRenderer.time = 0;
        _first = true;
    }

    void OnEnable()
    {
        TrailRenderer.time = 0;
        _first = true;
        _pos_WS = this.transform.position;
    }

    void Update()
    {
        if (_first)
        {
            TrailRenderer.time = _time;
            _first = false;
        }
    }

    void mFollow(Transform toFollow)
    {
        TrailRenderer.time = _time;
    }
}
