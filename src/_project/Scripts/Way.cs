/*
 * Stores an ordered path of grid points with a distance used for sorting. AddWay appends another
 * path and keeps a shared joint point only once.
 */
using System.Collections.Generic;

using UnityEngine;

public class Way
{
	private int _distance = -1;
	public Way(List<Vector2> points, int distance)
	{
		Points = points.ToArray();
		_distance = distance;
	}
	public Way(List<Vector2> points)
	{
		Points = points.ToArray();
		// Without an explicit distance the point count is used, so a three-point path has distance
		// 3.
		_distance = Points.Length;
	}

	public Vector2 Start
	{
		get { return Points[0]; }
		set { Points[0] = value; }
	}
	public Vector2 End
	{
		get { return Points[Points.Length - 1]; }
		set { Points[Points.Length - 1] = value; }
	}

	public Vector2[] Points
	{
		get; set;
	}

	public int Distance
	{
		get { return _distance; }
	}

	public void AddWay(Way way)
	{
        List<Vector2> newPoints = new List<Vector2>(Points.Length + way.Distance);
		newPoints.AddRange(Points);
		// If this path ends where the next one begins, the joint point is kept only once. The
		// distance then becomes the new point count.
		if (newPoints[newPoints.Count - 1] == way.Start)
		{
			newPoints.RemoveAt(newPoints.Count - 1);
		}
		newPoints.AddRange(way.Points);
		Points = newPoints.ToArray();
		_distance = Points.Length;
	}

	public bool Contains(Vector2 p)
	{
		for (int i = 0; i < Points.Length; ++i)
		{
			if (Points[i] == p)
			{
				return true;
			}
		}
		return false;
	}
}
