/*
 * Forwards each IButton call as a Unity message with the same method name. PropagateWay picks
 * where it goes: to TargetToPropagate, to this object and its children, or to the parent.
 */
using UnityEngine;
using P8Core;
using P8Core.P8GUI;
using P8Core.P8Input;

public class BPropagator : P8Component, IButton
{
	public enum EnumPropagateTo 
	{
		GameObject, 
		Children, 
		Parent,
	}
	
	public EnumPropagateTo PropagateWay;
	public GameObject TargetToPropagate;
	
	#region IButton implementation
	public void mButtonDown (Press press)
	{
		Propagate ("mButtonDown");
	}
	
	public void mButtonRelease ()
	{
		Propagate ("mButtonRelease");
	}
	
	public void mButtonUp (Press press)
	{
		Propagate ("mButtonUp");
	}
	#endregion
	
	#region private methods
	private void Propagate (string message)
	{
		switch(PropagateWay) {
		case EnumPropagateTo.GameObject: {
			// When no target is assigned, the message is dropped without an error.
			if(TargetToPropagate) {
				// DontRequireReceiver lets objects that have no matching method skip the message
				// without raising an error.
				TargetToPropagate.SendMessage (message, SendMessageOptions.DontRequireReceiver);
			}
		}
			break;
		case EnumPropagateTo.Children: {
			BroadcastMessage (message, SendMessageOptions.DontRequireReceiver);
		}
			break;
		case EnumPropagateTo.Parent: {
			transform.parent.SendMessage (message, SendMessageOptions.DontRequireReceiver);
		}
			break;
		}
	}
	#endregion
}
