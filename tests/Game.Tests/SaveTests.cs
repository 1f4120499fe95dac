using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>The estimate of progress while closed, and bees coming back from a save.</summary>
public class SaveTests
{
    [Fact]
    public void RunEstimate()
    {
        Scene.Fresh();
        gridObject hive = flower.findBeeHive().myGridObj, near = Scene.Place(0, 0, 1), far = Scene.Place(0, 0, 2);
        far.myFlower.pollenRespawnMax = 1;
        hive.GetComponent<beeHive>().newPathAdded(Scene.Route(0, 0, 0, 1, 0, 2), beeHive.myBees[0]);
        beePrefab resting = Scene.Find<beeManager>().myBees[1];
        resting.pooped = true;
        resting.energy = 10;
        honeyMenuManager.rechargeTimes = new float[] { 100, 1000 };
        pollenNetwork.updatePollenNetwork();
        saveManager save = Scene.Find<saveManager>();
        save.runEstimate(600);
        // Three cells and three stops, flown out and back: 5 every 8 seconds, each way.
        Assert.Equal(0.625f, pollenNetwork.throughput[near][far]);
        Assert.Equal(0.625f, pollenNetwork.throughput[hive][near]);
        // The far flower makes 1 a second: the route takes what it carries and the rest stays.
        Assert.Equal(0, pollenNetwork.throughput[far][near]);
        Assert.Equal(0.375f, pollenNetwork.nectarProduction[far], 0.001f);
        Assert.Equal(0.1f, pollenNetwork.nectarProduction[near], 0.001f);
        Assert.Equal((int)(0.625f * 600), beeManager.nectarCount);
        Assert.Equal(new float[] { 0, 400 }, honeyMenuManager.rechargeTimes);
        Assert.Equal(180, resting.energy);
        Assert.False(resting.pooped);

        // A loop is flown one way: three moves and three stops, one direction only.
        hive.GetComponent<beeHive>().newPathAdded(Scene.Route(0, 0, 0, 1, 0, 2, 0, 0), beeHive.myBees[0]);
        pollenNetwork.updatePollenNetwork();
        save.runEstimate(0);
        Assert.Equal(5 / 6f, pollenNetwork.throughput[hive][near], 0.001f);
        Assert.False(pollenNetwork.throughput[near].ContainsKey(hive));
    }

    [Fact]
    public void LoadBees()
    {
        Scene.Fresh();
        beeManager bees = Scene.Find<beeManager>();
        saveManager save = Scene.Find<saveManager>();
        beePrefData routed = new beePrefData { name = "Ann", energy = 50, maxEnergy = 180, myBeeLine = new beeLineData { pathX = new[] { 0, 0 }, pathY = new[] { -2, -1 } } };
        beePrefData home = new beePrefData { name = "Bob", energy = 180, maxEnergy = 180, myBeeLine = new beeLineData { pathX = new int[0], pathY = new int[0] } };
        allBeePrefData saved = new allBeePrefData { allBees = new[] { routed, home } };
        // Bees already in the scene are kept.
        save.loadBees(saved);
        Assert.Equal(new[] { "Betty", "Bemilda" }, bees.myBees.Select(b => b.name));
        bees.myBees = new List<beePrefab>();
        save.loadBees(saved);
        Assert.Equal(new[] { "Ann", "Bob" }, bees.myBees.Select(b => b.name));
        Assert.Equal(50, bees.myBees[0].energy);
        Assert.Equal(new[] { hexGrid.mainGrid[0][-2], hexGrid.mainGrid[0][-1] }, bees.myBees[0].givenBeeLine.path);
        bee ann = bees.myBees[0].myInstance.GetComponent<bee>();
        Assert.True(ann.useMovePath && ann.isClickable);
        Assert.Null(bees.myBees[1].givenBeeLine);
        Assert.False(bees.myBees[1].myInstance.GetComponent<bee>().isClickable);
    }
}
