/*
 * Orders ways by ascending Distance, shortest first.
 */
using System.Collections.Generic;

public class WayComparer : IComparer<Way>
{

	public int Compare(Way x, Way y)
	{
		return x.Distance - y.Distance;
	}

}
