using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace P8Core.P8Time
{
	/// <summary>
	/// The game's clock: DeltaTime is the game's time step (nothing passes while the game is paused), RealDeltaTime
	/// the player's. Alarms call back once their seconds have passed; a pausable alarm waits while the game is paused.
	/// </summary>
	public class TimeServer : P8Component
	{
		static TimeServer _instance = null;
		static bool _paused = false;
		const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";

		readonly List<AlarmData> _alarms = new List<AlarmData>();

		public static TimeServer SINGLETON {
			get { return _instance; }
		}

		public static float DeltaTime {
			get { return _paused ? 0f : Time.deltaTime; }
		}

		public static float RealDeltaTime {
			get { return Time.unscaledDeltaTime; }
		}

		internal static bool IsPaused {
			get { return _paused; }
		}

		public bool IsGamePaused {
			get { return _paused; }
		}

		void Awake()
		{
			_instance = this;
			_paused = false;
		}

		protected override void OnDestroy()
		{
			if (_instance == this)
				_instance = null;
			base.OnDestroy();
		}

		public static void Pause()
		{
			if (_paused)
				return;
			_paused = true;
			foreach (P8Component c in UnityEngine.Object.FindObjectsOfType<P8Component>())
				c.OnPause();
		}

		public static void Resume()
		{
			if (!_paused)
				return;
			_paused = false;
			foreach (P8Component c in UnityEngine.Object.FindObjectsOfType<P8Component>())
				c.OnContinue();
		}

		/// <summary>Calls back once seconds have passed: of game time when pausable (the default), else of real time.</summary>
		public IAlarmData addAlarm(object owner, float seconds, bool loop, AlarmHandler callback, bool pausable = true)
		{
			AlarmData alarm = new AlarmData { owner = owner, Seconds = seconds, Loop = loop, Pausable = pausable, Callback = callback, active = true };
			_alarms.Add(alarm);
			return alarm;
		}

		protected override void Update()
		{
			base.Update();
			foreach (AlarmData alarm in _alarms.ToArray()) {
				UnityEngine.Object unityOwner = alarm.owner as UnityEngine.Object;
				if (!alarm.active || (alarm.owner is UnityEngine.Object && unityOwner == null)) {
					_alarms.Remove(alarm);
					continue;
				}
				if (alarm.Pausable && _paused)
					continue;
				alarm.Elapsed += alarm.Pausable ? DeltaTime : RealDeltaTime;
				if (alarm.Elapsed < alarm.Seconds)
					continue;
				if (alarm.Loop)
					alarm.Elapsed = 0f;
				else {
					_alarms.Remove(alarm);
					alarm.active = false;
				}
				alarm.Callback(alarm);
			}
		}

		public static DateTime StringToDateTime(string date)
		{
			return DateTime.ParseExact(date, DATE_FORMAT, CultureInfo.InvariantCulture);
		}

		public static string DateTimeToString(DateTime date)
		{
			return date.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
		}

		/// <summary>Whole seconds from the first date to the second.</summary>
		public static int SecondsFromDateTime(DateTime from, DateTime to)
		{
			return (int)(to - from).TotalSeconds;
		}
	}
}
