/*
 * Button that passes its star count, five by default, to the rating manager on release.
 */
using UnityEngine;
using P8Core.P8GUI;
using P8Core.P8Input;

public class RatingStar : P8Core.P8Component , IButton
{	
	public RatingManager Manager;
	public int Stars = 5;
	
	#region IButton Members
	
	public void mButtonDown(Press press)
	{
	}
	
	public void mButtonUp(Press press)
	{
		Manager.PressForRate(Stars);
	}

	public void mButtonRelease()
	{
	}
	
	#endregion
}
