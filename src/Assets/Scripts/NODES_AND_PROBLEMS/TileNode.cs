/*
 * Search node for one grid tile, identified by its Vector2 coordinates. The heuristic and the step
 * cost are both Manhattan distances, so from (1,2) to (4,0) each gives 3+2=5. Equality compares x
 * and y exactly.
 */
using UnityEngine;
using System;

public class TileNode : ANode
{
	public Vector2 Tile;

	public TileNode (Vector2 v)
	{
		Tile = v;		
	}

	public override float CalcH (ANode finalNode)
	{
		TileNode tFinal = finalNode as TileNode;
		return Math.Abs (tFinal.Tile.x - Tile.x) + Math.Abs (tFinal.Tile.y - Tile.y);
	}

	public override bool IsEqual (ANode final)
	{
		TileNode tFinal = final as TileNode;
		return tFinal.Tile.x == Tile.x && tFinal.Tile.y == Tile.y;
	}

	public override float GetCostAt (ANode finalNode)
	{
		TileNode tFinal = finalNode as TileNode;
		return Math.Abs (tFinal.Tile.x - Tile.x) + Math.Abs (tFinal.Tile.y - Tile.y);
	}

	public static bool operator == (TileNode a, TileNode b)
	{
		return a.Tile == b.Tile;
	}

	public static bool operator != (TileNode a, TileNode b)
	{
		return a.Tile != b.Tile;
	}
}
