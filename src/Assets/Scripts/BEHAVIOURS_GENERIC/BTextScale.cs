/*
 * Enlarges _child to 1.5 times its Start scale while pressed and restores it on release; button-up
 * leaves the scale unchanged.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8GUI;
using P8Core.P8Input;

public class BTextScale : P8Component, IButton
{
	Vector3 _scale;
	public Transform _child;
	protected override void Start ()
	{
		base.Start ();
		_scale =_child.transform.localScale;
	}
	public void mButtonDown(Press press)
	{
		if(!enabled) return;
		_child.transform.localScale = _scale*1.5f;
	}
	public void mButtonUp(Press press)
	{
	}
	public void mButtonRelease()
	{
		if(!enabled) return;
		_child.transform.localScale = _scale;
	}
}
