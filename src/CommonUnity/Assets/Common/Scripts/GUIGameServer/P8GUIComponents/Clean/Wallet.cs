/*
 * Mirrors Player0's wallet in MoneyCounter. Update polls the amount every frame. On a change it
 * rewrites the text and spawns a positive or negative credits effect carrying the signed
 * difference. It also enlarges the counter by 5% and restores the scale 0.1 s later. Only
 * increases play a sound.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8Sound;

public class Wallet : MonoBehaviour
{
	public TextMesh MoneyCounter;
	
	int _oldMoney;
	
	Vector3 _startScale;
	Vector3 _endScale;
	
	IAlarmData _alarm;
	Color _normalColor;
	public Color Positive;
	public Color Negative;

	Transform _transformCached;
	Transform TransformCached
	{
		get
		{
			if(_transformCached == null)
				_transformCached = this.transform;
			return _transformCached;
		}
	}

	void Awake()
	{
		// Without a player, the counter starts at 0.
		if(PlayersServer.SINGLETON.Player0 != null)
		{
			_oldMoney = PlayersServer.SINGLETON.Player0.Wallet;
		}
		MoneyCounter.text = UTILS.FormatMoney(_oldMoney);
		
		_startScale = this.transform.localScale;
		
		_endScale = _startScale * 1.05f;

		_normalColor = MoneyCounter.color;
	}
	
	void Update()
	{
		if(PlayersServer.SINGLETON.Player0.Wallet != _oldMoney)
		{
			// Signed change, e.g. 150 to 120 gives -30, which is also the value the effect
			// receives.
			int _direction = PlayersServer.SINGLETON.Player0.Wallet - _oldMoney;
			
			if(_direction < 0)
			{
				PlayerWalletDecrease(PlayersServer.SINGLETON.Player0,_oldMoney,PlayersServer.SINGLETON.Player0.Wallet);
			}
			else
			{
				PlayerWalletIncrease(PlayersServer.SINGLETON.Player0,_oldMoney,PlayersServer.SINGLETON.Player0.Wallet);
			}
			
			// Updated after the handlers, which need the old amount to compute the difference.
			_oldMoney = PlayersServer.SINGLETON.Player0.Wallet;
		}
	}
	
	/// <summary>
	/// Added to the counter's position to place the credits effect.
	/// </summary>
	Vector3 _modVector = new Vector3(0f,1f,-5f);
	private void PlayerWalletIncrease(PlayerSoot owner,int oldAmount,int currentAmount)
	{
		MoneyCounter.text = UTILS.FormatMoney(currentAmount);
		
		GameObject credits = ParticlesServer.SINGLETON["NUMBER_CREDITS_POSITIVE"];
		
		credits.transform.position = TransformCached.position + _modVector;
		
		// Receivers without mInitCredits are skipped rather than raising an error.
		credits.SendMessage("mInitCredits", currentAmount - oldAmount, SendMessageOptions.DontRequireReceiver);

		P8Utils.FactoryRelease(credits, 0.8f);
			
		this.transform.localScale = _endScale;
		
		// Called by name, so renaming RestoreMoneyAndScale breaks the scale reset without a
		// compile error.
		Invoke("RestoreMoneyAndScale",0.1f);
		
		SoundServer.SINGLETON.PlaySound("CreditsForClean");
	}

	private void PlayerWalletDecrease(PlayerSoot owner,int oldAmount, int currentAmount)
	{
		MoneyCounter.text = UTILS.FormatMoney(currentAmount);
		
		GameObject credits = ParticlesServer.SINGLETON["NUMBER_CREDITS_NEGATIVE"];
		
		credits.transform.position = TransformCached.position + _modVector;
		
		credits.SendMessage("mInitCredits", currentAmount - oldAmount, SendMessageOptions.DontRequireReceiver);

		P8Utils.FactoryRelease(credits, 0.8f);
				
		this.transform.localScale = _endScale;
		
		Invoke("RestoreMoneyAndScale",0.1f);
	}

	void OnDestroy()
	{
		AlarmData.DeactivateAlarm(ref _alarm);
	}
	
	void OnAlarm(IAlarmData data)
	{
		RestoreMoneyAndScale();
	}
	
	void RestoreMoneyAndScale()
	{
		this.transform.localScale = _startScale;
		MoneyCounter.color = _normalColor;
	}
}
