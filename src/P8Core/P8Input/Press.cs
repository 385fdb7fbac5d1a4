using UnityEngine;

namespace P8Core.P8Input
{
	/// <summary>A finger on the screen, from the moment it touched to its release.</summary>
	public class Press
	{
		readonly Vector2 _start;
		readonly GameObject _target;

		public Press(Vector2 start, GameObject target)
		{
			_start = start;
			_target = target;
		}

		/// <summary>The screen point where the finger touched.</summary>
		public Vector2 Start {
			get { return _start; }
		}

		/// <summary>The object the finger touched (null when it touched none).</summary>
		public GameObject Target {
			get { return _target; }
		}
	}
}
