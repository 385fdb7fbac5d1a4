/*
 * Fades a material's color once, from whatever color it has when enabled to EndColor over Time
 * seconds; each re-enable restarts the fade from the color it has then.
 */
using UnityEngine;

public class MaterialColorTransitionOneWay : MonoBehaviour {
	
    public bool UseRealTime;
    public Material Material;
    public Renderer Renderer;
    public Color EndColor;
    public float Time = 1;
    public string ColorMaterialShaderName = "_Color";

    private float _accumTime;
    private Color _BackUpColor;

    private void OnEnable()
    {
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
        _accumTime = 0;
        _BackUpColor = Material.GetColor(ColorMaterialShaderName);
    }

    private void OnDisable()
    {
    }

    public void SetTintColor(Color color)
    {
        Material.SetColor(ColorMaterialShaderName, color);
    }

    private void Update()
    {
        // Once _accumTime reaches Time the color is no longer written; with a Time of 0 or less
        // the fade never runs.
        if(_accumTime < Time)
        {
            _accumTime += DeltaTime();
            float proportion = _accumTime/Time;
            // Color.Lerp clamps its factor, so the last step lands exactly on EndColor, for
            // example a proportion of 1.2 with Time 1 and steps of 0.4.
            var color = Color.Lerp(_BackUpColor, EndColor, Mathf.Abs(proportion));
            SetTintColor(color);
        }
    }

    private float DeltaTime()
    {
        return (UseRealTime) ? P8Core.P8Time.TimeServer.RealDeltaTime : P8Core.P8Time.TimeServer.DeltaTime;
    }
}
