/*
 * Describes a path search over Grid.Model between two tiles. It supplies the start and goal nodes,
 * tests for the goal by exact coordinates, and expands a tile into at most four neighbours, tried
 * in y+1, y−1, x+1, x−1 order.
 */
using UnityEngine;
using System.Collections.Generic;

public class TileProblem : IProblem
{
	protected TileNode _initial;
	protected TileNode _final;
	
	public TileProblem (TileNode initial, TileNode final)
	{
		this._initial = initial;
		this._final = final;
	}

	public List<ANode> GenerateSucessors (ANode node)
	{
		List<ANode> result = new List<ANode> ();		
		
		TileNode n = node as TileNode;
		Vector2 v = new Vector2 (n.Tile.x, n.Tile.y + 1);
		GridTile t = Grid.Model [v];
		// A neighbour is kept only when the grid has a tile at that position and the tile is not
		// static.
		if (t != null && !t.IsStatic ()) {
			result.Add (new TileNode (v));
		}
		
		v = new Vector2 (n.Tile.x, n.Tile.y - 1);
		t = Grid.Model [v];
		if (t != null && !t.IsStatic ()) {
			result.Add (new TileNode (v));
		}

		v = new Vector2 (n.Tile.x + 1, n.Tile.y);
		t = Grid.Model [v];
		if (t != null && !t.IsStatic ()) {
			result.Add (new TileNode (v));
		}
		
		v = new Vector2 (n.Tile.x - 1, n.Tile.y);
		t = Grid.Model [v];
		if (t != null && !t.IsStatic ()) {
			result.Add (new TileNode (v));
		}
		
		// Returns null instead of an empty list when no neighbour qualifies.
		return result.Count == 0 ? null : result;
	}

	public ANode GetInitialNode ()
	{
		return _initial;
	}

	public ANode GetFinalNode ()
	{
		return _final;
	}

	public bool IsFinalNode (ANode node)
	{
		TileNode v = node as TileNode;
		bool result = _final.Tile.x == v.Tile.x && _final.Tile.y == v.Tile.y;
		return result;
	}
}
