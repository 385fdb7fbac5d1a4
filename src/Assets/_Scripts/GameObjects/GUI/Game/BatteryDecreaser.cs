/*
 * Shrinks a bar in proportion to the gasoline left, measured against the amount present when Start
 * ran. Only x and z shrink; y keeps its starting value.
 */
using P8Core;
using UnityEngine;

/// <summary>
/// Missisipi on Fire
/// </summary>
public class BatteryDecreaser : P8Core.P8Component
{
    public Transform BarTransform;
    public Vector3 ScaleModificator = new Vector3(1, 0, 0);

    private Vector3 _startScale;
    private Vector3 _scale = new Vector3();

    public float D_percent;
    public float D_gasoline;

    float inverse_total_gasoline;

    protected override void Start()
    {
        base.Start();
        _startScale = BarTransform.localScale;
        // The amount read here counts as full. Taking the reciprocal once turns each frame's ratio
        // into a multiply: a start of 50 gives 0.02, so 25 left yields percent 0.5 and a half-size
        // bar.
        inverse_total_gasoline = 1.0f / GUIGameServer.SINGLETON.CurrentGasoline;
    }

    protected override void Update()
    {
        base.Update();

        float percent = GUIGameServer.SINGLETON.CurrentGasoline * inverse_total_gasoline;
        

        _scale = _startScale;
        _scale.x = _startScale.x*percent;
        _scale.z = _startScale.z*percent;

        BarTransform.localScale = _scale;

        //Debug
        D_percent = percent;
        D_gasoline = GUIGameServer.SINGLETON.CurrentGasoline;


    }
}
