/*
 * Continuously tints a material, blending StartColor to EndColor by the absolute sine or cosine of
 * a running clock, and restores the material's original color when disabled.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;

public class MaterialColorTransition : P8Component
{
    public enum TShinningForm
    {
        SIN,
        COS
    }

    public bool UseRealTime;
    public TShinningForm _shinningForm;
    public Material Material;
    public Renderer Renderer;
    public Color StartColor;
    public Color EndColor;
    public string ColorMaterialShaderName = "_Color";

    private Color _BackUpColor;
    protected float _time = 0;
    public float _timeFactor = 1;
    public float _coeficient = 1;
    public float _offsetTime = 1;

    protected override void Start()
    {
        base.Start();
    }

    private void OnEnable()
    {
        // Material is resolved in this order: the assigned one, then the assigned Renderer's, then
        // this object's own renderer.
        if (Material == null)
        {
            if (Renderer == null)
            {
                Material = gameObject.GetComponent<Renderer>().material;
            }
            else
            {
                Material = Renderer.material;
            }
        }
        // _offsetTime sets the starting phase; with COS and an offset of 0, the cycle would begin
        // at EndColor.
        _time = _offsetTime;

        _BackUpColor = Material.GetColor(ColorMaterialShaderName);
        SetTintColor(StartColor);
    }

    private void OnDisable()
    {
        SetTintColor(_BackUpColor);
    }

    public void SetTintColor(Color color)
    {
        Material.SetColor(ColorMaterialShaderName, color);
    }

    protected override void Update()
    {
        base.Update();
        _time += DeltaTime() * _timeFactor;
        float sinTime = (_shinningForm == TShinningForm.SIN) ? Mathf.Sin(_time) : Mathf.Cos(_time); 
        // Taking the absolute value gives a period of π: at _timeFactor 1 with SIN, the color
        // reaches EndColor when _time is about 1.57 and returns to StartColor at about 3.14.
        var color = Color.Lerp(StartColor, EndColor, Mathf.Abs(sinTime));
        SetTintColor(color);
    }

    private float DeltaTime()
    {
        return (UseRealTime) ? TimeServer.RealDeltaTime : TimeServer.DeltaTime;
    }

}
