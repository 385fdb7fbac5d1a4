/*
 * Sweeps the _BlendTex texture offset across a material to produce a passing shine. Each
 * UpdateByTime call starts CoPingPong if none is running. The coroutine sets _Distance to 1,
 * advances the offset over PingPongTime seconds, then sets _Distance back to 0. Update refreshes
 * TimeToUpdate from TransitionTime every frame before the base update, so edits to TransitionTime
 * take effect while it runs.
 */
using UnityEngine;
using System.Collections;
using P8Core;
using P8Core.P8Time;

public class MaterialShineEffect : P8Component
{
    public Material MarkMaterial;
    public float U_speed = 1f;
    public float V_speed = 1f;
    public Vector2 _tilingVector = new Vector2(0.5f,1f);

    public float PingPongTime = 1;
    public float TransitionTime = 2;

    private float _accumTime; 
    private bool _doingTransition;

    private void OnEnable ()
    {
        _doingTransition = false;
        if(MarkMaterial == null) MarkMaterial = GetComponent<Renderer>().material;
        MarkMaterial.SetTextureOffset("_BlendTex", Vector2.zero);
        MarkMaterial.SetFloat ("_Distance", 0);

        TimeToUpdate = TransitionTime;
        ResetUpdatedTime ();
    }

    private void OnDisable ()
    {
        MarkMaterial.SetTextureOffset("_BlendTex", Vector2.zero);
        MarkMaterial.SetFloat ("_Distance", 0);
        _doingTransition = false;
    }

    protected override void Update ()
    {
        TimeToUpdate = TransitionTime;
        base.Update ();
    }

    protected override void UpdateByTime (float timePassed)
    {
        base.UpdateByTime (timePassed);
        
        if (!_doingTransition)
        {
            StartCoroutine (CoPingPong ());
        }
    }

    private IEnumerator CoPingPong()
    {
        if(!_doingTransition)
        {
            _doingTransition = true;

            // This is a single pass: passes drops to 0 on the first wrap, so StartFactor(0) below
            // is not reached.
            int passes = 1;
            
            float inversePingPongTime = 1/PingPongTime;

            StartFactor(1);
            while(passes > 0)
            {
                float deltaTime = Mathf.Min(TimeServer.DeltaTime, PingPongTime);
                
                _accumTime += deltaTime;

                ApplyFactor(_accumTime * inversePingPongTime);
                
                if(_accumTime > PingPongTime)
                {
                    EndFactor(1);
                    // The remainder past PingPongTime is kept, so the next run starts with that
                    // small head start.
                    _accumTime -= PingPongTime;
                    passes--;
                    if(passes > 0)
                    {
                        StartFactor(0);
                    }
                }
                
                yield return null;
            }
			
            _doingTransition = false;
        }
    }

    private void StartFactor(float p)
    {
        MarkMaterial.SetFloat ("_Distance", 1);
    }

    private void EndFactor(float p)
    {
        MarkMaterial.SetFloat ("_Distance", 0);
    }

    private void ApplyFactor(float pingPongFactor) // PingPongFactor between 0..1
    {
        // Maps 0..1 to -speed..+speed: with U_speed 1, p 0 gives -1, p 0.5 gives 0 and p 1 gives
        // +1.
        float scaleX = (2*pingPongFactor -1)*U_speed;
        float scaleY = (2*pingPongFactor -1)*V_speed;
        var c = new Vector2(scaleX,scaleY);
        MarkMaterial.SetTextureOffset("_BlendTex", c);
        // Tiling is reapplied every frame from _tilingVector.
        MarkMaterial.SetTextureScale("_BlendTex", _tilingVector);
    }
}
