using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class GridMovementTests
{
    const float Dt = 1f / 30f;

    static void Run(float seconds) { for (float t = 0; t < seconds; t += Dt) Engine.Step(Dt); }

    // A game scene's Grid resampled to cols x rows through its own methods, with static walls on the given cells.
    static Grid BuildGrid(int cols, int rows, params Vector2[] walls)
    {
        Engine.Reset();
        Engine.RegisterScene("T", () => new GameObject("Grid").AddComponent<Grid>());
        Engine.LoadNow("T");
        Grid grid = Grid.SINGLETON;
        grid.Resample(cols, rows);
        foreach (Vector2 cell in walls)
        {
            GameObject wall = new GameObject("Wall");
            wall.AddComponent<GridSetter>().IsStatic = true;
            grid.SetAt(wall, cell);
        }
        return grid;
    }

    static PacmanMovement Mover(Grid grid, Vector2 cell)
    {
        GameObject soot = new GameObject("Soot");
        PacmanMovement pacman = soot.AddComponent<PacmanMovement>();
        grid.SetAt(soot, cell);
        return pacman;
    }

    [Fact]
    public void BestFirstSearchFindsTheShortestWayRoundAWall()
    {
        BuildGrid(5, 5, new Vector2(2, 0), new Vector2(2, 1), new Vector2(2, 2));

        List<ANode> way = SearchAlgoritms.BestFirstSearch(new TileProblem(new TileNode(new Vector2(0, 0)), new TileNode(new Vector2(4, 0))));

        // round the wall: 3 up, 4 across, 3 down; the way runs from the end back to the start
        Assert.Equal(11, way.Count);
        Assert.Equal(new Vector2(4, 0), ((TileNode)way[0]).Tile);
        Assert.Equal(new Vector2(0, 0), ((TileNode)way[10]).Tile);
        for (int i = 1; i < way.Count; i++)
        {
            Vector2 a = ((TileNode)way[i - 1]).Tile, b = ((TileNode)way[i]).Tile;
            Assert.Equal(1, MultiGridModel.GridDistance(a, b));
            Assert.False(Grid.Model[b].IsStatic());
        }
    }

    [Fact]
    public void PacmanSentTowardsAWallStopsAtTheCellBeforeIt()
    {
        Grid grid = BuildGrid(6, 3, new Vector2(4, 1));
        PacmanMovement pacman = Mover(grid, new Vector2(1, 1));
        int stops = 0, reached = 0;
        pacman.OnStop += car => stops++;
        pacman.OnNewPositionReached += car => reached++;
        Engine.Step(Dt);

        Assert.True(pacman.TryToGoToDirection(MultiGridModel.GridPositions.E));
        Run(4f);

        Assert.Equal(new Vector2(3, 1), pacman.GridController.CurrentGridPosition);
        Assert.Equal(Grid.Model.FromGridToWorld(3, 1).x, pacman.transform.position.x, 3);
        Assert.Equal(2, reached);
        Assert.Equal(1, stops);
        Assert.True(pacman.GridController.IsStopped);
        Assert.False(pacman.TryToGoToDirection(MultiGridModel.GridPositions.E));
    }

    [Fact]
    public void PushOnOverTileForcesTheNextStepOfTheMoverSteppingOnIt()
    {
        Grid grid = BuildGrid(6, 4);
        GameObject push = new GameObject("Push");
        push.AddComponent<GridSetter>().IsEthereal = true;
        push.AddComponent<PushOnOver>().Direction = MultiGridModel.GridPositions.N;
        grid.SetAt(push, new Vector2(2, 1));
        PacmanMovement pacman = Mover(grid, new Vector2(1, 1));
        var cells = new List<Vector2>();
        pacman.OnNewPositionReached += car => cells.Add(car.GridController.CurrentGridPosition);
        Engine.Step(Dt);

        pacman.TryToGoToDirection(MultiGridModel.GridPositions.E);
        Run(1.5f);

        Assert.Equal(new Vector2(2, 1), cells[0]);
        Assert.Equal(new Vector2(2, 2), cells[1]);   // pushed north instead of going on east
    }

    [Fact]
    public void PushOnOverTurnsTheForcedStepsStillWaiting()
    {
        Grid grid = BuildGrid(6, 6);
        GameObject push = new GameObject("Push");
        push.AddComponent<GridSetter>().IsEthereal = true;
        push.AddComponent<PushOnOver>().Direction = MultiGridModel.GridPositions.N;
        grid.SetAt(push, new Vector2(2, 1));
        PacmanMovement pacman = Mover(grid, new Vector2(1, 1));
        Engine.Step(Dt);

        pacman.GridController.mAddForce(new GridMovementForce(MultiGridModel.GridPositions.E, 0.1f, 3));
        Run(1f);

        // one step east onto the tile, then the two forced steps left and the tile's own go north
        Assert.Equal(new Vector2(2, 4), pacman.GridController.CurrentGridPosition);
    }
}
