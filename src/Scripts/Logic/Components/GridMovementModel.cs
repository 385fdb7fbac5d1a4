/*
 * Models one grid step from the current cell to a neighbour in a direction or to an explicit
 * target cell. The step interpolates the owner's world position over TimeToGo. Instances come from
 * a shared pool. Reset prepares an instance, Initialize computes origin and target in grid and
 * world space, Update advances the step each frame until it ends, and Release reports the outcome
 * to the owning GridController. A stoppable movement can be cancelled, which hands grid occupancy
 * back to the origin cell.
 */
using UnityEngine;
using P8Core.P8Common;
using P8Core.P8Time;

/// <summary>
/// This is the payload for GridController.mAddForce, which queues Force unstoppable steps in
/// Direction, each taking TimeToGo.
/// </summary>
public struct GridMovementForce{
	public MultiGridModel.GridPositions Direction;
	public float TimeToGo;
	public int Force;
	
	public GridMovementForce(MultiGridModel.GridPositions direction, float timeToGo, int force){
		Direction = direction;
		TimeToGo = timeToGo;
		Force = force;
	}
}
public class GridMovementModel
{
	private GridController _owner;
	
	public Vector2 RealTarget_GS;
	public MultiGridModel.GridPositions Direction;
	
	public bool IsEnded = false;
	
	bool _useTarget = false;
	Vector3 _vector;
	float _inverseTimeToGo;
	
	private Vector3 _target_WS;
	private float _timeToGo;
	private Vector2 _origin_GS;
	private Vector2 _target_GS;
	private Vector3 _origin_WS;
	private float _accumTime;
	private bool _cancel = false;
	private bool _stopped = false;
	private bool _first = true;
	public bool IsStoppable = true;

	public GridMovementModel()
	{
		this.Direction = MultiGridModel.GridPositions.None;
	}

	static PoolFactory<GridMovementModel> _pool = null;
	public static PoolFactory<GridMovementModel> Pool{
		get{
			if(_pool == null){
				// The pool is created on first use and initialized with 10.
				_pool = new PoolFactory<GridMovementModel>();
				_pool.Initialize(10);
			}
			
			return _pool;
		}
	}

	public GridController Owner{
		get{
			return _owner;
		}
		set{
			_owner = value;
			
			if(_owner != null)
			{
				// Assigning an owner resets TimeToGo to the owner's value, so a custom duration
				// must be set after Reset.
				TimeToGo = _owner.TimeToGo;
			}
		}
	}
	
	public float Percent{
		get{
			// This is the elapsed share of the step. For example, 0.25 s into a 0.5 s step gives
			// 0.5. It reads 0 until Initialize sets the inverse time.
			return _accumTime * _inverseTimeToGo;
		}
	}
	
	public bool Success
	{
		get{
			return Percent >= 1.0f;
		}
	}
	
	public bool HasBeenCancelled
	{
		get{
			return _cancel;
		}
	}
	
	public bool HasBeenStopped
	{
		get{
			return _stopped;
		}
	}

	public bool IsAForce{
		get{
			return !IsStoppable;
		}
	}

	public float TimeToGo
	{
		get
		{
			return _timeToGo;
		}
		set
		{
			_timeToGo = value;
		}
	}
	public Vector3 Target_WS
	{
		get
		{
			return _target_WS;
		}
		set
		{
			_target_WS = value;
		}
	}
	public Vector2 Origin_GS
	{
		get
		{
			return _origin_GS;
		}
		set
		{
			_origin_GS = value;
		}
	}
	public Vector2 Target_GS
	{
		get
		{
			return _target_GS;
		}
		set
		{
			_target_GS = value;
		}
	}
	public Vector3 Origin_WS
	{
		get
		{
			return _origin_WS;
		}
		set
		{
			_origin_WS = value;
		}
	}

	
	public void Reset(GridController owner, MultiGridModel.GridPositions direction)
	{
		Direction = direction;
		Owner = owner;
		_ResetValues();
	}

	public void Reset(GridController owner, Vector2 target_GS){
		Direction = MultiGridModel.GridPositions.None;
		this.RealTarget_GS = target_GS;
		Owner = owner;
		_ResetValues();
		// _useTarget is set after _ResetValues, which clears it. Reversing the order would make
		// target moves fall back to direction moves.
		_useTarget = true;
	}
	
	void _ResetValues()
	{
		_useTarget = false;
		IsStoppable = true;
		_stopped = false;
		_first = true;
		_vector = Vector3.zero;
		_inverseTimeToGo = 0f;
		_target_WS = Vector3.zero;
		_origin_GS = Vector2.zero;
		_target_GS = Vector2.zero;
		_origin_WS = Vector3.zero;
		_accumTime = 0f;
		_cancel = false;
		IsEnded = false;
	}
	
	public Vector2 GetTarget(Vector2 currentPosition){
		if(_useTarget){
			return RealTarget_GS;
		}
		
		// In direction mode, the target is the neighbouring cell of the current position in that
		// direction, recomputed whenever this is called.
		return Grid.Model.GetPosition(currentPosition, (int)Direction);
	}
	
	public void Initialize()
	{
		_target_WS = Grid.Model.FromGridToWorld(GetTarget(Owner.CurrentGridPosition));
		
		_origin_GS = Owner.CurrentGridPosition;
		
		// The target is converted to world and back to grid, so _target_GS is the cell the world
		// point maps to.
		_target_GS = Grid.Model.FromWorldToGrid(_target_WS);
		_origin_WS = Owner.TransformCached.position;
		
		float addY = 0f;
		addY += Owner.UpIncrement.y;
		
		Vector3 newTargetWorld = _target_WS;
		Vector3 newOriginWorld = _origin_WS;
		
		// The y values come from the grid's depth-based height for each row plus the owner's
		// UpIncrement, not from the transform.
		newTargetWorld.y = Grid.SINGLETON.GetY_forDepth(_target_GS.y, Owner != null ? Owner.GridSetter : null) + addY;
		newOriginWorld.y = Grid.SINGLETON.GetY_forDepth(_origin_GS.y, Owner != null ? Owner.GridSetter : null) + addY;
		
		_target_WS = newTargetWorld;
		_origin_WS = newOriginWorld;
		
		_vector = _target_WS - _origin_WS;

		// Direction is recomputed from the actual origin and target, so target-based moves also
		// get a direction.
		Direction = (MultiGridModel.GridPositions)GridUtils.GetDirection(_origin_GS, _target_GS);
		
		// A TimeToGo of 0 would make this infinite.
		_inverseTimeToGo = 1f / TimeToGo;
		
		Owner.Throw_GridStartMovement(this);
	}
	
	public void Release(){
		Release(true);
	}
	
	public void Release(bool throwEvent)
	{
		if(throwEvent){
			Owner.Throw_GridEndMovement(this);
		}
		
		// mOver for the target is sent only when the step reached 100 percent, so a movement
		// cancelled partway does not announce arrival.
		if(Success){
			Owner.Throw_mOver(_target_GS);
		}
	}
	
	public bool Update()
	{
		if(_first){
			_first = false;
			// The first Update claims the target cell. If the cell can't be entered, the
			// impossible event fires, the movement ends immediately and the object never moves.
			Start();
		}

		if(!_Update()){
			End();
		}
		
		return !IsEnded;
	}
	
	bool Start()
	{
		bool ret = false;
		if( GridUtils.CanGoTo(Owner.GridSetter, _target_GS) )
		{
			ret = true;
			
			Owner.GridSetter.mSet(_target_GS);
			Owner.TransformCached.position = _origin_WS;
			
			Owner.Throw_GridStartMoving(this);
		}
		else
		{
			Owner.Throw_GridImpossibleMovement(this);
		}
		
		if(!ret) IsEnded = true;
		return ret;
	}
	
	public void Stop() {
		if(IsStoppable){
			_stopped = true;
		}
	}
	
	bool _Update()
	{
		if(_cancel)
		{
			_cancel = false;
			// A cancel is handled on the next Update. Occupancy returns to the origin and the
			// movement ends without further interpolation.
			StartBack();
			IsEnded = true;
		}
		
		if(IsEnded) return false;
		
		bool retorno = false;
		
		_accumTime += TimeServer.DeltaTime;
		
		if(_accumTime < TimeToGo)
		{
			Owner.TransformCached.position = _origin_WS + _vector * _accumTime * _inverseTimeToGo;
			retorno = true;
		}
		else
		{
			// Once time runs out, the position snaps exactly to the target and _Update returns
			// false, which ends the movement.
			Owner.TransformCached.position = _target_WS;
		}
		
		return retorno;
	}
	
	void End()
	{
		IsEnded = true;
	}
	
	public bool Cancel()
	{
		if(IsStoppable){
			_cancel = true;
		}
		return _cancel;
	}
	
	void StartBack(){
		// Occupancy moves back only when the origin tile is not static. It also needs the owner to
		// be ethereal or the tile to be free. Otherwise the owner keeps the target cell.
		var tile = Grid.Model[_origin_GS];
		
		bool origin_is_static = tile.IsStatic();
		
		if(!origin_is_static){
			bool is_etherial = Owner.GridSetter.IsEthereal;
			
			if(is_etherial || (!is_etherial && !tile.IsBusy()) ){
				Vector3 currentPosition = Owner.TransformCached.position;
				Owner.GridSetter.mSet(_origin_GS);
				// The world position is restored after mSet, so handing the cell back does not
				// make the object jump.
				Owner.transform.position = currentPosition;
			}
		}
	}
}
