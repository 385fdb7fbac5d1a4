using System.Collections.Generic;
using UnityEngine; 

/// <summary>
/// One occupant entry in a tile; ethereal and isStatic decide which tile counters it affects.
/// </summary>
public class GridBuck
{
	public bool ethereal = false;
	public bool isStatic = false;
	
	public Transform transform
	{
		get
		{
			return GridSetter == null ? null : GridSetter.TransformCached;
		}
	}
	
	public GridSetter GridSetter;
	
	public GridBuck()
	{
	}

	public GridBuck( Transform t, bool ethereal )
		: this( t.GetComponent<GridSetter>(), ethereal )
	{
	}

	public GridBuck( GridSetter gridSetter, bool ethereal )
	{
		this.ethereal = ethereal;
		// Always starts non-static; GridSetter sets isStatic after construction.
		isStatic = false;
		GridSetter = gridSetter;
	}
}

/// <summary>
/// Counters are kept alongside the list so the queries need not scan it. A buck counts as normal
/// only when it is neither static nor ethereal.
/// </summary>
public class GridTile 
{
	//Number of Statics in Tile
	int _statics = 0;
	//Number of Ethereals in Tile
	int _ethereals = 0;
	//Number of Normals in Tile
	int _normals = 0;
	bool _hole;// holes of Grid are static
	
	
	public bool Hole { get{ return _hole; } set{ _hole = value; } }

	public GridBuck this[ int i ]
	{
		get{ return _bucks[ i ]; }
	}
	
	// Generic List Containing all types of buck
	List< GridBuck > _bucks = new List< GridBuck >( 2 );

	/// <summary>
	/// Returns TRUE if has in non-ethereals or static bucks.
	/// </summary>
	public bool IsBusy()
	{
		// A tile holding only ethereal bucks is not busy.
		return IsHole() || IsStatic() || HasNormals();
	}
	
	public bool HasEthereals()
	{
		return _ethereals > 0;
	}
	
	public bool IsHole()
	{
		return _hole;
	}
	
	public bool IsStatic()
	{
		// A hole counts as static even with no static bucks.
		return _statics > 0 || _hole;
	}

	public bool HasNormals()
	{
		return _normals > 0;
	}

	public bool Contains( Transform t )
	{
		for ( int i = 0; i < _bucks.Count; i++ ) 
		{
			if( _bucks[ i ].transform == t )
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Get current count of all Bucks in cell
	/// </summary>
	/// <value>The count.</value>
	public int Count 
	{ 
		get
		{
			return _bucks.Count; 
		}
	}
	
	/// <summary>
	/// Clean all deeps that seems to be out of date ( tils used on Level Editor. ( Cleaning Tiles, ... ) )
	/// </summary>
	public void Clean()
	{
		// Also clears the hole flag.
		_bucks.Clear();
		_ethereals = 0;
		_statics = 0;
		_normals = 0;
		_hole = false;
	}

	public void Free( Transform t )
	{
		for ( int i = 0; i < _bucks.Count; i++ ) 
		{
			if( _bucks[ i ].transform == t )
			{
				// Only the first match is removed. Counters use the buck's flags at removal time,
				// so a buck's flags must not change while it is stored.
				_ethereals = _bucks[ i ].ethereal ? _ethereals - 1 : _ethereals;
				_statics = _bucks[ i ].isStatic ? _statics - 1 : _statics;
				_normals = ( ! _bucks[ i ].isStatic && ! _bucks[ i ].ethereal )? _normals - 1 : _normals;
				_bucks.RemoveAt( i );
				break;
			}
		}
	}
	
	public void Free( GridBuck buck )
	{
		// Counters change only when the buck was in the list, so freeing an absent buck does
		// nothing.
		if( _bucks.Remove( buck ) )
		{
			_ethereals = buck.ethereal ? _ethereals - 1 : _ethereals;
			_statics = buck.isStatic ? _statics - 1 : _statics;
			_normals = ( ! buck.isStatic && ! buck.ethereal ) ? _normals - 1 : _normals;
		}
	}

	public void Add( GridBuck buck )
	{
		// No duplicate check: adding the same buck twice counts it twice and needs two Free calls.
		_bucks.Add( buck );
		_ethereals = buck.ethereal ? _ethereals + 1 : _ethereals;
		_statics = buck.isStatic ? _statics + 1 : _statics;
		_normals = ( ! buck.isStatic && ! buck.ethereal ) ? _normals + 1 : _normals;
	}

	/// <summary>
	/// Get the buck from the given Transform. This won't return stored transforms, only the ones that are the same as argument.
	/// </summary>
	public Transform Get( Transform transform )
	{
		for ( int i = 0; i < _bucks.Count; i++ ) 
		{
			if( _bucks[ i ].transform == transform )
			{
				return transform;
			}
		}
		return null;
	}

	/// <summary>
	/// Send the message to all bucks, excepting the invoker.
	/// </summary>
	/// <param name="invoker">the Invoker transform</param>
	/// <param name="message">the name of the method</param>
	public void SendMessage( Transform invoker, string message )
	{
		for ( int i = 0; i < _bucks.Count; i++ ) 
		{
			// Bucks whose GridSetter is gone have a null transform and are skipped.
			if( _bucks[ i ].transform != null && _bucks[ i ].transform != invoker )
			{
				_bucks[ i ].transform.SendMessage( message, SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	/// <summary>
	/// Send the message to all bucks, excepting the invoker.
	/// </summary>
	/// <param name="invoker">the Invoker transform</param>
	/// <param name="message">the name of the method</param>
	/// <param name="o">An object argument to the called method </param>
	public void SendMessage( Transform invoker, string message, object o )
	{
		for ( int i = 0; i < _bucks.Count; i++ ) 
		{
			if( _bucks[ i ].transform != null && _bucks[ i ].transform != invoker )
			{
				_bucks[ i ].transform.SendMessage( message, o, SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	/// <summary>
	/// Send the message to all bucks.
	/// </summary>
	/// <param name="message">the name of the method</param>
	public void SendMessage( string message )
	{
		for ( int i = 0; i < _bucks.Count; i++ ) 
		{
			if( _bucks[ i ].transform != null )
			{
				_bucks[ i ].transform.SendMessage( message, SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	/// <summary>
	/// Send the message to all bucks.
	/// </summary>
	/// <param name="message">the name of the method</param>
	/// <param name="o">An object argument to the called method </param>
	public void SendMessage( string message, object o )
	{
		for ( int i = 0; i < _bucks.Count; i++ ) 
		{
			if( _bucks[ i ].transform != null )
			{
				_bucks[ i ].transform.SendMessage( message, o, SendMessageOptions.DontRequireReceiver );
			}
		}
	}
	
	/// <summary>
	/// Filters
	/// </summary>
	public void SendmOver( GridController o )
	{
		// Only bucks with a GridSetter are reached; each forwards the call to its ImOver
		// receptors.
		for ( int i = 0; i < _bucks.Count; i++ ) 
		{
			if( _bucks[ i ].GridSetter != null )
			{
				_bucks[ i ].GridSetter.Invoke_mOverOnReceptors( o );
			}
		}
	}
}
