/*
 * While enabled, turns an escape press that is not yet handled into a button-up, with a null
 * press, on every IButton that P8Utils.GetInterfaces returns for this component. It then marks the
 * press as handled.
 */
using UnityEngine;
using P8Core;
using P8Core.P8GUI;
using P8Core.P8Input;


public class BEscape : P8Component
{
	private	IButton[] _buttons;
	
	private void OnEnable()
	{
		_buttons = P8Utils.GetInterfaces<IButton> (this);
		
		InputServer.SINGLETON.OnEscapePressed += SINGLETON_OnEscapePressed;
	}
	private void OnDisable()
	{
		InputServer.SINGLETON.OnEscapePressed -= SINGLETON_OnEscapePressed;
	}
	
	void SINGLETON_OnEscapePressed (ref bool managed)
	{
		if(!managed) {
			for(int i=0; i<_buttons.Length; i++) {
				_buttons[i].mButtonUp(null);
			}
			managed = true;
		}
	}
}
