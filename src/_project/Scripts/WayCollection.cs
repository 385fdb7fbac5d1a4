/*
 * Enumerates the end points of a set of ways from one start, optionally sorted by distance, and
 * looks ways up by end point. The constructor adds a zero-distance way from the start to itself,
 * so staying at the start counts as one of the ends.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class WayCollection : IEnumerator
{
	private List<Way> _ways;
	private Vector2 _start;
	private int _index = -1;

	public WayCollection(Vector2 start, List<Way> ways, bool sort)
	{
		_ways = ways;
		_start = start;
		_ways.Add(new Way(new List<Vector2>(2) { _start, _start }, 0));
		if (sort)
		{
			_ways.Sort(new WayComparer());
		}
	}

	#region Public Properties
	public List<Way> Ways
	{
		get { return _ways; }
	}
	#endregion

	#region IEnumerator region
	public bool MoveNext()
	{
		++_index;
		return _index < _ways.Count;
	}

	public void Reset()
	{
		_index = -1;
	}

	public object Current
	{
		get { return _ways[_index].End; }
	}

	public void Dispose()
	{
		if(_ways != null)
		{
			_ways.Clear();
		}
		_ways = null;
	}
	#endregion

	public Vector2 CurrentTarget { get { return _ways[_index].End; } }

	public bool ContainsEnd(Vector2 end)
	{
		// Moves the same cursor that MoveNext and Current use, and stops at the first way ending
		// at the point.
		Reset();

		bool contains = false;
		while (!contains && MoveNext())
		{
			contains = (CurrentTarget == end);
		}
		return contains;
	}

	public Vector2 Start
	{
		get { return _start; }
	}

	public Way this[Vector2 end]
	{
	    get
	    {
	        Reset();
	        bool contains = false;
	        while (!contains && MoveNext())
	        {
	            contains = (CurrentTarget == end);
	        }
	        return contains ? _ways[_index] : null;
	    }
	}
}
