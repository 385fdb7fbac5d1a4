/*
 * Stores an EV_BUTTON value on a button component; its IButton handlers are empty and do nothing.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8GUI;
using P8Core.P8Input;

public class BEventPress : P8Component, IButton
{
	public GLOBALS.EV_BUTTON Button;
	
	public void mButtonDown (Press press)
	{
	}


	public void mButtonUp (Press press)
	{
	}
	public void mButtonRelease ()
	{
	}
}
