using System.Collections.Generic;

/// <summary>
/// GridController's queue of steps. Forced steps (pushes, not stoppable) stay ahead of the stoppable ones:
/// they are inserted before the first stoppable step and can be turned all at once.
/// </summary>
public class MovementQueue
{
	List<GridMovementModel> _movements = new List<GridMovementModel>();
	
	public int Count{
		get{
			return _movements.Count;
		}
	}
	
	public void Clear(){
		_movements.Clear();
	}
	
	public void Enqueue(GridMovementModel movement){
		_movements.Add(movement);
	}
	
	public GridMovementModel Peek(){
		return _movements[0];
	}
	
	public GridMovementModel Dequeue(){
		GridMovementModel movement = _movements[0];
		_movements.RemoveAt(0);
		return movement;
	}
	
	/// <summary>The next step to run, or null when there is none.</summary>
	public GridMovementModel ExtractMovement(){
		return _movements.Count > 0 ? Dequeue() : null;
	}
	
	/// <summary>Index of the first step that is not a force (Count when all are forces).</summary>
	public int FirstNoForceMovement(){
		int i = 0;
		while(i < _movements.Count && _movements[i].IsAForce){
			i++;
		}
		return i;
	}
	
	public void InsertAt(GridMovementModel movement, int index){
		_movements.Insert(index, movement);
	}
	
	/// <summary>The forced steps still waiting go the given way.</summary>
	public void ForceDirection(MultiGridModel.GridPositions direction){
		for(int i = 0; i < _movements.Count; i++){
			if(_movements[i].IsAForce){
				_movements[i].Direction = direction;
			}
		}
	}
}
