using System;
using System.Collections.Generic;

namespace P8Core.P8Event
{
	/// <summary>An event of EventServer: its name and the values its handlers read and write.</summary>
	public class P8EventArgs : EventArgs
	{
		readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public string EventName { get; set; }

		public object this[string key] {
			get {
				object value;
				return _values.TryGetValue(key, out value) ? value : null;
			}
			set { _values[key] = value; }
		}
	}
}
