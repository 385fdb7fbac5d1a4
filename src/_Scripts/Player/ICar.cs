/// <summary>A mover on the grid driven by its GridController.</summary>
public interface ICar
{
	event OnMovementDirectionHandler OnNewPositionReached;
	event OnMovementDirectionHandler OnStop;
	event OnMovementDirectionHandler OnStepOnTheGas;
	/// <summary>
	/// Raised when the user stops it, as opposed to a halt caused by the grid.
	/// </summary>
	event OnMovementDirectionHandler OnStopByUser;
	
	GridController GridController { get; }
}
