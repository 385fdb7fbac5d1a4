using UnityEngine;

namespace P8Core.P8GUI
{
	/// <summary>The button widget of an object: while it is disabled, the object's buttons are not pressed.</summary>
	public class P8Button : MonoBehaviour
	{
		/// <summary>False when the object has a disabled P8Button.</summary>
		public static bool CanBePressed(GameObject o)
		{
			P8Button button = o.GetComponent<P8Button>();
			return button == null || button.enabled;
		}
	}
}
