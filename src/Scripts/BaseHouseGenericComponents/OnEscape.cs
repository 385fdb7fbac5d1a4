using UnityEngine;
using P8Core.P8Input;
using P8Core.P8Log;
/// <summary>
/// Component which subscribes to the escape pressed event of the input server while enabled,
/// without marking the event as managed.
/// </summary>
public class OnEscape : MonoBehaviour {

   void OnEnable() {
	   InputServer.SINGLETON.OnEscapePressed += SINGLETON_OnEscapePressed;
   }

	/// <summary>
	/// managed is left untouched, so the escape press still counts as unhandled for other
	/// subscribers.
	/// </summary>
	void SINGLETON_OnEscapePressed (ref bool managed)
	{
	}

   void OnDisable() {
	   // This unsubscribe pairs with the subscribe in OnEnable.
	   InputServer.SINGLETON.OnEscapePressed -= SINGLETON_OnEscapePressed;
   }

} // /OnEscape
