/*
 * Turns finger slides into grid moves for a PacmanMovement. Each slide's compass direction is
 * mapped to a grid direction and passed to TryToGoToDirection. Releasing without any slide since
 * the press stops the pac-man. As an IMovementDescriptor, it returns itself as Owner and the
 * pac-man as Car.
 */
using P8Core;
using UnityEngine;
using P8Core.P8GUI;
using P8Core.P8Input;

public class SliderPacman : P8Component, IFingerSlider, IMovementDescriptor
{	
	public event ActionRef<MultiGridModel.GridPositions, bool> OnBeforeGoingDirection;
    public PacmanMovement _pacman;
    private Press _press;
    private bool _thereIsMovement;
    
	PacmanMovement Pacman
	{
		get
		{
			if( _pacman == null )
			{
				_pacman = GetComponent<PacmanMovement>();
			}
			
			return _pacman;
		}
	}
	
	void OnDisable()
	{
		// AvatarManager disables this component when keyboard control takes over, so movement
		// stops here.
		Pacman.Stop(false);
	}
	
	#region IFingerSlider implementation
	public void mButtonDown (Press press)
	{
		if( !enabled)
		{
			return;
		}
		
		_press    = press;
		// Reset on each press so that release can tell a tap, which stops, from a slide.
		_thereIsMovement = false;
	}
	
	public void mButtonRelease ()
	{
		if( !enabled)
		{
			return;
		}
		
		if( !_thereIsMovement )
		{
			Pacman.Stop(false);
		}
		
		_press = null;
	}
	
	public void mMovement( MovementStruct movement )
	{
		if( !enabled)
		{
			return;
		}
		
		_thereIsMovement = true;
		// Diagonal or other rose directions leave None, which is still passed on.
		var direction = MultiGridModel.GridPositions.None;
		switch( movement.GetRoseDirection())
		{
			case RoseDirection.NORTH:
			direction = MultiGridModel.GridPositions.N;
			break;
			case RoseDirection.SOUTH:
			direction = MultiGridModel.GridPositions.S;
			break;
			case RoseDirection.WEST:
			direction = MultiGridModel.GridPositions.W;
			break;
			case RoseDirection.EAST:
			direction = MultiGridModel.GridPositions.E;
			break;
		}
		Pacman.TryToGoToDirection( direction );	
	}
	#endregion

	#region IMovementDescriptor implementation

	public P8Component Owner 
	{
		get {
			return this;
		}
	}
	
	public ICar Car 
	{
		get {
			return Pacman;
		}
	}
	
	#endregion
}
