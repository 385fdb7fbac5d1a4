using UnityEngine;

/// <summary>
/// Plays its walker's body animations from its GridController: idle while stopped, walk, run (sped up) or hurry
/// (slowed down) while moving, facing the way of each step.
/// </summary>
[RequireComponent(typeof(GridController))]
public class PacmanMeshAnimations : P8Core.P8Component, IPacmanWalkingState
{
	public MeshAnimationProxy AnimationProxy;
	WalkMode _walkState = WalkMode.Idle;
	
	public WalkMode WalkState{
		get{
			return _walkState;
		}
	}
	
	public GridController _gridController = null;
	public GridController GridController{
		get{
			if(_gridController == null) _gridController = GetComponent<GridController>();
			return _gridController;
		}
	}
	
	void OnEnable()
	{
		GridController.OnGridStartMoving += GridController_OnGridStartMoving;
	}
	
	void OnDisable()
	{
		GridController.OnGridStartMoving -= GridController_OnGridStartMoving;
	}
	
	void GridController_OnGridStartMoving(GridMovementModel movement)
	{
		AnimationProxy.Direction = movement.Direction;
	}
	
	protected override void Update()
	{
		base.Update();
		
		WalkMode state = WalkMode.Idle;
		if(!GridController.IsStopped){
			switch(GridController.SpeedFactorState){
			case GridController.SpeedFactor.Accelerated:
				state = WalkMode.Run;
				break;
			case GridController.SpeedFactor.Broken:
				state = WalkMode.Hurry;
				break;
			default:
				state = WalkMode.Walk;
				break;
			}
		}
		
		if(state != _walkState){
			_walkState = state;
			switch(_walkState){
			case WalkMode.Run:
				AnimationProxy.Run(AnimationProxy.Direction);
				break;
			case WalkMode.Hurry:
				AnimationProxy.Hurry(AnimationProxy.Direction);
				break;
			case WalkMode.Walk:
				AnimationProxy.Walk(AnimationProxy.Direction);
				break;
			default:
				AnimationProxy.Idle();
				break;
			}
		}
	}
}
