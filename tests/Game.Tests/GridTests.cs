/*
 * Builds the grid and pollen routes straight from their components, with no saved scene, and
 * checks neighbour wiring, stop order along a route and hop counts through the network. The grid
 * test reads the static hexGrid.mainGrid after startUpSequence. Each network check first rebuilds
 * the network with workOutNetwork, so getStopsFromGoal answers for the latest build.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The grid and the pollen network, through the game's own classes.</summary>
public class GridTests
{
    [Fact]
    public void StartUpSequenceLinksSixNeighbours()
    {
        GameObject cell = Engine.MakePrefab(new GameObject("cell"));
        cell.AddComponent<gridCell>();
        hexGrid grid = new GameObject("grid").AddComponent<hexGrid>();
        grid.cell = cell;
        grid.startUpSequence();
        // Sixteen columns of sixteen cells, 256 in all, keyed by signed indices, so [0][-1] and
        // [-1][0] both exist.
        Assert.Equal(16, hexGrid.mainGrid.Count);
        Assert.All(hexGrid.mainGrid.Values, column => Assert.Equal(16, column.Count));
        // Column 0 sits flat: its side neighbours are rows 0 and -1 of columns -1 and 1, so
        // rightUp is [1][0] and rightDown is [1][-1].
        gridCell flat = hexGrid.mainGrid[0][0];
        Assert.Equal(new[] { hexGrid.mainGrid[0][1], hexGrid.mainGrid[0][-1], hexGrid.mainGrid[-1][0], hexGrid.mainGrid[-1][-1], hexGrid.mainGrid[1][0], hexGrid.mainGrid[1][-1] },
            new[] { flat.upCell, flat.downCell, flat.leftUpCell, flat.leftDownCell, flat.rightUpCell, flat.rightDownCell });
        // Column 1 is raised half a unit, which moves its side neighbours one row up: leftUp is
        // [0][1] and leftDown is [0][0], rather than [0][0] and [0][-1].
        gridCell raised = hexGrid.mainGrid[1][0];
        Assert.Equal(0.5f, raised.transform.position.y);
        Assert.Equal(new[] { hexGrid.mainGrid[0][1], hexGrid.mainGrid[0][0], hexGrid.mainGrid[2][1], hexGrid.mainGrid[2][0] },
            new[] { raised.leftUpCell, raised.leftDownCell, raised.rightUpCell, raised.rightDownCell });
    }

    static gridObject Node(string name)
    {
        gridObject made = new GameObject(name).AddComponent<gridObject>();
        made.pollenNode = true;
        return made;
    }

    [Fact]
    public void FindNextStopBouncesAtBothEnds()
    {
        gridObject a = Node("a"), b = Node("b"), c = Node("c");
        beeLine line = new beeLine { stops = new List<gridObject> { a, b, c } };
        // At the last stop going forward, or the first stop going back, the next stop is the one
        // it came from; a node that is not on the line gives null.
        Assert.Equal(b, pollen.findNextStop(line, true, c));
        Assert.Equal(b, pollen.findNextStop(line, false, a));
        Assert.Equal(c, pollen.findNextStop(line, true, b));
        Assert.Null(pollen.findNextStop(line, true, Node("elsewhere")));
    }

    [Fact]
    public void NetworkGivesHopCountsAlongARoute()
    {
        List<gridCell> path = new List<gridCell>();
        List<gridObject> nodes = new List<gridObject>();
        foreach (string name in new[] { "hive", "near", "far" })
        {
            gridCell cell = new GameObject(name + " cell").AddComponent<gridCell>();
            nodes.Add(Node(name));
            cell.myGridObjects.Add(nodes[^1]);
            path.Add(cell);
        }
        pollenNetwork.workOutNetwork(new List<beeLine> { new beeLine { path = path, direction = 0 } });
        Dictionary<gridObject, int> hops = pollenNetwork.getStopsFromGoal(nodes[0]);
        Assert.Equal(new[] { 0, 1, 2 }, new[] { hops[nodes[0]], hops[nodes[1]], hops[nodes[2]] });
        // One way along an open route, the first stop is only ever a neighbour.
        pollenNetwork.workOutNetwork(new List<beeLine> { new beeLine { path = path, direction = 1 } });
        hops = pollenNetwork.getStopsFromGoal(nodes[2]);
        Assert.Equal(new[] { 2, 1, 0 }, new[] { hops[nodes[0]], hops[nodes[1]], hops[nodes[2]] });
        // A loop is flown one way: each stop links back to the one before it, the hive to the last.
        path.Add(path[0]);
        // Appending the first cell closes the loop, so from the hive the far stop is one hop away
        // and the near stop two.
        pollenNetwork.workOutNetwork(new List<beeLine> { new beeLine { path = path, direction = 1 } });
        hops = pollenNetwork.getStopsFromGoal(nodes[0]);
        Assert.Equal(new[] { 0, 2, 1 }, new[] { hops[nodes[0]], hops[nodes[1]], hops[nodes[2]] });
    }
}
