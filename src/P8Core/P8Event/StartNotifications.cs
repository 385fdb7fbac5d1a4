using UnityEngine;

namespace P8Core.P8Event
{
	/// <summary>Launches ON_START_NOTIFICATIONS when its scene starts: the handlers that want to show something mark it MANAGED.</summary>
	public class StartNotifications : MonoBehaviour
	{
		void Start()
		{
			EventServer.Launch(this, new P8EventArgs { EventName = "ON_START_NOTIFICATIONS" });
		}
	}
}
