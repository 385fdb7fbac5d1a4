/*
 * Button component whose press, release and up handlers are all empty, so touching it triggers
 * nothing here.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8GUI;
using P8Core.P8Input;

public class BEnvironmentPlay : P8Component, IButton
{
	protected override void Start ()
	{
		base.Start ();
	}
	public void mButtonDown(Press press)
	{
	}
	public void mButtonRelease()
	{	
	}
	public void mButtonUp(Press press)
	{
		
	}
}
