/*
 * Drives step-by-step grid movement for an object. Each movement is a pooled GridMovementModel,
 * and requests are queued and run one at a time from Update. Each frame advances the current
 * movement, releases it once it ends, and pulls the next one from the queue. OnStop and
 * OnStepOnTheGas fire only when the object switches between idle and moving. Forced movements
 * can't be stopped or cancelled and are inserted ahead of normal moves. Freezing pauses all
 * progress, and speed changes are reported by comparing TimeToGo with its value at enable time.
 */
using UnityEngine;
using System.Collections;
using P8Core.P8Time;
using System.Collections.Generic;
using P8Core;

[RequireComponent(typeof(GridSetter))]
public class GridController : P8Core.P8Component
{
	public int D_TARGETS_COUNT;
	public Vector3 UpIncrement = new Vector3(0f, 1f, 0f);
	public CollisionFlags CollisionFlags;
	public float TimeToGo = 1f;
	public bool D_KeyBoard = false;
	public bool Body = true;
	public int TeleportationPower;
	float _timeToGo_internal;
	private float _startTimeToGo = 1f;
	
	//----------------------------------------------------------------------//
	//  																	//
	//  																	//
	//                   Eventos que se lanzan                              //
	//  																	//
	//  																	//
	//----------------------------------------------------------------------//
	#region delegates
	public delegate void GoingHandler(GridMovementModel movement);
	public delegate void OnUnFreezeDelegate(object owner);
	public event GoingHandler OnGridStartMovement = null;
	public event GoingHandler OnGridEndMovement = null;
	public event GoingHandler OnGridStartMoving = null;
	public event GoingHandler OnGridImpossibleMovement = null;
	public delegate void  StartStopHandler();
	public event StartStopHandler OnStop = null;
	public event StartStopHandler OnStepOnTheGas = null;
	public event OnUnFreezeDelegate OnUnFreeze = null;
	public enum SpeedFactor{
		Normal, Accelerated, Broken
	}
	
	public delegate void SpeedFactorHandler(GridController gc, SpeedFactor currentSpeed, float timeToGo);
	public event SpeedFactorHandler OnSpeedFactorChanged = null;
	
	public void Throw_GridStartMovement(GridMovementModel movement)
	{
		if(OnGridStartMovement != null){
			OnGridStartMovement(movement);
		}
	}
	
	public void Throw_GridEndMovement(GridMovementModel movement)
	{
		if(OnGridEndMovement != null){
			OnGridEndMovement(movement);
		}
	}
	
	public void Throw_GridStartMoving(GridMovementModel movement)
	{
		if(OnGridStartMoving != null){
			OnGridStartMoving(movement);
		}
	} 
	
	public void Throw_GridImpossibleMovement(GridMovementModel movement)
	{
		if(OnGridImpossibleMovement != null){
			OnGridImpossibleMovement(movement);
		}
	}
	#endregion
	
	//----------------------------------------------------------------------//
	//  																	//
	//  																	//
	//                       Interfaz para los hijos                        //
	//  																	//
	// 																		//
	//----------------------------------------------------------------------//
	#region connectors to owner

	public Avatar _avatarTocatchItems;
	public Avatar AvatarToCatchItems{
		get{
			return _avatarTocatchItems;
		}
	}

	public GridSetter _gridSetter = null;
	public GridSetter GridSetter {
		get{
			if(_gridSetter == null) _gridSetter = GetComponent<GridSetter>();
			return _gridSetter;
		}
	}
	
	public Transform _transformCached = null;
	public Transform TransformCached {
		get{
			if(_transformCached == null) _transformCached = transform;
			return transform;
		}
	}
	#endregion
	
	//----------------------------------------------------------------------//
	//  																	//
	//  																	//
	//           Propiedades propias de la clase en si misma                //
	//  																	//
	//  																	//
	//----------------------------------------------------------------------//
	#region local properties
	private bool _frozen;
	private IAlarmData _freezeAlarm;
	private GridMovementModel _movement;
	private bool _isStopped = true;
	MovementQueue _queue = new MovementQueue();
	public MovementQueue Queue{
		get{
			return _queue;
		}
	}
	
	public Vector2 CurrentGridPosition{
		get{
			return GridSetter.CurrentPosition;
		}
	}
	#endregion
	
	//----------------------------------------------------------------------//
	//  																	//
	//  																	//
	//           Activaci√≥n y desactivacion del componente                  //
	//  																	//
	//  																	//
	//----------------------------------------------------------------------//
	#region enable and disable
	void OnEnable()
	{
		_frozen = false;
		_isStopped = true;
		_movement = null;
		// The baseline for SpeedFactorState is captured here, so speed-ups are measured against
		// TimeToGo at the moment of enabling.
		_startTimeToGo = TimeToGo;
		Stop(true);
		CancelEnqueueMovements(true);
		// The object announces the cell it occupies once the queue is empty.
		Throw_mOver();
	}
	
	void OnDisable()
	{
		Stop(false);
		Queue.Clear();
		AlarmData.DeactivateAlarm(ref _freezeAlarm);
	}
	#endregion
	
	//----------------------------------------------------------------------//
	//  																	//
	//  																	//
	//           Movimiento Y MOVIMIENTO Y MOVIMIENTO Y MOVIMIENTO			//
	//  																	//
	//  																	//
	//----------------------------------------------------------------------//
	#region movements
	protected override void Update(){
		base.Update();
		
		// The event fires only on frames where TimeToGo differs from last frame's value by more
		// than 0.001.
		if(Mathf.Abs(_timeToGo_internal - TimeToGo) > 0.001f && OnSpeedFactorChanged != null){
			OnSpeedFactorChanged(this, SpeedFactorState, TimeToGo);
		}		
		
		_timeToGo_internal = TimeToGo;
		
		// While frozen, the current movement does not advance at all. The object holds its
		// interpolated position until UnFreeze.
		if(!_frozen){
			UpdateGo(true);
		}
	}
	
	public bool IsFrozen{
		get{
			return _frozen;
		}
	}
	
	public void Freeze(){
		_frozen = true;
		// Stop(false) marks the current movement as stopped and drops queued stoppable moves, but
		// keeps queued forces.
		Stop(false);
	}
	
	public void UnFreeze(){
		_frozen = false;
		
		if(OnUnFreeze != null){
			OnUnFreeze(this);
		}
	}	
	
	public void UnFreeze(float seconds){
		if(_freezeAlarm != null){
			AlarmData.DeactivateAlarm(ref _freezeAlarm);
		}
		
		// Any earlier pending unfreeze is deactivated first, so only the latest delay counts.
		_freezeAlarm = TimeServer.SINGLETON.addAlarm(this, seconds, false, OnUnFreezeAlarm, true);
	}
	
	void OnUnFreezeAlarm(IAlarmData data){
		if(_freezeAlarm != null){
			AlarmData.DeactivateAlarm(ref _freezeAlarm);
		}
		
		UnFreeze();
	}
	
	public SpeedFactor SpeedFactorState{
		get{
			float mod = _startTimeToGo - TimeToGo;
			// A lower TimeToGo than at enable gives Accelerated, and a higher one gives Broken.
			// For example, a start of 1 with 0.5 now gives Accelerated, and 1.5 now gives Broken.
			return mod < 0f ? SpeedFactor.Broken : mod > 0f ? SpeedFactor.Accelerated : SpeedFactor.Normal;
		}
	}
	
	public bool IsStopped{
		get{
			return _isStopped;
		}
	}
	
	public float GetCurrentMovementPercent(){
		return _movement != null ? _movement.Percent : 1f;
	}
	
	public void SetPosition(Vector2 position_GS){
		// This works as a teleport. The current movement is cancelled and the whole queue, forces
		// included, is released.
		StopCurrentMovement(true);
		CancelEnqueueMovements(true);
		
		GridMovementModel movement = GridMovementModel.Pool.Get();
		
		movement.Reset(this, position_GS);
		movement.TimeToGo = 0.001f;
		movement.Initialize();
		
		while(movement.Update());
		
		// The movement is released with the end event. Since it completed, mOver is sent for the
		// new cell.
		ReleaseMovement(ref movement, true);
	}
	
	public GridMovementModel Go(MultiGridModel.GridPositions direction){
		
		GridMovementModel newMovement = GridMovementModel.Pool.Get();
		
		newMovement.Reset(this, direction);
		
		_queue.Enqueue(newMovement);
		
		return newMovement;
	}
	
	public GridMovementModel Go(Vector2 target_GS){
		return Go(target_GS, TimeToGo);
	}
	
	public GridMovementModel Go(Vector2 target_GS, float timeToGo){
		
		// The request is dropped and null is returned when the movement given by Peek already
		// targets the same cell.
		if(_queue.Count > 0 && UTILS.SamePosition(_queue.Peek().RealTarget_GS, target_GS)){
			return null;
		}
		
		GridMovementModel newMovement = GridMovementModel.Pool.Get();
		
		newMovement.Reset(this, target_GS);
		// This assignment has to follow Reset, because Reset copies the owner's TimeToGo through
		// the Owner setter.
		newMovement.TimeToGo = timeToGo;
		
		_queue.Enqueue(newMovement);
		
		return newMovement;
	}
	
	public void mAddForce(GridMovementForce forceMovement)
	{
		AddForce(forceMovement.Force, forceMovement.TimeToGo, forceMovement.Direction);
	}
	
	public void AddForce(int force, float timeToGo, MultiGridModel.GridPositions direction){
		
		// The current movement is only marked stopped, not cancelled, so it finishes its step
		// before the forces run.
		StopCurrentMovement(false);
		
		int firstNoForcePosition = _queue.FirstNoForceMovement();
		
		for (int i = 0; i < force; i++) {
			GridMovementModel newMovement = GridMovementModel.Pool.Get();
			
			newMovement.Reset(this, direction);
			newMovement.Owner = this;
			newMovement.TimeToGo = timeToGo;
			newMovement.IsStoppable = false;
			
			// Forces go after any forces already queued and ahead of normal moves. For example,
			// force 3 with a first non-force index of 1 fills slots 1, 2 and 3, keeping their
			// order.
			_queue.InsertAt(newMovement, firstNoForcePosition + i);
		}
	}
	
	public void mInvokeMOver(Vector2 pos_GS){
		Throw_mOver(pos_GS);
	}
	
	public void Stop(bool cancel){
		StopCurrentMovement(cancel);
		CancelEnqueueMovements(false);
	}
	
	public void StopCurrentMovement(bool cancelCurrent){
		if(_movement != null){
			if(cancelCurrent){
				// Cancel fails for forced movements, so those keep running. One Update runs the
				// cancel path, which moves grid occupancy back to the origin and ends the
				// movement, and it is then released without an end event.
				if(_movement.Cancel()){
					_movement.Update();
					ReleaseMovement(ref _movement, false);
				}
			}else{
				_movement.Stop();
			}
			
		}
	}
	
	public void CancelEnqueueMovements(bool all){
		// The queue is rotated exactly as many times as it had items. Kept forces are re-enqueued,
		// so their relative order is preserved and the loop cannot revisit them.
		int limit = _queue.Count;
		while(limit > 0){
			GridMovementModel movement = _queue.Dequeue();
			if(movement != null){
				if(all){
					ReleaseMovement(ref movement, false);
				}else{
					if(movement.IsStoppable){
						ReleaseMovement(ref movement, false);
					}else{
						_queue.Enqueue(movement);
					}
				}
			}
			
			limit--;
		}
	}
	
	void UpdateGo(bool extract){
		if(_movement != null){
			if(!_movement.Update()){
				ReleaseMovement(ref _movement, true);
			}
		}
		
		// With no current movement, the next one is pulled and initialized in the same frame the
		// previous one ended. That lets continuous walking avoid a stop event between steps.
		if(extract && _movement == null){
			_movement = _queue.ExtractMovement();
			
			if(_movement != null){
				_movement.Initialize();
			}
		}
		
		bool isStopped = (_movement == null);
		
		// Start and stop events are edge-triggered against the previous frame's state, so they
		// fire once per transition.
		if(isStopped && !_isStopped){
			if(this.OnStop != null){
				this.OnStop();
			}
		}else if(_isStopped && !isStopped){
			if(OnStepOnTheGas != null){
				OnStepOnTheGas();
			}
		}
		
		_isStopped = isStopped;
	}
	
	void ReleaseMovement(ref GridMovementModel movement, bool throwEvent){
		if(movement != null){
			movement.Release(throwEvent);	
		}
		
		GridMovementModel.Pool.Release(movement);
		movement = null;
	}
	
	public void Throw_mOver(Vector2 pos_GS){
		// Unlike the parameterless overload, this one does not check Grid.Model for null.
		Grid.Model.SendmOver(this, pos_GS);
	}
	
	public void Throw_mOver(){
		if(Grid.Model != null){
			Grid.Model.SendmOver(this, CurrentGridPosition);
		}
	}
	
	public void mThrow_message(string message){
		Throw_message(message);
	}
	
	public void Throw_message(string message){
		Grid.Model.SendMessage(this.transform, CurrentGridPosition, message, this);
	}
	#endregion

}
