using System;
using System.Collections.Generic;

namespace P8Core.P8Event
{
	/// <summary>The game's event bus: handlers are called in their order for each event launched.</summary>
	public static class EventServer
	{
		static readonly List<Action<object, P8EventArgs>> _handlers = new List<Action<object, P8EventArgs>>();

		public static void Insert(int index, Action<object, P8EventArgs> handler)
		{
			_handlers.Insert(Math.Min(index, _handlers.Count), handler);
		}

		public static bool Remove(Action<object, P8EventArgs> handler)
		{
			return _handlers.Remove(handler);
		}

		public static void Launch(object sender, P8EventArgs args)
		{
			foreach (Action<object, P8EventArgs> handler in _handlers.ToArray())
				handler(sender, args);
		}
	}
}
