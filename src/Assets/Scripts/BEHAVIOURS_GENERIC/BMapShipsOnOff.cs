/*
 * Toggle button for the ship map viewer. On button-up it closes an open viewer or initialises a
 * closed one, and sets the sprite frame to Off or On to match.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8GUI;
using P8Core.P8Input;

public class BMapShipsOnOff : P8Component, IButton
{

	public GameObject Viewer;
	public ViewerMap ViewerMapComp;
	public string On;
	public string Off;
	
	private SpriteComponent _sprite;

	#region Component implementation
	protected override void Start ()
	{
		base.Start ();
		_sprite = GetComponent<SpriteComponent> ();
	}
	#endregion

	#region IButton implementation
	public void mButtonDown (P8Core.P8Input.Press press)
	{
	}
	public void mButtonUp (P8Core.P8Input.Press press)
	{
		// Presses are ignored while the viewer is moving or changing ship, leaving both sprite and
		// viewer unchanged.
		if(!ViewerMapComp.IsMoving && !ViewerMapComp.IsChangingShip) {
			if(ViewerMapComp.IsOpen) {
				_sprite.CurrentFrame = Off;
				ViewerMapComp.Close();
			} else {
				_sprite.CurrentFrame = On;
				ViewerMapComp.Init();
			}
		}
	}
	public void mButtonRelease ()
	{
	}
	#endregion
}
