/*
 * Keeps the trail of grid cells an avatar walks while it holds a pet on a rope, and makes the pet
 * follow that trail. PetBeingCaptured subscribes to the avatar's grid start and end events. Each
 * successful, non-forced move appends its target cell, and stepping back onto the previous cell
 * drops the newest cell instead. Before each non-forced move, UpdateRow trims the oldest cells
 * down to RopeLenght - 1 and sends the pet to the newest cell it removed. Update draws the line
 * between the two, raised by UpIncrement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using P8Core;

public class Rope : MonoBehaviour
{	
    public int RopeLenght = 1;
    public int D_Manhattan;
    public Vector3 UpIncrement = new Vector3( 0.0f, 1.0f, 0.0f ) ;    
    public LineRenderer _rope;
    /// <summary>
    /// Cell chosen by the last UpdateRow call: the newest dequeued cell, or the queue head (INVALID
    /// if empty) when nothing was removed.
    /// </summary>
    public Vector2 Last_target_GS;

    private Avatar _avatar;
    /// <summary>
    /// Trail queue, with the oldest cell at index 0 and the avatar's latest cell at the end.
    /// </summary>
    public List<Vector2> _positions_GS = new List<Vector2>();
    public Pet _pet;
    
	/// <summary>
	/// Sentinel returned by the peek and dequeue helpers when the index is out of range or the
	/// queue is empty.
	/// </summary>
	private Vector2 INVALID = new Vector2( -1, -1 );
	
    private Avatar AvatarOwner
    {
        get 
        {
            return _avatar; 
        }
    }

	public Pet Pet
	{
		get
		{
			if( _pet == null )
			{
				_pet = GetComponent<Pet>();
			}
			return _pet;
		}
	}
	
	void Start()
	{
		RopeTiling ropeTiling = _rope.gameObject.GetComponent<RopeTiling>();
		if( ropeTiling )
		{
			ropeTiling.Rope = this;
		}
	}
	
    void Update()
    {
        if ( _avatar != null)
        {
            _rope.SetVertexCount( 2 );
            
            _rope.SetPosition(1, _avatar.TransformCached.position + UpIncrement );
            _rope.SetPosition(0, Pet.TransformCached.position + UpIncrement );
        }
        else 
        {
            _rope.SetVertexCount( 0 );
        }
    }
    
    public void PetBeingCaptured( Avatar avatar  )
    {        
        // Detaching first unsubscribes any previous avatar, so handlers are never attached twice,
        // and it also empties the trail.
        PetBeingFree();
        
        _avatar = avatar;
        if( _avatar != null)
        {
            RopeLenght = _avatar.DefaultRopeLenght;
            _avatar.GridController.OnGridEndMovement += Avatar_GridController_OnGridEndMovement;
            _avatar.GridController.OnGridStartMoving += Avatar_GridController_OnGridStartMoving;
        }
    }
    
    public void PetBeingFree()
    {
        Clear();
        
        if( _avatar != null)
        {
            _avatar.GridController.OnGridEndMovement -= Avatar_GridController_OnGridEndMovement;
            _avatar.GridController.OnGridStartMoving -= Avatar_GridController_OnGridStartMoving;
        }
        _avatar = null;
    }
    
    void Avatar_GridController_OnGridStartMoving (GridMovementModel movement)
    {
        if( movement.IsAForce )
        {
			// DO NOT ALTER THE ROPE IF HE'S BEING FORCE....
            return;
        }
        
		// Antes de iniciar el movimiento actualizo la fila por si ha habido algun cambio anterior....
		if( !InvalidPosition( movement.Target_GS ) && UpdateRow( RopeLenght -1 ) )
        {
			// El pet ya se ha desplazado por ese motivo no se desplaza.
		}
    }
    
    void Avatar_GridController_OnGridEndMovement(GridMovementModel movement)
    {
        if( movement.IsAForce )
        {
			// DO NOT ALTER THE ROPE IF HE'S BEING FORCE....
            return;
        }
        
        if( movement.Success )
        {
			TryToEnqueue( movement.Target_GS );			
        }        
    }
    
    public bool UpdateRow( int lenght  )
    {
		// Reads the _pet field, not the Pet property, so _pet must already be set.
		return this.UpdateRow( lenght, _pet.GridController.TimeToGo );
	}
	public bool UpdateRow( int lenght, float timeToGo  )
    {
        bool res = false;

		// DIRTY HACK        
		lenght = lenght <  0 ? 0  : lenght;
		
		Vector2 petPosition_GS = _pet.GridController.CurrentGridPosition;
		
		if( UTILS.SamePosition( _avatar.GridController.CurrentGridPosition, petPosition_GS ) )
		{
			// Si el pet y el avatar estas el misma posicion, limpio la cola....
			Clear();
			res = false;
		}
		else 
		{
			// Lo primero es comprobar que la primera posicion de la cola no sea la del pet +o-1
			bool someDequeue = false;		
			// Worked case: with length 2 and queue [A,B,C,D], this pops A then B, leaves [C,D] and
			// sends the pet to B. With length 0 the whole queue empties.
			Vector2 pos_GS = this.Peek();
			
			while( Count > lenght )
			{
				pos_GS = Peek();
				this.Dequeue();						
				someDequeue = true;				
			}
			
			Last_target_GS = pos_GS;
			
			// The move is skipped when nothing was popped or the pet already stands on that cell,
			// and false is returned.
			if( someDequeue && !UTILS.SamePosition( pos_GS, petPosition_GS  ) )
			{
				_pet.Go( pos_GS, timeToGo );
				res = true;
			}
		}
		
		return res;
    }
    
    private bool InvalidPosition( Vector2 pos_GS )
    {
    	// True when pos_GS is the cell just before the newest one, meaning the avatar is walking
    	// back along its trail. With fewer than two cells it compares against INVALID.
    	return UTILS.SamePosition( pos_GS, PeekTail( 1 ));
    }
    
    private void TryToEnqueue( Vector2 pos_GS )
    {
    	if( UTILS.SamePosition( pos_GS, _pet.GridController.CurrentGridPosition ) )
    	{
    		Clear();
    	}
    	else if( InvalidPosition( pos_GS ) )
    	{
    		// Backtracking shortens the trail instead of adding a cell.
    		DequeueTail();    		
    	}
    	else
    	{
   			Enqueue( pos_GS );
        }    	
    }
    
    private bool Empty()
    {
    	return _positions_GS.Count == 0;
    }
    
    private Vector2 Dequeue()
    {
    	if( 0 == _positions_GS.Count )
    	{
    		return INVALID;
    	}
    	
    	Vector2 pos_GS = _positions_GS[ 0 ];
    	_positions_GS.RemoveAt( 0 );
    	return pos_GS;
    }
    
    private Vector2 DequeueTail()
    {
    	if( 0 == _positions_GS.Count )
    	{
    		return INVALID;
    	}
    	
    	Vector2 pos_GS = _positions_GS[ _positions_GS.Count - 1 ];
    	_positions_GS.RemoveAt( _positions_GS.Count - 1 );
    	return pos_GS;
    }
    
    private void Clear()
    {
    	_positions_GS.Clear();
    }
    
    private int Count
    {
    	get
    	{
    		return _positions_GS.Count;
    	}
    }
    
	private void Enqueue( Vector2 vector )
	{
		_positions_GS.Add( vector );
	}	
    
	private Vector2 Peek()
	{
		if( 0 == _positions_GS.Count )
    	{
    		return INVALID;
    	}

		return _positions_GS[0];
	}
	
	private Vector2 PeekHead( int index )
	{
		if( ( index < 0 ) || ( index >= _positions_GS.Count ) )
		{
			return INVALID;
		}

		return _positions_GS[index];
	}
    
	private Vector2 PeekTail( int counts )
	{
		// counts 0 is the newest cell and 1 the one before it; with 3 cells, PeekTail(1) reads
		// index 1.
		int index = _positions_GS.Count - 1 - counts;
		return PeekHead( index );
	}

}
