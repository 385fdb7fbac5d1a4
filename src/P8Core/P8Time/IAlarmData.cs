namespace P8Core.P8Time
{
	/// <summary>An alarm set with TimeServer.addAlarm: setting active to false cancels it.</summary>
	public interface IAlarmData
	{
		bool active { get; set; }
		object owner { get; }
	}

	/// <summary>What an alarm calls when its time has passed.</summary>
	public delegate void AlarmHandler(IAlarmData data);
}
