using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>How pollen boards and leaves bees, and how flowers score pollination.</summary>
public class PollenTests
{
    static gridObject Node(string name)
    {
        gridObject made = new GameObject(name).AddComponent<gridObject>();
        made.pollenNode = true;
        made.instantMoveCell(new GameObject(name + " cell").AddComponent<gridCell>());
        return made;
    }

    static beeLine Line(params gridObject[] stops) => new beeLine { path = stops.Select(s => s.myCell).ToList(), stops = stops.ToList() };

    static gridObject Bee(beeLine route, bool forward)
    {
        gridObject made = new GameObject("bee").AddComponent<gridObject>();
        made.myType = objType.bee;
        made.movePath = route;
        made.movePathDirection = forward;
        return made;
    }

    static pollen Pollen(gridObject target, gridObject on)
    {
        pollen made = new GameObject("pollen").AddComponent<pollen>();
        made.targetFlower = target;
        made.stuckTo = on;
        on.myPollen.Add(made);
        return made;
    }

    [Fact]
    public void TryScoopUp()
    {
        gridObject hive = Node("hive"), a = Node("a"), b = Node("b"), c = Node("c");
        beeLine route = Line(hive, a, b);
        pollenNetwork.workOutNetwork(new List<beeLine> { route });
        // Boards a bee whose next stop is fewer hops from the target, not one heading away.
        gridObject homeward = Bee(route, false);
        pollen boarding = Pollen(hive, b);
        Assert.True(boarding.tryScoopUp(homeward));
        Assert.Equal(homeward, boarding.stuckTo);
        Assert.Equal(new[] { boarding }, homeward.myPollen);
        Assert.Empty(b.myPollen);
        Assert.False(Pollen(hive, a).tryScoopUp(Bee(route, true)));
        // A carrier off the bee's route gives no next stop, so the pollen stays.
        Assert.False(Pollen(hive, c).tryScoopUp(Bee(route, true)));
        // A full bee is treated as a flower, which a pollen on a flower never joins.
        homeward.pollenCapacity = 1;
        pollen left = Pollen(hive, b);
        Assert.False(left.tryScoopUp(homeward));
        Assert.Equal(b, left.stuckTo);
        // Off a bee: it drops onto a flower when the bee's next stop is no closer, a tie included.
        pollenNetwork.workOutNetwork(new List<beeLine> { Line(a, hive, c), Line(a, c) });
        Assert.False(Pollen(hive, Bee(Line(a, hive), true)).tryScoopUp(a));
        pollen dropping = Pollen(hive, Bee(Line(a, c), true));
        Assert.True(dropping.tryScoopUp(a));
        Assert.Equal(a, dropping.stuckTo);
    }

    [Fact]
    public void BumColours()
    {
        gridObject spot = Node("spot"), earlier = Node("earlier");
        bee visitor = new GameObject("visitor").AddComponent<bee>();
        visitor.allPollenPics = new[] { "nothing", "clear", "red", "blue", "yellow" }.Select(n => new Sprite(n)).ToArray();
        visitor.myPollBumRenderer = visitor.gameObject.AddComponent<SpriteRenderer>();
        visitor.instantMoveCell(spot.myCell);
        visitor.myPollenBum = new PollenBum { myType = pollBumType.yellow, originFlower = earlier };
        spot.myPollBum = pollBumType.clear;
        visitor.pollenDistribution();
        Assert.Equal(pollBumType.nothing, visitor.myPollenBum.myType);
        Assert.Null(visitor.myPollenBum.originFlower);
        spot.myPollBum = pollBumType.red;
        visitor.pollenDistribution();
        Assert.Equal(pollBumType.red, visitor.myPollenBum.myType);
        Assert.Equal(spot, visitor.myPollenBum.originFlower);
        Assert.Equal("red", visitor.myPollBumRenderer.sprite.name);
    }

    [Fact]
    public void PollinationPoints()
    {
        Scene.Fresh();
        flower bloom = Scene.Place(0, 2, 2).myFlower;
        bloom.setPollenationPoints(5);
        Assert.Equal(3, bloom.pollenationPoints);
        Assert.True(bloom.myGridObj.pollenated);
        Assert.Single(bloom.myGridObj.myPollen);
        bloom.setPollenationPoints(4);
        Assert.Single(bloom.myGridObj.myPollen);
        bloom.setPollenationPoints(-2);
        Assert.Equal(0, bloom.pollenationPoints);
        Assert.False(bloom.myGridObj.pollenated);
        Assert.Equal("regular flower", bloom.mySprite.sprite.name);
        bloom.setPollenationPoints(3);
        Assert.Equal(2, bloom.myGridObj.myPollen.Count);
        Assert.Equal("regular flower pollenated", bloom.mySprite.sprite.name);

        // Each new origin adds one more than the last; a repeated origin starts the count again.
        gridObject a = Scene.Place(0, 3, 3), b = Scene.Place(0, 4, 4), c = Scene.Place(0, 5, 5);
        bloom.maxPollenationPoints = 100;
        bloom.setPollenationPoints(0);
        foreach (gridObject origin in new[] { a, b, c, a, bloom.myGridObj })
        {
            bloom.pollBumRubbed(new PollenBum { originFlower = origin });
        }
        Assert.Equal(7, bloom.pollenationPoints);
        Assert.Equal(new[] { a }, bloom.pollenatedFromFlowers);

        // Sources no longer linked go; losing the last resets the points, and no sources keep them.
        flower other = b.myFlower;
        other.setPollenationPoints(2);
        bloom.pollenatedFromFlowers = new List<gridObject> { a, c };
        pollenNetwork.netDict = new Dictionary<gridObject, List<gridObject>> { [bloom.myGridObj] = new List<gridObject> { a } };
        pollenNetwork.updateAllStops();
        Assert.Equal(new[] { a }, bloom.pollenatedFromFlowers);
        Assert.Equal(7, bloom.pollenationPoints);
        pollenNetwork.netDict.Clear();
        pollenNetwork.updateAllStops();
        Assert.Equal(0, bloom.pollenationPoints);
        Assert.Equal(2, other.pollenationPoints);
    }
}
