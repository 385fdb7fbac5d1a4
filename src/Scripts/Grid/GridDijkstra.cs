/*
 * Computes shortest grid paths with Dijkstra's algorithm, using a plain list as the pending queue.
 * The first Calculate is a debug variant: it works on a GridModel with eight neighbours per cell
 * and logs each cell's route back to the origin. The second works on a MultiGridModel with four
 * neighbours of weight 1, stops expanding beyond maxDistance, and returns a WayCollection with one
 * Way per reachable cell. Both rebuild routes by following each Label's parent name back to the
 * origin.
 */
using System.Collections.Generic;
using UnityEngine;

// https://www.youtube.com/watch?v=v3HQ-v-gBhE
public static class GridDijkstra {
	#region Para debug
	public static void Calculate( string nodo, GridModel grid ) {
		Dictionary<string, Label> labels = new Dictionary<string, Label>();

		// on instancie los labels y completamos con las conecciones
		for ( int i = 0; i < grid.Cols; i++ ) {
			for ( int j = 0; j < grid.Rows; j++ ) {
				Label label = new Label( Label.NameFromColAndRow( i, j ), int.MaxValue, i, j );

				for ( int k = i - 1; k <= i + 1; k++ ) {
					for ( int h = j - 1; h <= j + 1; h++ ) {

						if ( ( h == j && k == i ) ) {
							continue;
						}

						if ( !grid.IsOutOfBounds( k, h ) && !grid.IsBusy( k, h ) ) {
							// The weight is the Manhattan offset: 1 for orthogonal neighbours and
							// 2 for diagonal ones, so a diagonal step never beats two free
							// orthogonal steps.
							label.connections.Add( new Label.Connection( Label.NameFromColAndRow( k, h ), Mathf.Abs( k - i ) + Mathf.Abs( h - j ) ) );
						}
					}
				}

				labels.Add( label.name, label );
			}
		}

		labels[ nodo ].accumDistance = 0;

		List<Label> pending_queue = new List<Label>();
		pending_queue.Add( labels[ nodo ] );

		while ( pending_queue.Count != 0 ) {
			Label current = GetLabelWithMininumDistance( pending_queue );
			// Counts how often a label is taken from the list, duplicates included.
			current.iteracion++;

			foreach ( Label.Connection conn in current.connections ) {
				Label label = labels[ conn.label ];

				if ( label.accumDistance > current.accumDistance + conn.weight ) {
					label.accumDistance = current.accumDistance + conn.weight;
					label.parent = current.name;
					pending_queue.Add( label );
				}
			}
		}

		ShowResults( nodo, labels );
	}
	#endregion

	public static WayCollection Calculate( string nodo, MultiGridModel grid, int maxDistance  ) {
		Dictionary<string, Label> labels = new Dictionary<string, Label>();

		// on instancie los labels y completamos con las conecciones
		for ( int i = 0; i < grid.Cols; i++ ) {
			for ( int j = 0; j < grid.Rows; j++ ) {
				Label label = new Label( Label.NameFromColAndRow( i, j ), int.MaxValue, i, j );

				int col = i - 1;
				int row = j;
				if ( !grid.IsOutOfBounds( col, row ) && !grid.IsBusy( col, row ) ){
					label.connections.Add( new Label.Connection( Label.NameFromColAndRow( col, row ), 1 ) );
				}

				col = i;
				row = j - 1;
				if ( !grid.IsOutOfBounds( col, row ) && !grid.IsBusy( col, row ) ){
					label.connections.Add( new Label.Connection( Label.NameFromColAndRow( col, row ), 1 ) );
				}

				col = i + 1;
				row = j;
				if ( !grid.IsOutOfBounds( col, row ) && !grid.IsBusy( col, row ) ){
					label.connections.Add( new Label.Connection( Label.NameFromColAndRow( col, row ), 1 ) );
				}

				col = i;
				row = j + 1;
				if ( !grid.IsOutOfBounds( col, row ) && !grid.IsBusy( col, row ) ){
					label.connections.Add( new Label.Connection( Label.NameFromColAndRow( col, row ), 1 ) );
				}
		
				labels.Add( label.name, label );
			}
		}

		labels[ nodo ].accumDistance = 0;

		List<Label> pending_queue = new List<Label>();
		pending_queue.Add( labels[ nodo ] );

		// A label is added again each time its distance improves, so the list may hold duplicates.
		// A stale copy relaxes nothing, since an update needs a strictly smaller distance.
		while ( pending_queue.Count != 0 ) {
			Label current = GetLabelWithMininumDistance( pending_queue );
			current.iteracion++;

			foreach ( Label.Connection conn in current.connections ) {
				Label label = labels[ conn.label ];

				if ( label.accumDistance > current.accumDistance + conn.weight ) {
					label.accumDistance = current.accumDistance + conn.weight;
					// The distance is stored even when it exceeds maxDistance, but parent stays
					// unset and the label is not expanded, so the route rebuilding below drops it.
					if( label.accumDistance <= maxDistance ) {
						label.parent = current.name;
						pending_queue.Add( label );
					}
				}
			}
		}

		List<Way> ways = new List<Way>();
		List<Vector2> points = new List<Vector2>();
		
		// por cada label posible creo un camino, menos el propio origen
		foreach( KeyValuePair<string, Label> labelpair in labels ) {
			if( labelpair.Key != nodo ) {
				Label label = labelpair.Value;
				bool	ok 		= true;
				while( label.name != nodo && ok ){
					points.Insert( 0, label.Node );
					if( label.parent != null ) {
						label = labels[ label.parent ];
					} else {
						ok = false;
						break;
					}
				}
				points.Insert( 0, labels[ nodo ].Node );

				if( ok ){
					ways.Add( new Way( points, labelpair.Value.accumDistance ) );
				}
			}
			points.Clear();
		}

		return new WayCollection( labels[nodo].Node, ways, true );
	}

	#region Public Helpers
	/// <summary>
	/// Logs one line per label: start and "-&gt;", then each name back along the parents joined by
	/// " | ", then start, ":" and the distance. A broken chain adds " NO WAY ", and unreached cells
	/// show int.MaxValue.
	/// </summary>
	private static void ShowResults( string start, Dictionary<string, Label> labels ) {
		foreach( KeyValuePair<string, Label> attr in labels ) {
			string str = start + "->";
			Label label = attr.Value;
			while( label.name != start ){
				str += label.name + " | ";
				if( label.parent != null ) {
					label = labels[ label.parent ];
				} else {
					str += " NO WAY ";
					break;
				}
			}
			str += start;

			Debug.Log( str + ":" + attr.Value.accumDistance );
		}
	}



	/// <summary>
	/// Uses a linear scan: on ties the earliest entry wins, because only a strictly smaller
	/// distance replaces current, and the chosen label is removed. Returns null for a null or empty
	/// list.
	/// </summary>
	private static Label GetLabelWithMininumDistance( List<Label> pending_queue ) {
		if( pending_queue == null || pending_queue.Count == 0 ) {
			return null;
		}

		// el mas cercano
		int index = 0;
		Label current = pending_queue[ 0 ];
		for ( int i = 0; i < pending_queue.Count; i++ ) {
			if ( current.accumDistance > pending_queue[ i ].accumDistance ) {
				index = i;
				current = pending_queue[ i ];
			}
		}

		pending_queue.RemoveAt( index );

		return current;
	}
	#endregion


	#region Helper classes
	public class Label {
		public int iteracion;
		public int accumDistance;
		public int weight;
		public string name;
		public string parent;
		
		public List<Connection> connections = new List<Connection>();

		public int COL = -1;
		public int ROW = -1;

		public Label( string name, int distance, int col, int row ) {
			this.name = name;
			this.accumDistance = distance;
			this.COL = col;
			this.ROW = row;
		}

		public Vector2 Node {
			get{ return new Vector2( this.COL, this.ROW ); }
		}

		public struct Connection {
			public string label;
			public int weight;

			public Connection( string label, int weight ) {
				this.label = label;
				this.weight = weight;
			}
		}

		public override string ToString() {
			return name + "," + accumDistance;
		}

		/// <summary>
		/// Uses the same "col-row" key format as GridAllWays, so nodo must be given in that form; a
		/// name outside the grid makes labels[nodo] throw.
		/// </summary>
		public static string NameFromColAndRow( int col, int row ) {
			return col + "-" + row;
		}

		public static string NameFromColAndRow( Vector2 p ) {
			return GridDijkstra.Label.NameFromColAndRow( (int)p.x, (int)p.y );
		}
	}
	#endregion
}
