/*
 * Lift button that, on release, asks the ship selector to move one floor up or down, depending on
 * Upping.
 */
using UnityEngine;
using P8Core.P8GUI;
using P8Core.P8Input;
using UnityEngine.UI;
 
public class LoadShip : P8Core.P8Component , IButton
{
	public ShipSelectionManaging Manager;
	public bool Upping;
	#region IButton Members
	
	public void mButtonDown(Press press)
	{

	}
	
	public void mButtonRelease()
	{
	}
	
	public void mButtonUp(Press press)
	{
		Manager.MovingLift(Upping);
	}
	#endregion
}
