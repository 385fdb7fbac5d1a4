/*
 * Drives a fill bar from GUIGameServer.SINGLETON.CurrentPercent. Update copies the value only when
 * it changes and passes it to ApplyPercent, which clamps it, writes the shader's blend offsets and
 * toggles ScalePingPong. Every frame the tint is recomputed, blending from EmptyColor to
 * FullColor; at or above BlinkPercent it also flashes toward white on a one-second cycle.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8Input;

public class PercentCleaned : P8Component
{
	public float BlinkPercent = 1f;
	public float MinPercent = 0.05f;
	public ScalePingPong ScalePingPong;

	public float Percent_Trunk_Value = 25f;

	public GameObject PercentBar;
	Material percentBar_Material;
	/// <summary>
	/// Fetches the renderer's material once, on first use, and caches it; stays null while
	/// PercentBar is unassigned.
	/// </summary>
	Material PercentBar_Material{
		get{
			if((PercentBar != null) && (percentBar_Material == null))
				percentBar_Material = PercentBar.GetComponent<Renderer>().material;
			return percentBar_Material;
		}
	}

	public float Min_TextureOffset = 0.05f;
	public float Max_TextureOffset = 0.95f;

	public Color EmptyColor = Color.red;
	public Color FullColor = Color.green;

	private float _lineScaleX;
	private float _minLineScaleX;
	private float _maxLineScaleX;

	public Vector2 [] UVS = new Vector2[4];
	private float _percentage;

	#region UNITY_METHODS
	protected override void Start()
	{
		base.Start();
		_lineScaleX = this.transform.localScale.x;
		_minLineScaleX = -(_lineScaleX * 0.5f);
		_maxLineScaleX = _lineScaleX * 0.5f;
		ApplyPercent(0f);
	}

	protected override void Update()
	{
		base.Update();
		if(_percentage != GUIGameServer.SINGLETON.CurrentPercent)
		{
			_percentage = GUIGameServer.SINGLETON.CurrentPercent;
			ApplyPercent(_percentage);
		}
		if(PercentBar_Material != null)
		{
			SetPercentBarColor(_percentage);
		}
	}
	#endregion

	public bool D_Apply;
	Vector2 _offset;

	private float PercentToScale(float percent)
	{
		return _minLineScaleX + ((_maxLineScaleX - _minLineScaleX) * percent);
	}

	float _accumTime;
	
	private void ApplyPercent(float percent)
	{
		// Clamps to [MinPercent, 1], so the bar never shows empty; e.g. 0.02 becomes 0.05 and 1.3
		// becomes 1.
		percent = (percent > 1f) ? 1f : (percent < MinPercent) ? MinPercent : percent;
		if(PercentBar_Material != null)
		{
			// The right edge is the percent shifted left by the margin 1 - Max_TextureOffset; with
			// the defaults, 0.5 gives 0.45 and 1 gives 0.95.
			PercentBar_Material.SetFloat("m_BlendTextureOffsetXMax", (percent - (1f - Max_TextureOffset)));
			PercentBar_Material.SetFloat("m_BlendTextureOffsetXMin", Min_TextureOffset);
		}
		// Pulsing starts only when the clamped value reaches BlinkPercent, which with the default
		// of 1 means a full bar.
		if(this.ScalePingPong)ScalePingPong.enabled = percent >= BlinkPercent;
	}

	private void SetPercentBarColor(float percentage)
	{
		_accumTime += P8Time.TimeServer.DeltaTime;
		// Wraps the timer back into roughly [0, 1] so the flash repeats every second.
		if(_accumTime > 1f) _accumTime --;
		Color currentColor = Color.Lerp(EmptyColor, FullColor, percentage);

		if (percentage >= BlinkPercent)
		{
			// Just after the wrap _accumTime is near 0, so the colour is almost white and fades
			// back to the bar colour over the next second.
			currentColor = Color.Lerp(currentColor, Color.white, 1 - _accumTime);
		}
		
		PercentBar_Material.SetColor("m_Color", currentColor);
	}
}
