/*
 * Gives free credits over time while the player's wallet is below a cap, and saves a persistent
 * stamp so time spent away also counts. The singleton survives scene loads and reads its limits
 * from config in Start. The first Update pays for the whole periods between the saved stamp and
 * launch. After that, each Update starts or clears the stamp by wallet level, counts real seconds,
 * and pays when a period completes in a scene that is not excluded.
 */
using UnityEngine;
using System.Collections.Generic;
using P8Core;
using P8Core.P8Time;
using System;

public class TimeStampServer : MonoBehaviour {

	#region Singleton	
	private static TimeStampServer _instance = null;
	public static TimeStampServer SINGLETON
	{ 
		get { return _instance; }
	}

	#endregion
	
	#region Bool 
	public bool PlayerUnderMoney
	{
		get {return PlayersServer.SINGLETON.Player0.Wallet < MAX_FREE_CREDITS_BY_TIME; }
	}

	/// <summary>
	/// Lets FirstIncome run once, and tells OnEnable whether Start has already subscribed.
	/// </summary>
	private bool _firstIncome = true;
	#endregion
	#region events And Delegates
	public delegate void OnTimeStamped();
	#endregion
	#region Inspector Fields

	public TextMesh          TimeLeftText;
	/// <summary>
	/// While the current scene is listed, a due income waits and the seconds keep adding up.
	/// </summary>
	public List<string>      ScenesWhereNotIncomes = new List<string>();

	//Constantes 
	public int MAX_FREE_CREDITS_BY_TIME = 300;
	public int FREE_CREDITS_PER_INCOME = 100;
	/// <summary>
	/// Used as a divisor, so it must be above zero.
	/// </summary>
	public int SECONDS_PER_FREE_INCOME = 60;
	#endregion
	#region Private Fields
	public DateTime StartingDateTime;
	public DateTime LastStartingDateTime;
	public DateTime StampTime;
	private float          _seconds;
	private bool		   _stamp;
	private bool  SceneAllowsIncomes = true;

	public int WaitingTime;
	#endregion



	// Use this for initialization
	void Awake () 
	{
		_instance = this;	
		DontDestroyOnLoad(this);
		StartingDateTime = DateTime.Now;
	}

	void Start()
	{
		// OnEnable runs before Start, so the first subscription is made here; OnEnable adds it
		// back only on later enables.
		Core.SINGLETON.OnLevelLoaded += SINGLETON_OnLevelLoaded;
		ConfigServer.SINGLETON.LightBoard.GetInt("MAX_FREE_CREDITS_BY_TIME", ref MAX_FREE_CREDITS_BY_TIME);
		ConfigServer.SINGLETON.LightBoard.GetInt("FREE_CREDITS_PER_INCOME", ref FREE_CREDITS_PER_INCOME);
		ConfigServer.SINGLETON.LightBoard.GetInt("SECONDS_PER_FREE_INCOME", ref SECONDS_PER_FREE_INCOME);
	
	}

	void FirstIncome()
	{
		if(_firstIncome)
		{
			_firstIncome = false;
		string TimeString = ConfigServer.SINGLETON.PersistentBoard["TIME_STAMP"];
		if (!string.IsNullOrEmpty (TimeString))
			{
				// Set first so that EnableTimeStamp in this Update keeps the restored seconds
				// instead of resetting them to zero.
				StampEnable = true;
				StampTime = P8Time.TimeServer.StringToDateTime (TimeString);
				int m_oldSecondsOff = SecondsOff();
				// Example with 60 s periods, 100 credits each and a 300 cap: 250 s away leaves 10
				// s counted, and 4 periods give 400, capped to 300.
				_seconds = m_oldSecondsOff%SECONDS_PER_FREE_INCOME;

				int freePeriods = m_oldSecondsOff/SECONDS_PER_FREE_INCOME;
				int freeAmount = freePeriods*FREE_CREDITS_PER_INCOME;

				freeAmount = freeAmount>MAX_FREE_CREDITS_BY_TIME ? MAX_FREE_CREDITS_BY_TIME : freeAmount;
				freeAmount = freeAmount<0                    ? 0                       : freeAmount;
				Debug.Log("Free Amount"+freeAmount);
				IncreasePlayerCredits(freeAmount);
				// The stamp moves forward by every whole period counted, even those cut by the
				// cap, so only the remainder carries over.
				StampTime = StampTime.AddSeconds(freePeriods*SECONDS_PER_FREE_INCOME);
				ConfigServer.SINGLETON.PersistentBoard["TIME_STAMP"] = P8Time.TimeServer.DateTimeToString(StampTime);
			}
		}
	}

	void OnEnable () {
		// back on after OnDisable (Start, before the first income, adds it the first time)
		if (!_firstIncome)
			Core.SINGLETON.OnLevelLoaded += SINGLETON_OnLevelLoaded;
	}

	void OnDisable () {
		Core.SINGLETON.OnLevelLoaded -= SINGLETON_OnLevelLoaded;
	}

	void SINGLETON_OnLevelLoaded ()
	{
		SceneAllowsIncomes = !ScenesWhereNotIncomes.Contains (Core.SINGLETON.CurrentScene);	
	}

	void Update () 
	{		
		FirstIncome();
	

		if (PlayerUnderMoney)
			EnableTimeStamp();
		else
			DisableTimeStamp();
			
		if (StampEnable)
		{
			_seconds += P8Core.P8Time.TimeServer.RealDeltaTime;
		
			// After paying, the stamp is cleared. The next Update starts a fresh one at zero if
			// the wallet is still under the cap, so seconds past the last whole period are
			// dropped.
			if (_seconds >= SECONDS_PER_FREE_INCOME)
			{
				if(SceneAllowsIncomes)
				{
					int IncomePeriods = (int)_seconds / SECONDS_PER_FREE_INCOME;
					int FreeAmount = FREE_CREDITS_PER_INCOME * IncomePeriods;
				
					FreeAmount = FreeAmount > MAX_FREE_CREDITS_BY_TIME ? MAX_FREE_CREDITS_BY_TIME : FreeAmount;
					FreeAmount = FreeAmount < 0 ? 0 : FreeAmount;

					IncreasePlayerCredits(FreeAmount);
					DisableTimeStamp ();
				}
			}
			else if(TimeLeftText)
			{
				// The countdown is shown only while a period is still running; for example, 60 -
				// 12.4 displays 47 seconds.
				TimeLeftText.text = UTILS.FormatSeconds((int)(SECONDS_PER_FREE_INCOME - _seconds));
			}
		}

		WaitingTime = (int)_seconds;
	}		
		
	#region Stamp control
	public bool StampEnable
	{
		get
		{
			return _stamp;
		}

		set
		{
			_stamp = value;
		}
	}

	void EnableTimeStamp()
	{
		if (!StampEnable)
		{
			StampTime = DateTime.Now;
			ConfigServer.SINGLETON.PersistentBoard["TIME_STAMP"] = P8Time.TimeServer.DateTimeToString(StampTime);
			_seconds = 0;
			StampEnable = true;
		}
	}

	void DisableTimeStamp()
	{
		if (StampEnable)
		{
			StampEnable =  false;
			// Clearing the saved stamp means the next launch pays nothing for offline time.
			ConfigServer.SINGLETON.PersistentBoard ["TIME_STAMP"] = null;
		}
	}

	void IncreasePlayerCredits(int amount)
	{
		PlayersServer.SINGLETON.Player0.IncreaseWallet(amount);
		PlayersServer.SINGLETON.Player0.SaveWalletInDB();
	}

	int SecondsOff()
	{
		return P8Time.TimeServer.SecondsFromDateTime(StampTime, StartingDateTime);
	}

	#endregion
}
