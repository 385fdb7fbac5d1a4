/*
 * Turns this object's collider off when pressed and restores its earlier enabled state on release,
 * so a collider that was already off stays off; finger movement is ignored.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8GUI;
using P8Core.P8Input;

public class DisableColliderOnButtonPress : P8Component, IFingerSlider
{
	bool _backup;
	
	#region IFingerSlider implementation
	public void mButtonDown (Press press)
	{
		_backup = GetComponent<Collider>().enabled;
		GetComponent<Collider>().enabled =false;
	}

	public void mButtonRelease ()
	{
		GetComponent<Collider>().enabled = _backup;
		
	}

	public void mMovement (MovementStruct movement)
	{
	}
	#endregion
}
