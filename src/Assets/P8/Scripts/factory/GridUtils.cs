/*
 * Stateless grid helpers. They turn two positions into GridPositions direction values, rotate and
 * compare directions, pick random moves, and check free straight lines of sight. They also test
 * whether a GridSetter may enter a cell and work out how much of a grid is clean. Cell checks go
 * through the shared Grid.Model, and random direction picking borrows a pooled list that is
 * created on first use.
 */
using System.Collections.Generic;
using UnityEngine;
using P8Core.P8Common;
using GridPositions = MultiGridModel.GridPositions;

public static class GridUtils
{
	/// <summary>
	/// Created on first use by GetRandomDir and shared by all callers.
	/// </summary>
	static PoolFactory<List<GridPositions>> _factoryPositions;

	/// <summary>
	/// Each axis that differs adds one flag, so a target up and to the left yields W combined with
	/// N, and an identical position yields 0.
	/// </summary>
	public static int GetDirection( Vector2 cero, Vector2 target )
	{
		int dir = 0;
		if( cero.x > target.x )
		{
			dir |= (int)GridPositions.W;
		}
		if( cero.x < target.x )
		{
			dir |= (int)GridPositions.E;
		}
		
		if( cero.y > target.y )
		{
			dir |= (int)GridPositions.S;
		}
		if( cero.y < target.y )
		{
			dir |= (int)GridPositions.N;
		}
		
		return dir;
		
	}
	
	/// <summary>
	/// Later checks overwrite earlier ones, so the vertical axis wins: from (0,0) to (3,2) the
	/// result is N, not E.
	/// </summary>
	public static int GetTrunkedDirection( Vector2 cero, Vector2 target )
	{
		int dir = 0;
		if( cero.x > target.x )
		{
			dir = (int)GridPositions.W;
		}
		if( cero.x < target.x )
		{
			dir = (int)GridPositions.E;
		}
		
		if( cero.y > target.y )
		{
			dir = (int)GridPositions.S;
		}
		if( cero.y < target.y )
		{
			dir = (int)GridPositions.N;
		}
		
		return dir;
	}

	/// <summary>
	/// Checks the straight row or column line between the two cells, walking from the start toward
	/// the target until it reaches the cell next to the target or meets a busy cell. The row or
	/// column never changes during a scan, so only a target in the same row or column can pass.
	/// </summary>
	public static bool IsVisible( Vector2 start_GS, Vector2 target_GS )
	{
		bool pass = false;
		int c = ( int )start_GS.x;
		int r = ( int )start_GS.y;
		// Leftward scan; it passes on reaching the cell just right of the target. For example,
		// from (5,2) to (3,2) it checks only that (4,2) is not busy. The target cell itself is
		// never tested.
		int dc = ( int )target_GS.x + 1;
		int dr = ( int )target_GS.y;
		do
		{
			pass = c == dc && r == dr;
			c--;
		}
		while( ( !pass ) && ( !Grid.Model.IsBusy( c, r ) ) );
		
		if( pass )
		{
			return true;
		}
		
		c = ( int )start_GS.x;
		r = ( int )start_GS.y;
		// Rightward scan, stopping at the cell just left of the target.
		dc = ( int )target_GS.x - 1;
		dr = ( int )target_GS.y;
		do
		{
			pass = c == dc && r == dr;
			c++;
		}
		while( ( !pass ) && ( !Grid.Model.IsBusy( c, r ) ) );
		
		if( pass )
		{
			return true;
		}

		c = ( int )start_GS.x;
		r = ( int )start_GS.y;
		dc = ( int )target_GS.x;
		// Downward scan, stopping at the cell just above the target.
		dr = ( int )target_GS.y + 1;
		do
		{
			pass = c == dc && r == dr;
			r--;
		}
		while( ( !pass ) && ( !Grid.Model.IsBusy( c, r ) ) );
		
		if( pass )
		{
			return true;
		}
		
		c = ( int )start_GS.x;
		r = ( int )start_GS.y;
		dc = ( int )target_GS.x;
		// Upward scan; its result is returned directly.
		dr = ( int )target_GS.y - 1;
		do
		{
			pass = c == dc && r == dr;
			r++;
		}
		while( ( !pass ) && ( !Grid.Model.IsBusy( c, r ) ) );
		
		return pass;
	}
	
	public static float CleanPercent( Grid grid, out int dirtyTiles, out int totalTiles ) 
	{
		int cols = grid.Cols;
		int rows = grid.Rows;
		
		dirtyTiles = totalTiles = 0;
		for( int c = 0 ; c < cols ; c++ ) 
		{
			for( int r = 0 ; r < rows ; r++ ) 
			{
				// Null tiles are not counted at all; for example, 10 existing tiles with 3 not
				// EMPTY give 0.7, and with no tiles the division is 0/0, which gives NaN.
				if( grid.Tiles[ c, r ] != null )
				{
					dirtyTiles += ( grid.Tiles[ c, r ].State == GridTileState.EMPTY ) ? 0 : 1;
					totalTiles += 1;
				}
			}
		}
		return 1 - ( ( float )dirtyTiles / ( float )totalTiles );
	}
	
	public static float CleanPercent( int dirtyTiles, int totalTiles ) 
	{
		return 1 - ( ( float )dirtyTiles / ( float )totalTiles );
	}
	
	public static float CleanPercent( Grid grid )
	{
		return grid.CleanPercent;
	}
	
	/// <summary>
	/// Returns a value from 0 to 1, where 0 is the startCleanPercent value and 1 is the percentToAccomplish value
	/// </summary>
	public static float CurrentPercentage( Grid grid, float startCleanPercent, float percentToAccomplish )
	{
		// Progress is measured on Grid.SINGLETON; with a start of 0.2, a goal of 0.8 and a current
		// value of 0.5 the result is 0.3/0.6 = 0.5.
		return ( CleanPercent( Grid.SINGLETON ) - startCleanPercent ) / ( percentToAccomplish - startCleanPercent );
	}

	/// <summary>
	/// Returns a value from 0 to 1, where 1 is the percentToAccomplish value
	/// </summary>
	public static float CurrentPercentage( Grid grid,  float percentToAccomplish )
	{
		// With a goal of 0.8 and a current value of 0.4 the result is 0.5.
		return CleanPercent( Grid.SINGLETON ) / percentToAccomplish;
	}
	
	public static bool AreOpositeDirection( GridPositions A, GridPositions B )
	{
		// OpositeDirection maps None to None, so two None arguments count as opposite.
		return ( OpositeDirection( A ) == B );
	}
	
	public static GridPositions OpositeDirection( GridPositions direction )
	{
		switch( direction )
		{
		case GridPositions.N:
			return GridPositions.S;
		case GridPositions.S:
			return GridPositions.N;
		case GridPositions.E:
			return GridPositions.W;
		case GridPositions.W:
			return GridPositions.E;
		default:
			// Any value other than the four single directions, including combined flags, maps to
			// None.
			return GridPositions.None;
		}
	}

	public static bool SameSense( GridPositions a, GridPositions b )
	{
		bool same = false;
		// Equal directions count as the same axis too; None is on no axis.
		if( ( a == GridPositions.N || a == GridPositions.S ) && ( b == GridPositions.N || b == GridPositions.S ) )
		{
			same = true;
		}
		else if( ( a == GridPositions.W || a == GridPositions.E ) && ( b == GridPositions.W || b == GridPositions.E ) )
		{
			same = true;
		}
		return same;
	}

	/**
	 * Given a GridSetter that contains the boolean field IsEthereal we are going to return a possible direction given the items at the direction
	 */
	public static GridPositions GetRandomDir( GridSetter gridSetter )
	{
		return GetRandomDir( gridSetter, GridPositions.None );
	}
	
	/**
	 * Given a GridSetter that contains the boolean field IsEthereal we are going to return a possible direction given the items at the direction
	 */
	public static GridPositions GetRandomDir( GridSetter gridSetter, GridPositions directionToAvoid )
	{
		GridPositions res = GridPositions.None;
		if( _factoryPositions == null )
		{
			_factoryPositions = new PoolFactory<List<GridPositions>>();
			_factoryPositions.Initialize( 5 );
		}
		// The list goes back to the pool before returning, so it must not be kept past this call.
		List<GridPositions> possibleDir = _factoryPositions.Get();
		
		possibleDir.Clear();
		for( int i = 0 ; i < 4 ; i++ )
		{
			// Rotating N by 0 to 3 steps gives the four candidate directions.
			GridPositions dir = GridUtils.TurnRight( GridPositions.N, i );
			if( dir != directionToAvoid && GridUtils.CanGoTo( gridSetter, Grid.Model.GetPosition( gridSetter.CurrentPosition, ( int )dir ) ) )
			{
				possibleDir.Add( dir );
			}
		}
		if( possibleDir.Count > 0 )
		{
			// Each allowed direction is equally likely; None is returned when no direction is
			// allowed.
			res = possibleDir[ UnityEngine.Random.Range( 0, possibleDir.Count ) ];
		}
		
		_factoryPositions.Release( possibleDir );
		
		return res;
	}
	
	public static bool CanGoTo( GridSetter setter, Vector2 target_GS )
	{
		bool r = false;
		GridTile targetTile = Grid.Model[ target_GS ];
		
		// Cells outside the model yield a null tile and are refused.
		if( targetTile != null )
		{
			bool isStatic = targetTile.IsStatic();
			// Static tiles, holes included, block every setter; ethereal setters may still pass
			// through non-static busy tiles.
			if( ! isStatic )
			{
				bool isEthereal = setter.IsEthereal;
				if( isEthereal || ( ! isEthereal && ! targetTile.IsBusy() ) )
				{
					r = true;
				}
			}
		}
		return r;
	}
	
	public static GridPositions GetRandomDirection( GridPositions previousDirection )
	{
		//if Direction == None
		//Provide Random Direction
		if( previousDirection == GridPositions.None )
		{
			// Index 0 of AllDirections is excluded from the random pick.
			return MultiGridModel.AllDirections[ UnityEngine.Random.Range( 1, MultiGridModel.AllDirections.Length ) ];
		}
		
		//Back :: 10%
		//Right :: 30%
		//Left :: 30%
		//Continue :: 30%
		int rnd = UnityEngine.Random.Range( 0, 100 );
		//
		if( rnd <= 10 )
		{
			return OpositeDirection( previousDirection );
		}
		if( rnd > 10 && rnd <= 40 )
		{
			//1==Right
			return TurnRight( OpositeDirection( previousDirection ), 1 );
		}
		if( rnd > 40 && rnd <= 70 )
		{
			//2==Continue
			return TurnRight( OpositeDirection( previousDirection ), 2 );
		}
		if( rnd > 70 && rnd <= 100 )
		{
			//3==Left
			return TurnRight( OpositeDirection( previousDirection ), 3 );
		}
		
		return GridPositions.None;
	}
	
	public static GridPositions TurnRight( GridPositions direction, int steps )
	{
		// Zero or negative steps return the input unchanged, even None.
		if( steps <= 0 ) 
		{
			return direction;
		}

		int i = 0;
		int j = 0;
		bool found = false;
		// Linear search for the direction's index in FourDirections.
		for( ; ! found && j < MultiGridModel.FourDirections.Length ; j++ )
		{
			if( i == MultiGridModel.FourDirections.Length )
			{
				i = 0;
			}
			found = ( MultiGridModel.FourDirections[ i ] == direction );
			if( ! found )
			{
				i++;
			}
		}
		
		if( found )
		{
			// Steps wrap around the array, so with four entries, 5 steps move the same as 1.
			for( int h = 0 ; h < steps ; h++)
			{
				i++;
				if( i == MultiGridModel.FourDirections.Length )
				{
					i = 0;
				}
			}
			return MultiGridModel.FourDirections[ i ];
		}
		
		// A direction not in FourDirections, for example None or a combined flag, gives None.
		return GridPositions.None;
	}
}
