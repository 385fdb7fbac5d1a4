/*
 * Holds every candidate way between two grid points and picks the best one, subject to a set of
 * points the way must pass through. The constructor sorts the ways shortest first. Callers add or
 * remove required points, then read BestWay. With no restrictions, BestWay is the first way in
 * that order. Otherwise it is the first sorted way that contains every required point, or null if
 * no way does.
 */
using System.Collections.Generic;

using UnityEngine;

public class AllWaysCollection
{
	private List<Way> _ways;

    public AllWaysCollection(Vector2 start, Vector2 end, List<Way> ways)
	{
		Start = start;
		End = end;
		_ways = ways;

		// Sorts the caller's list in place, so the Ways property and the list that was passed in
		// share the same shortest-first order.
		_ways.Sort(new WayComparer());
	}

	#region Public Properties

	public List<Way> Ways
	{
		get { return _ways; }
	}

	public Vector2 Start { get; private set; }
	public Vector2 End { get; private set; }

	public Way BestWay
	{
		get
		{
			if (_restrictionList.Count == 0)
			{
				return _ways[0];
			}
			else
			{
				return FindBestWay();
			}
		}
	}

	#endregion

	#region Public methods
	public void AddRestriction(Vector2 p)
	{
		_restrictionList.Add(p);
	}
	public void RemoveRestriction(Vector2 p)
	{
		_restrictionList.Remove(p);
	}

	#endregion

	#region Private methods

	public List<Way> RestrictedWays()
	{
	    var restrictWays = new List<Way>();
		for (int i = 0; i < _ways.Count; i++)
		{
			if (IsValidWay(_ways[i], _restrictionList))
            {
                restrictWays.Add(_ways[i]);
			}
		}
        return restrictWays;
	}

	private Way FindBestWay()
	{
		for (int i = 0; i < _ways.Count; i++)
		{
			Way way = _ways[i];
			if (IsValidWay(way, _restrictionList))
			{
				return way;
			}
		}
		return null;
	}

    public List<Vector2> _restrictionList = new List<Vector2>();
    private bool IsValidWay(Way way, List<Vector2> restrictionList)
    {
        for (int i = 0; i < restrictionList.Count; i++)
        {
            if (!way.Contains(restrictionList[i]))
            {
                return false;
            }
        }
        return true;
    }
    #endregion
}
