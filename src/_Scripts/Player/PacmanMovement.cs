using UnityEngine;
using P8Core;

/// <summary>
/// Moves its object like Pacman: once sent a way, it keeps feeding its GridController one step at a time that
/// way, and stops when a step cannot be made (the cell ahead is a wall or busy) or when it is told to.
/// </summary>
[RequireComponent(typeof(GridController))]
public class PacmanMovement : P8Component, ICar
{
	public bool D_KeyBoard = false;
	
	public event OnMovementDirectionHandler OnNewPositionReached = null;
	public event OnMovementDirectionHandler OnStop = null;
	public event OnMovementDirectionHandler OnStepOnTheGas = null;
	public event OnMovementDirectionHandler OnStopByUser = null;
	
	MultiGridModel.GridPositions _direction = MultiGridModel.GridPositions.None;
	
	public GridController _gridController = null;
	public GridController GridController {
		get{
			// Fetched lazily, so OnEnable can subscribe before anything else has set the field.
			if(_gridController == null) _gridController = GetComponent<GridController>();
			return _gridController;
		}
	}
	
	void OnEnable()
	{
		// These subscriptions are paired with the removals in OnDisable. A disabled mover stops
		// reacting, and each enable adds exactly one set of handlers.
		GridController.OnGridEndMovement += GridController_OnGridEndMovement;
		GridController.OnGridImpossibleMovement += GridController_OnGridImpossibleMovement;
		GridController.OnStop += GridController_OnStop;
		GridController.OnStepOnTheGas += GridController_OnStepOnTheGas;
	}
	
	void OnDisable()
	{
		GridController.OnGridEndMovement -= GridController_OnGridEndMovement;
		GridController.OnGridImpossibleMovement -= GridController_OnGridImpossibleMovement;
		GridController.OnStop -= GridController_OnStop;
		GridController.OnStepOnTheGas -= GridController_OnStepOnTheGas;
	}
	
	protected override void Update()
	{
		base.Update();
		
		// D_KeyBoard is set by AvatarManager when this avatar gets keyboard control.
		if(D_KeyBoard){
			if(Input.GetKeyDown(KeyCode.UpArrow)){
				TryToGoToDirection(MultiGridModel.GridPositions.N);
			}else if(Input.GetKeyDown(KeyCode.DownArrow)){
				TryToGoToDirection(MultiGridModel.GridPositions.S);
			}else if(Input.GetKeyDown(KeyCode.LeftArrow)){
				TryToGoToDirection(MultiGridModel.GridPositions.W);
			}else if(Input.GetKeyDown(KeyCode.RightArrow)){
				TryToGoToDirection(MultiGridModel.GridPositions.E);
			}
		}
		
		// Called every frame, which keeps one step queued so the movement continues.
		Feed();
	}
	
	/// <summary>Turns the given way when the next cell that way can be entered; false (and no turn) otherwise.</summary>
	public bool TryToGoToDirection(MultiGridModel.GridPositions direction)
	{
		if(direction == MultiGridModel.GridPositions.None){
			return false;
		}
		
		Vector2 next = Grid.Model.GetPosition(GridController.CurrentGridPosition, (int)direction);
		// A blocked turn is refused and the current way is kept.
		if(!GridUtils.CanGoTo(GridController.GridSetter, next)){
			return false;
		}
		
		// A new way drops the queued steps so the turn happens at once. Repeating the same way
		// keeps the queue.
		if(direction != _direction){
			_direction = direction;
			GridController.CancelEnqueueMovements(false);
		}
		Feed();
		
		return true;
	}
	
	/// <summary>Stops at the cell being entered (cancel: goes back to the one left) and forgets the way.</summary>
	public void Stop(bool cancel)
	{
		_direction = MultiGridModel.GridPositions.None;
		GridController.Stop(cancel);
		
		if(OnStopByUser != null){
			OnStopByUser(this);
		}
	}
	
	void Feed()
	{
		// Only queues a step when the queue is empty, so at most one step is fed at a time.
		if(_direction != MultiGridModel.GridPositions.None && GridController.Queue.Count == 0){
			GridController.Go(_direction);
		}
	}
	
	void GridController_OnGridEndMovement(GridMovementModel movement)
	{
		// Only successful steps are reported.
		if(movement.Success && OnNewPositionReached != null){
			OnNewPositionReached(this);
		}
	}
	
	void GridController_OnGridImpossibleMovement(GridMovementModel movement)
	{
		// Forgetting the way stops Feed from queuing more steps, so the mover halts at a wall or a
		// busy cell.
		_direction = MultiGridModel.GridPositions.None;
		GridController.CancelEnqueueMovements(false);
	}
	
	void GridController_OnStop()
	{
		if(OnStop != null){
			OnStop(this);
		}
	}
	
	void GridController_OnStepOnTheGas()
	{
		if(OnStepOnTheGas != null){
			OnStepOnTheGas(this);
		}
	}
}
