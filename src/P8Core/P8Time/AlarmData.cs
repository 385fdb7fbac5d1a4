/*
 * Holds one alarm's settings and its progress: Elapsed counts up towards Seconds.
 */
namespace P8Core.P8Time
{
	public class AlarmData : IAlarmData
	{
		public bool active { get; set; }
		public object owner { get; set; }
		public float Seconds;
		public float Elapsed;
		public bool Loop;
		public bool Pausable;
		public AlarmHandler Callback;

		/// <summary>Cancels the alarm and forgets it.</summary>
		public static void DeactivateAlarm(ref IAlarmData alarm)
		{
			if (alarm != null)
				alarm.active = false;
			// Through ref, the caller's variable ends up null, even when it was already null.
			alarm = null;
		}
	}
}
