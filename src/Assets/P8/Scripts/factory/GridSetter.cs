/*
 * Ties a GameObject to one cell of the shared Grid.Model. mSet frees the old cell, registers this
 * object's GridBuck at the new position and raises OnGridPositionChanged; mFree and OnDestroy
 * remove it again. InvokeMOver sends "mInvokeMOver" to everything in the current cell, either at
 * once or after a delay through a TimeServer alarm, and only one delayed call can be pending at a
 * time.
 */
using System;
using UnityEngine;
using P8Core.P8Time;

public class GridSetter : MonoBehaviour
{
	//Public
	public bool IsEthereal;
	/// <summary>
	/// Copied into the GridBuck only when it is first built, so changing it afterwards has no
	/// effect on the grid.
	/// </summary>
	public bool IsStatic;
	public bool Depth = true;
	/// <summary>
	/// x is the column and y is the row; Col and Row truncate them to ints.
	/// </summary>
	public Vector2 CurrentPosition;
	
	public event Action< GridSetter > OnGridPositionChanged;
	
	//Private
	GridBuck _gridBuck;
	public Transform _transform;
	bool _attempToReceptors = false;
	ImOver[] _mOverReceptors;
	/// <summary>
	/// Handle to the pending delayed InvokeMOver, deactivated whenever it fires or is replaced.
	/// </summary>
	IAlarmData _alarm;
	
	// - Properties ----------
	public int Col { get{ return (int)CurrentPosition.x; } }
	public int Row { get{ return (int)CurrentPosition.y; } }
	public Transform TransformCached
	{ 
		get
		{
			if( _transform == null )
			{
				_transform = transform;
			}
			return _transform;
		}
	}
	// return a reference of the class GridBuck to this transform, and initialize it if is missing
	GridBuck Buck
	{
		get
		{
			if( _gridBuck == null )
			{
				// The constructor finds this GridSetter through GetComponent and resets isStatic,
				// so isStatic has to be set after construction.
				_gridBuck = new GridBuck( TransformCached, IsEthereal );
				_gridBuck.isStatic = IsStatic;
			}
			return _gridBuck;
		}
	}
	public ImOver[] mOverReceptors
	{
		get
		{
			// The flag makes the lookup happen once, even when it finds nothing and leaves the
			// array null.
			if( ! _attempToReceptors && _mOverReceptors == null )
			{
				_mOverReceptors = P8Utils.GetInterfaces<ImOver>( this );
				_attempToReceptors = true;
			}
			return _mOverReceptors;
		}
	}

	// - Functions -----------
	public void Invoke_mOverOnReceptors( GridController invoker )
	{
		for( int i = 0 ; mOverReceptors != null && i < mOverReceptors.Length ; i++ )
		{
			mOverReceptors[ i ].mOver( invoker );
		}
	}

	public void mSet( Vector2 colRow )
	{
		// Freeing first keeps the object from being registered in two cells at once.
		mFree();
		
		CurrentPosition = colRow;
		Grid.Model.Set( CurrentPosition, Buck );
		if( OnGridPositionChanged != null )
		{
			OnGridPositionChanged(this);
		}
	}
	
	public void mFree()
	{
		if( Grid.SINGLETON != null )
		{
			Grid.Model.Free( CurrentPosition, Buck );
		}
	}
	
	private void OnDestroy()
	{
		AlarmData.DeactivateAlarm( ref _alarm );
		
		mFree();
	}

	public void InvokeMOver()
	{
		// This overload of GridTile.SendMessage has no invoker to exclude, so this object also
		// receives the message.
		Grid.Model[ CurrentPosition ].SendMessage( "mInvokeMOver", CurrentPosition );
		AlarmData.DeactivateAlarm( ref _alarm );
	}
	
	public void InvokeMOver( float delayTime )
	{
		if( delayTime <= 0 )
		{
			InvokeMOver();
		}
		else
		{
			// Cancels any pending alarm, so calling again restarts the delay instead of adding a
			// second call.
			AlarmData.DeactivateAlarm( ref _alarm );
			_alarm = P8Core.P8Time.TimeServer.SINGLETON.addAlarm( this, delayTime, false, OnAlarm );
		}
	}
	
	void OnAlarm( IAlarmData data )
	{
		InvokeMOver();
		AlarmData.DeactivateAlarm( ref _alarm );
	}
}
