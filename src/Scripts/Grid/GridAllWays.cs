/*
 * Lists every route from start to target on a MultiGridModel by depth-first search. Calculate
 * builds one Label per cell, keyed "col-row", with connections to the left, lower-row, right and
 * higher-row neighbours that are in bounds and not busy. Recursive then extends a shared point
 * list, records it as a Way when it reaches target, and removes the point again when backing out.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GridAllWays {

	public class Label {
		public struct Connection {
			public string label;
			public int weight;
			public Vector2 point;

			public Connection( string label, int weight, Vector2 point ) {
				this.label = label;
				this.weight = weight;
				this.point = point;
			}
		}

		public int accumDistance;
		public int weight;
		public string name;
		
		public List<Connection> connections = new List<Connection>();

		public int COL = -1;
		public int ROW = -1;

		public Label( string name, int distance, int col, int row ) {
			this.name = name;
			this.accumDistance = distance;
			this.COL = col;
			this.ROW = row;
		}

		public Label( string name ) {
			this.name = name;
		}

		public Vector2 Node {
			get{ return new Vector2( this.COL, this.ROW ); }
		}

		/// <summary>
		/// Each cell gets its own key, because '-' separates two non-negative integers: col 3, row
		/// 12 gives "3-12".
		/// </summary>
		public static string NameFromColAndRow( int col, int row ) {
			return col + "-" + row;
		}

		public static string NameFromColAndRow( Vector2 p ) {
			return GridAllWays.Label.NameFromColAndRow( (int)p.x, (int)p.y );
		}
	}

	public static AllWaysCollection Calculate( Vector2 start, Vector2 target, MultiGridModel grid, int maxDistance ) {
		Dictionary<string, GridAllWays.Label> labels = new Dictionary<string, GridAllWays.Label>();

		// on instancie los labels y completamos con las conecciones
		for ( int i = 0; i < grid.Cols; i++ ) {
			for ( int j = 0; j < grid.Rows; j++ ) {
				GridAllWays.Label label = new GridAllWays.Label( GridAllWays.Label.NameFromColAndRow( i, j ), int.MaxValue, i, j );

				int col = i - 1;
				int row = j;
				// Only the neighbour's state is checked, so a busy cell keeps its outgoing
				// connections, but none lead into it; a busy target is therefore never reached.
				if ( !grid.IsOutOfBounds( col, row ) && !grid.IsBusy( col, row ) )
					label.connections.Add( new GridAllWays.Label.Connection( GridAllWays.Label.NameFromColAndRow( col, row ), 1, new Vector2( col, row ) ) );

				col = i;
				row = j - 1;
				if ( !grid.IsOutOfBounds( col, row ) && !grid.IsBusy( col, row ) )
					label.connections.Add( new GridAllWays.Label.Connection( GridAllWays.Label.NameFromColAndRow( col, row ), 1, new Vector2( col, row ) ) );

				col = i + 1;
				row = j;
				if ( !grid.IsOutOfBounds( col, row ) && !grid.IsBusy( col, row ) )
					label.connections.Add( new GridAllWays.Label.Connection( GridAllWays.Label.NameFromColAndRow( col, row ), 1, new Vector2( col, row ) ) );

				col = i;
				row = j + 1;
				if ( !grid.IsOutOfBounds( col, row ) && !grid.IsBusy( col, row ) )
					label.connections.Add( new GridAllWays.Label.Connection( GridAllWays.Label.NameFromColAndRow( col, row ), 1, new Vector2( col, row ) ) );

				labels.Add( label.name, label );
			}
		}

		List<Way> ways = new List<Way>();
		List<Vector2> currentWay = new List<Vector2>();
		// goingBack is true here, so a route may revisit cells; only maxDistance limits the
		// search, and the number of routes grows quickly with it.
		Recursive( GridAllWays.Label.NameFromColAndRow( start ), GridAllWays.Label.NameFromColAndRow( target ), labels, currentWay, ways, maxDistance, true );

		return new AllWaysCollection( start, target, ways );
	}

	private static void ShowResults( List<string> ways ) {
	}

	private static void Recursive( string current, string target, Dictionary<string, GridAllWays.Label> labels, List<Vector2> way, List<Way> ways, int maxDistance, bool goingBack ) {
		// A path holds at most maxDistance + 1 points, that is maxDistance moves: with 2, the
		// calls at counts 0, 1 and 2 each add a point, and the call at 3 returns.
		if( way.Count <= maxDistance ) {
			// A start outside the grid has no label, so this dictionary lookup throws.
			GridAllWays.Label label = labels[ current ];
		
			int lastIndex = way.Count;
			way.Add( label.Node );

			// A route ends at its first arrival at target and is not extended past it.
			if( current == target ) {
				ways.Add( new Way( way ) );
			} else {
				foreach( var connection in labels[ current ].connections ) {
					if( goingBack || ( !goingBack && !way.Contains( connection.point ) ) ) {
						Recursive( connection.label, target, labels, way, ways, maxDistance, goingBack );
					}
				}
			}
			
			way.RemoveAt( lastIndex );
		}
	}

}
