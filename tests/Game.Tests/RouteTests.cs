using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>How objects walk their routes and how the hive hands routes to bees.</summary>
public class RouteTests
{
    static gridCell[] Cells(int count) => Enumerable.Range(0, count).Select(i => new GameObject("cell " + i).AddComponent<gridCell>()).ToArray();

    static gridObject Walker(gridCell start, params gridCell[] path)
    {
        gridObject made = new GameObject("walker").AddComponent<gridObject>();
        made.myImage = new GameObject("image");
        made.instantMoveCell(start);
        made.newMovePath(new beeLine { path = path.ToList() });
        return made;
    }

    // One step of a second: a move started in followPathCycle ends in moveCycle.
    static List<gridCell> Walk(gridObject walker, int steps)
    {
        Time.deltaTime = 1;
        List<gridCell> seen = new List<gridCell>();
        for (int i = 0; i < steps; i++)
        {
            walker.followPathCycle();
            walker.moveCycle();
            seen.Add(walker.myCell);
        }
        return seen;
    }

    [Fact]
    public void FollowPathCycle()
    {
        gridCell[] c = Cells(3);
        // An open route walks back from its end; a loop wraps to its start.
        Assert.Equal(new[] { c[0], c[1], c[2], c[2], c[1], c[0], c[0], c[1] }, Walk(Walker(c[0], c[0], c[1], c[2]), 8));
        Assert.Equal(new[] { c[0], c[1], c[2], c[0], c[0], c[1] }, Walk(Walker(c[0], c[0], c[1], c[2], c[0]), 6));
        // A pooped walker goes on to the route's start before it naps.
        gridObject tired = Walker(c[0], c[0], c[1], c[2]);
        Walk(tired, 2);
        tired.pooped = true;
        Assert.Equal(new[] { c[2], c[2], c[1], c[0] }, Walk(tired, 4));
        Assert.True(tired.useMovePath);
        Walk(tired, 1);
        Assert.False(tired.useMovePath);
        Assert.False(tired.isClickable);
    }

    [Fact]
    public void TryMoveCellRefusesWhileMoving()
    {
        gridCell[] c = Cells(3);
        gridObject walker = Walker(c[0]);
        walker.tryMoveCell(c[1]);
        walker.tryMoveCell(c[2]);
        Assert.Equal(c[1], walker.myCell);
        Assert.Equal(new[] { walker }, c[0].myGridLeavingObjects);
    }

    [Fact]
    public void NewPathAdded()
    {
        Scene.Fresh();
        Scene.Find<beeManager>().makeBabyBee();
        Scene.Frames(1);
        beeHive hive = flower.findBeeHive();
        bee betty = beeHive.myBees[0], bemilda = beeHive.myBees[1], third = beeHive.myBees[2];
        // Resting pooped: its record stays pooped until full, though its own flag clears at once.
        bemilda.myBeePref.pooped = true;
        beeLine loop = Scene.Route(0, 0, 0, 1, 0, 0), open = Scene.Route(0, 0, 0, 1);
        hive.newPathAdded(loop, null);
        Assert.Equal(1, loop.direction);
        Assert.Equal(loop, third.movePath);
        hive.newPathAdded(open, null);
        Assert.Equal(0, open.direction);
        Assert.Equal(open, betty.movePath);
        Assert.Null(bemilda.movePath);
        // A bee's new route replaces its old one in the hive's list.
        beeLine again = Scene.Route(0, 0, 0, -1);
        hive.newPathAdded(again, betty);
        Assert.Equal(new[] { loop, again }, hive.myPaths);
    }
}
