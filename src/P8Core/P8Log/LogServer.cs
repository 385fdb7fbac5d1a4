/*
 * Writes messages to Unity's console through one shared instance, with an optional bracketed tag.
 * The Log methods do not check Enable.
 */
using UnityEngine;

namespace P8Core.P8Log
{
	/// <summary>The game's log: callers check Enable before building their messages.</summary>
	public class LogServer
	{
		static readonly LogServer _instance = new LogServer();

		public static bool Enable = true;

		public static LogServer SINGLETON {
			get { return _instance; }
		}

		public void Log(string message)
		{
			Debug.Log(message);
		}

		public void Log(string tag, string message)
		{
			Debug.Log("[" + tag + "] " + message);
		}

		public void Log(object context, string message)
		{
			// A Unity object is tagged with its name, and anything else with its type's name.
			Debug.Log("[" + (context is Object ? ((Object)context).name : context.GetType().Name) + "] " + message);
		}
	}
}
