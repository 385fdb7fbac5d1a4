using UnityEngine;

namespace P8Core.P8Input
{
	/// <summary>A finger on the screen, from the moment it touched to its release.</summary>
	public class Press
	{
		readonly GameObject _target;

		public Press(GameObject target)
		{
			_target = target;
		}

		/// <summary>The object the finger touched (null when it touched none).</summary>
		public GameObject Target {
			get { return _target; }
		}
	}
}
