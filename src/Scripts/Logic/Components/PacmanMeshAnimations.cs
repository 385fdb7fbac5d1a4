using UnityEngine;

/// <summary>
/// Tells how its walker moves, from its GridController: idle while stopped, walk, run (sped up) or hurry (slowed
/// down) while moving.
/// </summary>
[RequireComponent(typeof(GridController))]
public class PacmanMeshAnimations : P8Core.P8Component, IPacmanWalkingState
{
	public WalkMode WalkState{
		get{
			GridController gridController = GetComponent<GridController>();
			if(gridController.IsStopped) return WalkMode.Idle;
			switch(gridController.SpeedFactorState){
			case GridController.SpeedFactor.Accelerated:
				return WalkMode.Run;
			case GridController.SpeedFactor.Broken:
				return WalkMode.Hurry;
			default:
				return WalkMode.Walk;
			}
		}
	}
}
