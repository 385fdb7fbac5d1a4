/*
 * While enabled, claims every escape press by setting the shared managed flag to true, so escape
 * handlers that run after it and check that flag do nothing.
 */
using UnityEngine;
using P8Core;
using P8Core.P8GUI;
using P8Core.P8Time;
using P8Core.P8Input;

public class AvoidESC : P8Component
{
	
	protected override void Start ()
	{
		base.Start ();
	}

	private void OnEnable ()
	{
		InputServer.SINGLETON.OnEscapePressed += SINGLETON_OnEscapePressed;	
	}
	

	private void OnDisable ()
	{
		InputServer.SINGLETON.OnEscapePressed -= SINGLETON_OnEscapePressed;
	}

	private void SINGLETON_OnEscapePressed (ref bool managed)
	{
		managed =true;
	}
}
