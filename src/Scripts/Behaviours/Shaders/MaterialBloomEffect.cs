/*
 * Animates the shader float _Distance on one or more materials as a rise-and-fall pulse. Each
 * UpdateByTime call starts the CoPingPong coroutine unless one is already running. The coroutine
 * sweeps _accumTime from 0 up to PingPongTime and back, one step per frame, and writes
 * (_accumTime/PingPongTime + MinValue) * Factor to every material. OnEnable and OnDisable reset
 * the value to 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using P8Core;
using P8Core.P8Time;

public class MaterialBloomEffect : P8Component
{
    public List<Material> MarkMaterials = new List<Material>();
    public float Factor = 1;
    public float MinValue = 0;
    public float PingPongTime = 1;
    public float TransitionTime = 2;

    private float _accumTime;
    private bool _doingPingPong;
    private float _dir = 1;

    private void OnEnable ()
    {
        // With no materials listed, the renderer's own material is used, so a Renderer is required
        // in that case.
        if(MarkMaterials.Count == 0)
            MarkMaterials.Add(GetComponent<Renderer>().material);
        for (int i = 0; i < MarkMaterials.Count; i++) {
            MarkMaterials[i].SetFloat ("_Distance", 0);
        }

        TimeToUpdate = TransitionTime;
        ResetUpdatedTime ();
    }
	
    private void OnDisable ()
    {
        for (int i = 0; i < MarkMaterials.Count; i++) {
            MarkMaterials[i].SetFloat ("_Distance", 0);
        }
        _doingPingPong = false;
    }

    protected override void UpdateByTime (float timePassed)
    {
        base.UpdateByTime (timePassed);

        if (!_doingPingPong)
        {
            StartCoroutine (CoPingPong ());
        }
    }

    private IEnumerator CoPingPong()
    {
        if(!_doingPingPong)
        {
            _doingPingPong = true;

            // Two passes make one pulse, up and then down; after both, _dir is +1 and _accumTime
            // is 0 again for the next run.
            int passes = 2;

            while(passes > 0)
            {
                float deltaTime = Mathf.Min(TimeServer.DeltaTime, PingPongTime);
                
                _accumTime += deltaTime * _dir;

                float pingPongFactor = ((_accumTime / PingPongTime) + MinValue);

                ApplyFactor(pingPongFactor);
                
                if(_accumTime > PingPongTime || _accumTime < 0)
                {
                    // Clamping pins the turning point: with PingPongTime 1, an _accumTime of 1.1
                    // becomes 1 and the sweep then heads down.
                    _accumTime = (_accumTime > PingPongTime) ? PingPongTime : (_accumTime < 0) ? 0 : _accumTime;
                    _dir *= -1;
                    passes--;
                }
                
                yield return null;
            }
			
            _doingPingPong = false;
        }
    }

    private void ApplyFactor(float pingPongFactor)
    {
        for (int i = 0; i < MarkMaterials.Count; i++) {
            MarkMaterials[i].SetFloat ("_Distance", (pingPongFactor) * Factor);
        }
    }
}
