using System.Collections.Generic;
using SPLINE;
using UnityEngine;
using Xunit;

public class SplineAndWayTests
{
    [Fact]
    public void BSplineResamplesBetweenTheControlPointsAndCarriesZ()
    {
        Vector3[] points = { new Vector3(0, 0, 0), new Vector3(1, 0, 1), new Vector3(2, 0, 2), new Vector3(3, 0, 3) };
        Vector3[] curve = new BSpline().CreateBSpline(ref points, 4, true);

        Assert.Equal(4 * 3, curve.Length);
        for (int i = 1; i < curve.Length; i++) Assert.True(curve[i].x >= curve[i - 1].x - 1e-4f);
        Assert.Equal(1f / 6f, curve[0].x, 3);      // clamped start: (p0 + 4 p0 + p1) / 6
        Assert.Equal(curve[5].x, curve[5].z, 3);  // z follows the same curve as x on a straight ramp
    }

    static Way W(params float[] xy)
    {
        var l = new List<Vector2>();
        for (int i = 0; i < xy.Length; i += 2) l.Add(new Vector2(xy[i], xy[i + 1]));
        return new Way(l);
    }

    [Fact]
    public void WayCollectionSortsByDistanceAndFindsWaysByTheirEnd()
    {
        var ways = new WayCollection(Vector2.zero, new List<Way> { W(0, 0, 1, 0, 2, 0), W(0, 0, 0, 1) }, true);

        Assert.Equal(0, ways.Ways[0].Distance);           // the way that stays at the start
        Assert.Equal(new Vector2(0, 1), ways.Ways[1].End);
        Assert.True(ways.ContainsEnd(new Vector2(2, 0)));
        Assert.False(ways.ContainsEnd(new Vector2(5, 5)));
        Assert.Equal(3, ways[new Vector2(2, 0)].Distance);
        Assert.Null(ways[new Vector2(5, 5)]);
    }

    [Fact]
    public void BestWayIsTheShortestThatPassesEveryRestriction()
    {
        var all = new AllWaysCollection(Vector2.zero, new Vector2(2, 0),
            new List<Way> { W(0, 0, 0, 1, 1, 1, 2, 1, 2, 0), W(0, 0, 1, 0, 2, 0) });

        Assert.Equal(3, all.BestWay.Distance);
        all.AddRestriction(new Vector2(1, 1));
        Assert.Equal(5, all.BestWay.Distance);
        Assert.Single(all.RestrictedWays());
        all.AddRestriction(new Vector2(9, 9));
        Assert.Null(all.BestWay);
    }

    [Fact]
    public void AddWayJoinsAtTheSharedPoint()
    {
        Way a = W(0, 0, 1, 0);
        a.AddWay(W(1, 0, 2, 0));
        Assert.Equal(3, a.Distance);
        Assert.Equal(new Vector2(2, 0), a.End);
    }
}
