/*
 * Runs the whole game through Player. WriteSave lays down a starting save, and Run feeds typed
 * commands such as frames, mouse, press, keydown, call and set. Each test then reads back the
 * printed output, the bees and the saved JSON. Thing(type, x, y, points) and Bee(name, energy,
 * pooped, route) build the records for a save, and the helpers here turn saved records into short
 * strings to compare.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>One test a job, each running the player on typed commands in its own folder.</summary>
public class JobTests
{
    /// <summary>
    /// Joins the bee's x and y route arrays, so [0,0,0][-2,-1,0] is the route (0,-2), (0,-1),
    /// (0,0), and [][] means the bee has no route.
    /// </summary>
    static string Route(JsonNode bee) => bee["myBeeLine"]["pathX"].ToJsonString() + bee["myBeeLine"]["pathY"].ToJsonString();

    /// <summary>
    /// Each placed record becomes type@[x,y]:points, skipping type 6, so 4@[0,0]:0 is the hive at
    /// the centre with no points.
    /// </summary>
    static string[] Placed(Player player) => player.Save["gridData"]["allGridObjects"].AsArray()
        .Where(g => (int)g["myPrefabType"] != 6).Select(g => g["myPrefabType"] + "@" + g["hexCoordinates"].ToJsonString() + ":" + g["pollenationPoints"]).ToArray();

    /// <summary>
    /// A click with the pointer already placed: press and release fall on separate frames, then two
    /// more frames pass before the screen is printed.
    /// </summary>
    static readonly string[] click = { "frames 1", "press", "frames 1", "release", "frames 2", "screen" };

    /// <summary>
    /// In the starting view, screen x is 400 plus 75 per column and screen y is 300 plus 75 per
    /// row, plus half a row for odd columns; so (550, 375) is cell (2,1) and (475, 262) is cell
    /// (1,-1).
    /// </summary>
    static string[] ClickAt(int x, int y) => new[] { "mouse " + x + " " + y }.Concat(click).ToArray();

    [Fact]
    public void NewGarden()
    {
        Player player = new Player();
        string output = player.Run("frames 2", "quit");
        // One distinct cell line for each cell of the 16 by 16 grid.
        Assert.Equal(256, output.Split('\n').Where(l => l.StartsWith("cell: ")).Distinct().Count());
        Assert.Equal(new[] { "Betty", "Bemilda" }, player.Bees.Select(b => (string)b["name"]));
        // A fresh garden holds the hive at the centre and two landing points.
        Assert.Equal(new[] { "4@[0,0]:0", "3@[0,-2]:0", "3@[-2,-1]:0" }, Placed(player));
    }

    [Fact]
    public void ContinueGarden()
    {
        Player player = new Player();
        string[] things = { Player.Thing(4, 0, 0), Player.Thing(3, 0, -2), Player.Thing(0, 2, 2, 3), Player.Thing(1, -3, 3, 1) };
        // The arguments in order are: seconds since the save, nectar, bees, placed things, held
        // items, honey recharge times and honey nectar counts.
        player.WriteSave(0, 300, new[] { Player.Bee("Betty", route: "[0,0,0],[-2,-1,0]"), Player.Bee("Bemilda", 90) }, things, "5,5,0", "0,100,0,0", "5,0,0,0");
        player.Run("frames 20", "screen", "quit");
        player.Shows("Your Nectar Amount: 300");
        Assert.Equal(new[] { "4@[0,0]:0", "3@[0,-2]:0", "0@[2,2]:3", "1@[-3,3]:1" }, Placed(player));
        Assert.Equal("[5,5,0]", player.Save["itemData"]["allItems"].ToJsonString());
        JsonNode misc = player.Save["miscData"];
        Assert.Equal(300, (int)misc["nectarCount"]);
        Assert.Equal("[5,0,0,0]", misc["honeyNectarCounts"].ToJsonString());
        // Slot 1's 100-second recharge has counted down by about a second over the 20 frames.
        Assert.InRange((float)misc["honeyRechargeTimes"][1], 98.5f, 99.5f);
        JsonNode[] bees = player.Bees;
        Assert.Equal("[0,0,0][-2,-1,0]", Route(bees[0]));
        // Betty has a route and spends energy below the full 180; Bemilda has no route and
        // recovers above her saved 90.
        Assert.True((float)bees[0]["energy"] < 180);
        Assert.Equal("[][]", Route(bees[1]));
        Assert.True((float)bees[1]["energy"] > 90);
    }

    [Fact]
    public void ProgressWhileClosed()
    {
        Player player = new Player();
        string[] things = { Player.Thing(4, 0, 0), Player.Thing(0, 0, 1, 3), Player.Thing(0, 0, 2, 3) };
        player.WriteSave(600, 10, new[] { Player.Bee("Betty", 500, route: "[0,0,0],[0,1,2]"), Player.Bee("Bemilda", 0, true) }, things, honeyTimes: "1000,300,0,0");
        player.Run("frames 1", "quit");
        player.Shows("Time elapsed since save 60", "final hive nectar per second: 0.2", "emassed nectar made!", "emassed nectar made!");
        JsonNode misc = player.Save["miscData"];
        // 600 seconds away at the reported 0.2 per second add 120 to the saved 10.
        Assert.Equal(130, (int)misc["nectarCount"]);
        // Recharges count down by the time away: 1000 drops to about 400, and 300 stops at 0
        // rather than going negative.
        Assert.InRange((float)misc["honeyRechargeTimes"][0], 398.9f, 400);
        Assert.Equal(0, (float)misc["honeyRechargeTimes"][1]);
        JsonNode[] bees = player.Bees;
        // Betty worked 500 of the 600 seconds and rested 100 at the 1.5 rate; Bemilda rested fully.
        Assert.InRange((float)bees[0]["energy"], 66.6f, 67.5f);
        Assert.True((bool)bees[0]["pooped"]);
        Assert.Equal(180, (float)bees[1]["energy"]);
        Assert.False((bool)bees[1]["pooped"]);
    }

    [Fact]
    public void Saving()
    {
        Player player = new Player();
        player.WriteSave(600, 0, new[] { Player.Bee("Betty", route: "[0,0],[-2,-1]") }, new[] { Player.Thing(4, 0, 0), Player.Thing(3, 0, -2) });
        string saved = "gonna keep a beeline!";
        // Five minutes played since the mark: leaving marks the time, so coming back credits none of it.
        string played = "set saveManager timeOfGameExit " + (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 300);
        player.Run("frames 1", "screen", "keydown S", "frames 1", "screen", played, "pause true", "screen", "pause false", played, "focus false", "screen",
            "focus true", "frames 600", "screen", "keydown L", "frames 1", "keydown T", "frames 1", "keyup L", "keydown L", "frames 1", "screen", "quit");
        // Splitting on the screen title gives seven parts: the text before the first screen, then
        // one part after each of the six screens. The counts expect one save message each in the
        // parts holding S, pausing, unpausing with loss of focus, regaining focus with 600 frames,
        // and quitting. They expect none at load or around the L and T keys.
        string[] parts = player.Output.Split("The Garden\n");
        Assert.Equal(new[] { 0, 1, 1, 1, 1, 0, 1 }, parts.Select(p => p.Split(saved).Length - 1));
        int[] elapsed = Regex.Matches(player.Output, "Time elapsed since save (\\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        // The first report credits the 600 seconds written into the save; the other four together
        // come to at most two seconds.
        Assert.Equal(5, elapsed.Length);
        Assert.InRange(elapsed[0], 600, 601);
        Assert.InRange(elapsed.Skip(1).Sum(), 0, 2);

        // A save that fails to load is kept aside, not written over.
        File.WriteAllText(player.SavePath, "{\"miscData\":");
        player.Run("frames 1", "quit");
        Assert.Equal("{\"miscData\":", File.ReadAllText(player.SavePath + ".bad"));
    }

    [Fact]
    public void SelectAndInspect()
    {
        Player player = new Player();
        string[] things = { Player.Thing(4, 0, 0), Player.Thing(3, 2, -2), Player.Thing(0, 2, -2) };
        // A landing point and a regular flower share (2,-2), so repeated clicks there step through
        // both and wrap back to the first.
        player.WriteSave(0, 0, new[] { Player.Bee("Betty", route: "[-2,-2],[-2,-3]"), Player.Bee("Bemilda") }, things);
        // (2,-2) three times, then the trade rep at (4,2), the bee at (-2,-2), an empty cell.
        player.Run(new[] { "frames 2" }.Concat(ClickAt(550, 150)).Concat(click).Concat(click).Concat(ClickAt(700, 450))
            .Concat(ClickAt(250, 150)).Concat(ClickAt(100, 450)).Append("quit").ToArray());
        // An empty cell clears the panel, leaving the title followed by blank lines.
        player.Shows("The Garden", "Landing Point", "The Garden", "Regular Flower", "The Garden", "Landing Point",
            "The Garden", "Red flowers", "The Garden", "Betty", "Currently: working.", "The Garden\n\n\n");
    }

    [Fact]
    public void MoveTheView()
    {
        Player player = new Player();
        // Arrows pan two units right, a drag pans four left; zooming in keeps the hive under the pointer.
        player.Run(new[] { "frames 2", "keydown RightArrow", "frames 10", "keyup RightArrow" }.Concat(ClickAt(250, 300))
            .Concat(ClickAt(100, 100)).Concat(new[] { "press", "frames 1", "mouse 400 100", "frames 3", "release" })
            .Concat(ClickAt(550, 300)).Concat(new[] { "keydown Z", "frames 10", "keyup Z" }).Concat(ClickAt(550, 34)).ToArray());
        // After the two-unit pan the hive is found at x 250, and after the drag at x 550. After
        // zooming, the landing point straight above it at (0,-2), first 150 pixels up, is found
        // 266 pixels up.
        player.Shows("Bee Hive", "Bee Hive", "Landing Point");
    }

    [Fact]
    public void DrawRoute()
    {
        Player player = new Player();
        // Landing point (0,-2), up to (0,-1), a step to (1,-1) and back, then the hive at (0,0).
        player.Run("frames 2", "mouse 400 150", "frames 1", "press", "frames 3", "mouse 400 225", "frames 3",
            "mouse 475 262", "frames 3", "mouse 400 225", "frames 3", "mouse 400 300", "frames 3", "release", "frames 40", "quit");
        JsonNode[] bees = player.Bees;
        // The drawn route went to Bemilda while Betty kept none, and the step out to (1,-1) and
        // back left no trace in it.
        Assert.Equal("[][]", Route(bees[0]));
        Assert.Equal("[0,0,0][-2,-1,0]", Route(bees[1]));
        Assert.True((float)bees[1]["energy"] < 180);

        // With no bees there is no range to show, and the one-cell route is dropped.
        player.WriteSave(0, 0, new string[0], new[] { Player.Thing(4, 0, 0), Player.Thing(3, 0, -2) });
        player.Run("frames 2", "mouse 400 150", "frames 1", "press", "frames 3", "release", "frames 3", "quit");
        Assert.DoesNotContain("Exception", player.Output);
    }

    [Fact]
    public void RedrawRoute()
    {
        Player player = new Player();
        // After drawMyPath is called on beeBlock#1, the drawn route goes to Betty (bees[0]); this
        // two-cell route from (0,-2) to (0,-1) stops short of the hive and is kept as drawn.
        player.Run("frames 2", "call menuOrganiser openHive", "frames 2", "call beeBlock#1 drawMyPath", "frames 2",
            "mouse 400 150", "frames 1", "press", "frames 3", "mouse 400 225", "frames 3", "release", "frames 20", "quit");
        JsonNode[] bees = player.Bees;
        Assert.Equal("[0,0][-2,-1]", Route(bees[0]));
        Assert.Equal("[][]", Route(bees[1]));
    }

    [Fact]
    public void BeesTireAndRest()
    {
        Player player = new Player();
        player.WriteSave(0, 0, new[] { Player.Bee("Betty", 3, route: "[0,0,0],[-2,-1,0]") }, new[] { Player.Thing(4, 0, 0), Player.Thing(3, 0, -2) });
        // Starting at 3 energy, Betty tires and shows as pooped; she then rests back to the full
        // 180, and her route is cleared.
        player.Run("frames 2", "call menuOrganiser openHive", "frames 100 0.1", "screen", "frames 280 1", "screen", "quit");
        player.Shows("im so pooped rn frfr", "Betty", "Currently: pooped!", "Betty", "Currently: chilling 100% energy");
        Assert.Equal(180, (float)player.Bees[0]["energy"]);
        Assert.Equal("[][]", Route(player.Bees[0]));
    }

    [Fact]
    public void PollinationAndNectar()
    {
        Player player = new Player();
        string[] things = { Player.Thing(4, 0, 0), Player.Thing(0, 0, 1), Player.Thing(0, 0, 2) };
        // The route runs from the hive at (0,0) through both flowers at (0,1) and (0,2); each
        // flower should reach 3 points while nectar is banked.
        player.WriteSave(0, 0, new[] { Player.Bee("Betty", route: "[0,0,0],[0,1,2]") }, things);
        player.Run("frames 2", "frames 300 0.1", "screen", "quit");
        player.Shows("reached target flower!", "Your Nectar Amount: ");
        Assert.Equal(new[] { "4@[0,0]:0", "0@[0,1]:3", "0@[0,2]:3" }, Placed(player));
        Assert.True((int)player.Save["miscData"]["nectarCount"] > 0);
    }

    [Fact]
    public void HiveMenuAndNewBees()
    {
        Player player = new Player();
        player.WriteSave(0, 700, new[] { Player.Bee("Betty"), Player.Bee("Bemilda") }, new[] { Player.Thing(4, 0, 0) });
        // 700 nectar pays the 200 shown for Bemma and then 400 for Bemily, leaving 100; the next
        // bee costs the 800 shown, so the third makeNewBee adds nobody.
        player.Run("frames 2", "call menuOrganiser openHive", "frames 2", "screen", "call beeBlock#3 makeNewBee", "frames 2",
            "call beeBlock#4 makeNewBee", "frames 2", "call beeBlock#5 makeNewBee", "frames 2", "screen", "quit");
        player.Shows("Betty", "Currently: chilling 100% energy", "Bemilda", "200",
            "Your Nectar Amount: 100", "Bemma", "Bemily", "800");
        Assert.Equal(new[] { "Betty", "Bemilda", "Bemma", "Bemily" }, player.Bees.Select(b => (string)b["name"]));
    }

    [Fact]
    public void Honey()
    {
        Player player = new Player();
        player.WriteSave(0, 25, new[] { Player.Bee("Betty") }, new[] { Player.Thing(4, 0, 0) }, honeyTimes: "0,0,0,100");
        // Slot 0 needs 10 of the 25: the first makeHoney fills it and leaves 15, and the second
        // turns it into honey (item 5) and starts the six-hour recharge. Slot 3's saved 100
        // seconds reads as 1m left.
        player.Run("frames 2", "call menuOrganiser openHoney", "frames 2", "screen", "call honeyMenuManager makeHoney 0", "frames 2", "screen",
            "call honeyMenuManager makeHoney 0", "frames 2", "screen", "quit");
        player.Shows("Honey Mixing", "10 more nectar!", "20 more nectar!", "30 more nectar!", "1m left",
            "Your Nectar Amount: 15", "honey done!", "5h 59m left");
        Assert.Equal("[5]", player.Save["itemData"]["allItems"].ToJsonString());
        Assert.Equal(15, (int)player.Save["miscData"]["nectarCount"]);
    }

    [Fact]
    public void ItemsAndPlacing()
    {
        Player player = new Player();
        player.WriteSave(0, 0, new[] { Player.Bee("Betty") }, new[] { Player.Thing(4, 0, 0), Player.Thing(2, 2, 0) }, "0,1,2");
        // The regular flower tries the hive's cell; the red one (2,1) beside the blue flower, then (4,1).
        player.Run(new[] { "frames 2", "call menuOrganiser openItems", "frames 2", "call itemBlock#1 clicked", "frames 2" }.Concat(ClickAt(400, 300))
            .Concat(new[] { "call menuOrganiser openItems", "frames 2", "call itemBlock#2 clicked", "frames 2" }).Concat(ClickAt(550, 375))
            .Concat(ClickAt(700, 375)).Append("quit").ToArray());
        player.Shows("placing cancelled", "placing success");
        // The cancelled regular flower stays in the inventory; only the red flower is spent,
        // placed as type 1 at (4,1).
        Assert.Equal("[0,2]", player.Save["itemData"]["allItems"].ToJsonString());
        Assert.Equal(new[] { "4@[0,0]:0", "2@[2,0]:0", "1@[4,1]:0" }, Placed(player));
    }

    [Fact]
    public void DigUp()
    {
        Player player = new Player();
        player.WriteSave(0, 0, new[] { Player.Bee("Betty") }, new[] { Player.Thing(4, 0, 0), Player.Thing(2, 2, 0) }, "0");
        // The dug blue flower goes back into the inventory, and then back onto its own cell.
        player.Run(new[] { "frames 2" }.Concat(ClickAt(550, 300)).Concat(new[] { "call genericBlock useButton", "frames 2", "screen" })
            .Concat(new[] { "call menuOrganiser openItems", "frames 2", "call itemBlock#2 clicked", "frames 2" }).Concat(ClickAt(550, 300))
            .Concat(ClickAt(400, 300)).Concat(new[] { "call genericBlock useButton", "frames 2", "screen", "quit" }).ToArray());
        player.Shows("Blue Flower", "The Garden\n\n\n", "placing success", "Bee Hive", "Bee Hive", "Betty");
        // Placing the dug flower back spends it, so the inventory returns to the single regular
        // flower and the blue flower is again at (2,0).
        Assert.Equal("[0]", player.Save["itemData"]["allItems"].ToJsonString());
        Assert.Equal(new[] { "4@[0,0]:0", "2@[2,0]:0" }, Placed(player));
    }

    [Fact]
    public void Trades()
    {
        Player player = new Player();
        player.WriteSave(0, 0, new[] { Player.Bee("Betty") }, new[] { Player.Thing(4, 0, 0) }, "5");
        // The first trade spends the only honey; the second then reports that honey is short.
        player.Run(new[] { "frames 2", "call menuOrganiser openTrade", "frames 2", "screen", "call tradeBlock#1 tryDoTrade", "frames 2", "screen",
            "call menuOrganiser openTrade", "frames 2", "call tradeBlock#2 tryDoTrade", "call menuOrganiser closeMenu" }
            .Concat(ClickAt(700, 450)).Append("frames 100 1").Concat(ClickAt(100, 450)).Concat(ClickAt(700, 450)).Append("quit").ToArray());
        player.Shows("Animal Trades", "Red flowers", "Blue flowers", "The Garden", "more of honey is needed! (1)",
            "The Garden", "Red flowers", "The Garden", "The Garden", "Red flowers");
        // One honey became two red flowers (item 1). With no grass near it, the rep is still found
        // at (4,2) after the 100 frames.
        Assert.Equal("[1,1]", player.Save["itemData"]["allItems"].ToJsonString());
        // With grass beside it, from a pollinated flower at (4,0), the rep wanders off its dirt cell.
        Player grassy = new Player();
        grassy.WriteSave(0, 0, new[] { Player.Bee("Betty") }, new[] { Player.Thing(4, 0, 0), Player.Thing(0, 4, 0, 3) });
        grassy.Run(new[] { "frames 300 1" }.Concat(ClickAt(700, 450)).Append("quit").ToArray());
        Assert.DoesNotContain("Red flowers", grassy.Output);
    }

    [Fact]
    public void DebugKeys()
    {
        Player player = new Player();
        string[] things = { Player.Thing(4, 0, 0), Player.Thing(0, 0, 1), Player.Thing(0, 0, 2) };
        player.WriteSave(0, 0, new[] { Player.Bee("Betty", route: "[0,0,0],[0,1,2]"), Player.Bee("Bemilda") }, things);
        // The F, G, B, Space and Q keys drive debug actions; the expectations are a network made,
        // many more things placed, a regular flower at (-1,1) and two extra bees named bee C.
        player.Run(new[] { "frames 2", "keydown F", "frames 1", "keyup F", "keydown G", "keydown B", "keydown Space", "frames 1", "keyup Space", "keyup B", "keydown B", "frames 1" }
            .Concat(ClickAt(400, 375)).Concat(new[] { "keydown Q", "frames 1", "keyup Q", "frames 30", "quit" }).ToArray());
        Assert.DoesNotContain("Exception", player.Output);
        player.Shows("made a cool network!", "Bee Hive : , Regular Flower");
        string[] placed = Placed(player);
        Assert.True(placed.Length > 10);
        Assert.Contains("0@[-1,1]:0", placed);
        Assert.Equal(new[] { "Betty", "Bemilda", "bee C", "bee C" }, player.Bees.Select(b => (string)b["name"]));
    }

    [Fact]
    public void DropdownSample()
    {
        Player player = new Player();
        player.Run("frames 1", "call DropdownSample OnButtonClick", "screen", "set TMP_Dropdown#2 value 1", "call DropdownSample OnButtonClick", "screen");
        player.Shows("Error: Please make a selection", "Selected values:\n0 - 1");
    }

    [Fact]
    public void MapChunks()
    {
        Player player = new Player();
        player.Run("frames 1", "call hexGrid cutIntoChunks");
        string[] centres = player.Output.Split('\n').Where(l => l.StartsWith("new cell spot: ")).Select(l => l.Substring(15)).ToArray();
        // Chunk centres in order: the middle, then six around it, at ±6 along x, and at ±3 along x
        // with ±4 along y.
        Assert.Equal(new[] { "0,0", "6,0", "-6,0", "3,4", "-3,4", "-3,-4", "3,-4" }, centres);
    }

    [Fact]
    public void FlowerScoreAndPollenCycle()
    {
        Player player = new Player();
        string[] things = { Player.Thing(4, 0, 0), Player.Thing(0, 0, 1), Player.Thing(0, 0, 2), Player.Thing(0, 0, 3) };
        player.WriteSave(0, 0, new[] { Player.Bee("Betty", route: "[0,0,0,0],[0,1,2,3]") }, things);
        // Two fellow flowers: ten-second cycles make one pollen each, then none.
        player.Run("frames 2", "call flower#1 determinePP", "call flower#1 findFellowFlowerTypes", "frames 1 10",
            "call flower#1 makePollenCycle", "call flower#1 makePollenCycle", "call flower#1 makePollenCycle", "frames 1", "quit");
        // A line reading exactly 1.5 is expected from the calls on flower#1.
        player.Shows("\n1.5\n");
        // The empty records are the trade rep, the bee and each pollen.
        Assert.Equal(4, player.Save["gridData"]["allGridObjects"].AsArray().Count(g => (int)g["myPrefabType"] == 6));
    }

    [Fact]
    public void PointerOverMenu()
    {
        Player player = new Player();
        // The click on the hive over the menu is dropped, not kept for the landing point the pointer
        // rests on once it leaves the menu; only a new click selects.
        player.Run(new[] { "frames 2", "enter menu" }.Concat(ClickAt(400, 300)).Concat(new[] { "mouse 250 225", "exit menu", "frames 3", "screen" })
            .Concat(ClickAt(250, 225)).ToArray());
        // Part 1 follows the click made over the menu, part 2 is the screen after leaving the
        // menu, and part 3 follows the new click on the landing point at (-2,-1).
        string[] screens = player.Output.Split("The Garden");
        Assert.DoesNotContain("Bee Hive", player.Output);
        Assert.DoesNotContain("Landing Point", screens[2]);
        Assert.Contains("Landing Point", screens[3]);
    }
}
