/*
 * When enabled, fills the medal panel with the player's gameplay time, shown only if above zero
 * and tinted by medal, plus the gold, silver and bronze times read from the light board.
 */
using UnityEngine;

public class MedalTime : P8Core.P8Component
{
	public TextMesh PlayerTime;
	public TextMesh GoldTime;
	public TextMesh SilverTime;
	public TextMesh BronzeTime;

	private int _playerSeconds;

	// Use this for initialization
	void OnEnable ()
	{
		int minutes = 0;
		int seconds = 0;
		int time = 0;
		_playerSeconds = (int)GameplayTimeServer.SINGLETON.Time;
		if (_playerSeconds > 0 && PlayerTime != null)
		{
			
			PlayerTime.text = UTILS.FormatSeconds(_playerSeconds, out minutes, out seconds);
			SetColor();
		}
		
		ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.MEDAL_GOLD, ref time);
		GoldTime.text = UTILS.FormatSeconds(time, out minutes, out seconds);
		ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.MEDAL_SILVER, ref time);
		SilverTime.text = UTILS.FormatSeconds(time, out minutes, out seconds);
		ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.MEDAL_BRONZE, ref time);
		BronzeTime.text = UTILS.FormatSeconds(time, out minutes, out seconds);
	}

	/// <summary>
	/// Uses GUIGameServer's thresholds, not the board values shown beside it, as upper bounds
	/// checked from gold down. For example, with gold 60 and silver 90, 75 s gets silver grey; a
	/// time slower than bronze stays white.
	/// </summary>
	void SetColor()
	{
		if (_playerSeconds <= GUIGameServer.SINGLETON.GoldTime)
		{
			PlayerTime.color = new Color(249f/255,253f/255,62f/255);
		}
		else if (_playerSeconds <= GUIGameServer.SINGLETON.SilverTime)
		{
			PlayerTime.color = new Color(214f/255,214f/255,214f/255);
		}
		else if (_playerSeconds <= GUIGameServer.SINGLETON.BronzeTime)
		{
			PlayerTime.color = new Color(153f/255,72f/255,0f/255);
		}
		else
		{
			PlayerTime.color = Color.white;
		}
	}
}
