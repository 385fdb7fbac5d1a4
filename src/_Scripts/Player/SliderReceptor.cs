/*
 * Turns a finger drag that starts on the avatar into a queued grid path. mButtonDown records the
 * avatar's cell. After SetIsAvatarTouched(true), the next mMovement validates the drag and clears
 * the queue. Each move raycasts the finger into the scene and maps the hit to a cell. For a
 * non-static tile it queues one step for an adjacent cell, or a best-first search path for a
 * farther one, painting a footprint per cell. Update feeds queued directions to the
 * GridController.
 */
using P8Core;
using P8Core.P8Common;
using UnityEngine;
using P8Core.P8GUI;
using P8Core.P8Input;
using System.Collections.Generic;

public class SliderReceptor : P8Component, IFingerSlider, IMovementDescriptor
{		
	public event ActionRef<MultiGridModel.GridPositions, bool> OnBeforeGoingDirection;
	
	/// <summary>
	/// When set, a long jump drops queued steps and plans from the avatar's current cell instead of
	/// the end of the queued path.
	/// </summary>
	public bool _smart;
    public GameObject _footPrintPrefab;
	public GameObject _footPrintFinalPrefab;
    
    private GridController _gridController;
    protected List<MultiGridModel.GridPositions> _tilesToVisit = new List<MultiGridModel.GridPositions>();
    private MultiGridModel.GridPositions _currentDirection;
	protected bool _avatarTouched;
    protected bool _validMovement;
    private GameObjectFactory _footPrintFactory = new GameObjectFactory();
    /// <summary>
    /// Cell at the end of the path queued so far; each new step is measured from it.
    /// </summary>
    private Vector2 _gridPoint_GSOPrev;
    private bool _pushed;
    
    #region MONOBEHAVIOURS
    protected override void Start ()
    {
    	base.Start();
    	
    	_gridController = GetComponent<GridController>();
    	
    	_footPrintFactory.Initialize ( Grid.SINGLETON.transform, _footPrintPrefab, 5);
    }
    
    protected override void Update ()
    {
        base.Update();
        
        // Feeds one queued direction each time the controller stops, so the steps play out in
        // order.
        if( _pushed && _gridController.IsStopped && _tilesToVisit.Count > 0 )
        {
        	_currentDirection = _tilesToVisit[0];
			_tilesToVisit.RemoveAt(0);
			
			_gridController.Go( _currentDirection );
			
        }
    }
    #endregion
    
    #region ISLIDER
	public void mButtonDown (Press press)
	{
		if( !enabled)
		{
			return;
		}
		_pushed = true;
       	// A new press invalidates dragging until the avatar is reported as touched again.
       	_validMovement = false;
       	       	
       	_gridPoint_GSOPrev = Grid.Model.FromWorldToGrid( transform.position );
	}
	
	public void mButtonRelease ()
	{
		if( !enabled )
		{
			return;
		}
	}
	
	public void SetIsAvatarTouched( bool touched )
	{
		_avatarTouched = touched;
	}
	public void mMovement( MovementStruct movement )
	{
	    if( !enabled)
		{
			return;
		}

		// The first move after a touch validates the drag and restarts the queue.
		if( _avatarTouched ) 
        {
        	_validMovement = true;
        	_avatarTouched = false;
            _tilesToVisit.Clear();
        }
        
        if( _validMovement )
        {	
			// Aquí hacer el raycast...      	
			Ray ray = Camera.main.ScreenPointToRay( new Vector3( movement.end.x, movement.end.y, 0 ));
			RaycastHit hit;
			bool raycast = Physics.Raycast( ray, out hit );
			
			if( raycast )
			{
				Vector2 gridPoint_GS = Grid.Model.FromWorldToGrid( hit.point );
				Debug.Log("----------------------------gridPoint_GS " + gridPoint_GS + " movement.end " + movement.end);
				
				GridTile tile_GS = Grid.Model[gridPoint_GS];
				// Missing or static tiles are ignored.
				if( tile_GS != null && !tile_GS.IsStatic() )
				{
					int distance_GS = UTILS.ManhattanDistance( _gridPoint_GSOPrev, gridPoint_GS );   
					if( distance_GS > 1 )
					{							
						Vector2 start_GS = Vector2.zero;
						
						if( _smart ) 
						{
							_tilesToVisit.Clear();
							start_GS = Grid.Model.FromWorldToGrid( transform.position );
						}
						else 
						{
							start_GS = _gridPoint_GSOPrev;
						}
					
						TileProblem problem = new TileProblem( new TileNode(start_GS), new TileNode(gridPoint_GS) );
						List<ANode> solution = SearchAlgoritms.BestFirstSearch( problem );
						
						if( null != solution )
						{
							// The last solution node is treated as the start cell, so the walk
							// runs from index Count-2 down to 0. Each node becomes a direction
							// from the previous cell.
							for( int index = solution.Count - 2 ; index >= 0 ; --index )
							{
								TileNode node = solution[index] as TileNode;
								MultiGridModel.GridPositions direction = ( MultiGridModel.GridPositions ) GridUtils.GetTrunkedDirection( _gridPoint_GSOPrev, node.Tile);
								_tilesToVisit.Add( direction );
								PaintFootPrint( node.Tile );
								_gridPoint_GSOPrev = node.Tile;
							}
						}
					}
					else if( distance_GS == 1 )
					{
						// For example, with previous cell (2,2) and hit (2,3), one direction is
						// queued and (2,3) becomes the new end. A distance of 0 queues nothing.
						MultiGridModel.GridPositions direction = ( MultiGridModel.GridPositions ) GridUtils.GetTrunkedDirection( _gridPoint_GSOPrev, gridPoint_GS);
						_tilesToVisit.Add( direction );
						PaintFootPrint( gridPoint_GS );
						_gridPoint_GSOPrev = gridPoint_GS;
					}
				}
			}
        }
	}
	
	private void PaintFootPrint( Vector2 gridpos_GR)
	{
		GameObject footprint = _footPrintFactory.Get();
		footprint.transform.position = Grid.Model.FromGridToWorld( gridpos_GR );
		footprint.FactoryRelease( 2f );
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
			// No ICar is exposed, unlike SliderPacman.
			return null;
		}
	}
	
	#endregion
}
