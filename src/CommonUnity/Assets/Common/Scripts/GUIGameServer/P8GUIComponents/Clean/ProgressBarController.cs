/*
 * Shows a shrinking gauge for GUIGameServer.SINGLETON.CurrentGasoline. Start fills the bar to
 * MaxSizeBar and sizes one tile as MaxSizeBar divided by the starting gasoline. Each change seen
 * in Update calls DecreaseBar, which sets a target one tile lower, and Update then shrinks the
 * bar's x scale toward it. The colour band follows the target; once the target ratio falls to
 * StartBlinkingPercent, the alert objects appear and the tint pulses toward dark red.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;

public class ProgressBarController : P8Component
{
	public GameObject Bar;
	
	public GameObject AlertText;
	public GameObject NoEnergyIcon;
	
	public Renderer ProgressBarRenderer;
	
	private Material BarColor;
	
	public float MaxSizeBar = 20f;
	
	private int _oldGasoline;
	private int _gasoline;
	private float _oneTile;
	private bool _decreasing;
	private float _newScaleX;
	
	private Color _currentBarColor;
	
	/// <summary>
	/// Uses the target width, not the displayed one, so colour and blinking react as soon as a
	/// decrease starts.
	/// </summary>
	private float ProgressBarPercent
	{
		get
		{
			return _newScaleX / MaxSizeBar;
		}
	}
	
	private float _sign = 1f;
	private float _stepTime;
	private float _inverse_stepTime;
	private float _accumTime;
	
	public float StartBlinkingPercent = 0.1f;
	protected override void Start()
	{
		base.Start();
		Bar.transform.localScale = new Vector3(MaxSizeBar,Bar.transform.localScale.y,Bar.transform.localScale.z);
		BarColor = ProgressBarRenderer.material;
		BarColor.color = new Color(0.29f,1f,0.01f,1f);
		_oldGasoline = GUIGameServer.SINGLETON.CurrentGasoline;
		_newScaleX = MaxSizeBar;
		AlertText.SetActive(false);
		NoEnergyIcon.SetActive(false);
		ResetBar(_oldGasoline);
	}
	
	protected override void Update()
	{
		base.Update();
		
		_gasoline = GUIGameServer.SINGLETON.CurrentGasoline;
		// Any change to the count, up or down, lowers the target by one tile.
		if(_gasoline != _oldGasoline)
		{
			_oldGasoline = GUIGameServer.SINGLETON.CurrentGasoline;
			DecreaseBar();
		}
		
		if(_decreasing)
		{	
			// Shrinks at half the full width per second; with MaxSizeBar 20 and 10 tiles, a tile
			// of 2 takes 0.2 s.
			float decreasing = MaxSizeBar * 0.5f * P8Time.TimeServer.DeltaTime;
			
			float currentScale = Bar.transform.localScale.x - decreasing;
			
			// On the frame that would overshoot, the bar snaps to the target and the animation
			// ends.
			if(currentScale > _newScaleX)
			{
				Bar.transform.localScale = new Vector3(currentScale,Bar.transform.localScale.y,Bar.transform.localScale.z);
			}
			else
			{
				_decreasing = false;
				
				Bar.transform.localScale = new Vector3(_newScaleX,Bar.transform.localScale.y,Bar.transform.localScale.z);
			}
			SetCurrentColor();
		}
		
		BlinkingProgressBar(_currentBarColor,new Color(0.75f,0f,0f,1f),0.25f);
	}
	
	void OnDisable () 
	{
		BarColor.color = new Color(0.29f,1f,0.01f,1f);
	}

	public void DecreaseBar()
	{
		// Measured from the current scale, so a call made mid-animation lowers the target from the
		// partly shrunk width.
		float c = Bar.transform.localScale.x - _oneTile;
		_newScaleX = c > MaxSizeBar ? MaxSizeBar : c;
		
		_decreasing = true;
	}
	
	public void ResetBar(int totalTiles)
	{
		Bar.transform.localScale = new Vector3(MaxSizeBar,Bar.transform.localScale.y,Bar.transform.localScale.z);
		_oneTile = MaxSizeBar / totalTiles;
		_currentBarColor = new Color(0.29f,1f,0.01f,1f);
		_decreasing = false;
	}
	
	private void SetCurrentColor()
	{
		// Bands: below 0.25 red, below 0.5 yellow, below 0.75 yellow-green, otherwise green.
		if(ProgressBarPercent < 0.25f)
		{
			_currentBarColor = new Color(1f,0f,0f,1f);
		}
		else if( (ProgressBarPercent >= 0.25f) && (ProgressBarPercent < 0.5f))
		{

			_currentBarColor = new Color(1f,0.95f,0f,1f);
		}
		else if( (ProgressBarPercent >= 0.5f) && (ProgressBarPercent < 0.75f))
		{
			_currentBarColor = new Color(0.84f,1f,0.13f,1f);
		}
		else
		{
			_currentBarColor = new Color(0.29f,1f,0.01f,1f);
		}
	}
	
	private void BlinkingProgressBar(Color a, Color b, float totalTime)
	{
		// This branch also sets _stepTime and its inverse, which the blinking branch relies on;
		// the bar starts full, so it runs first whenever StartBlinkingPercent is below 1.
		if(ProgressBarPercent > StartBlinkingPercent)
		{
			//Assumes that if is not blinking, no point to do the job to go back from b to a. 
			_stepTime = totalTime;
			_inverse_stepTime = 1f / _stepTime;
			_accumTime = 0f;
			_sign = 1f;

			BarColor.color = a;
		}
		else
		{
			AlertText.SetActive(true);
			NoEnergyIcon.SetActive(true);
		
			// Ping-pongs the timer between 0 and totalTime; the clamp below keeps the lerp factor
			// in [0, 1] when the timer steps past either end.
			_accumTime += P8Time.TimeServer.DeltaTime * _sign;
			if(_accumTime > _stepTime)
			{
				_sign = -1f;
			}
			if(_accumTime < 0f)	
			{
				_sign = 1f;
			}

			float percent = _accumTime * _inverse_stepTime;
			percent = (percent > 1f) ? 1f : (percent < 0f) ? 0f : percent;

			BarColor.color = Color.Lerp(a,b,percent);
		}
	}
}
