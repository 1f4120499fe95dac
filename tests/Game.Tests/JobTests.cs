using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>One test a job, each running the player on typed commands in its own folder.</summary>
public class JobTests
{
    static JsonNode Save(Player player) => JsonNode.Parse(File.ReadAllText(player.SavePath));

    static string[] Bees(JsonNode save) => save["beePrefData"]["allBees"].AsArray().Select(b => (string)b["name"]).ToArray();

    static string Route(JsonNode bee) => bee["myBeeLine"]["pathX"].ToJsonString() + bee["myBeeLine"]["pathY"].ToJsonString();

    [Fact]
    public void NewGarden()
    {
        Player player = new Player();
        string output = player.Run("frames 2", "quit");
        Assert.Equal(256, output.Split('\n').Where(l => l.StartsWith("cell: ")).Distinct().Count());
        JsonNode save = Save(player);
        Assert.Equal(new[] { "Betty", "Bemilda" }, Bees(save));
        string[] placed = save["gridData"]["allGridObjects"].AsArray()
            .Where(g => (int)g["myPrefabType"] != 6).Select(g => g["myPrefabType"] + "@" + g["hexCoordinates"].ToJsonString()).ToArray();
        Assert.Equal(new[] { "4@[0,0]", "3@[0,-2]", "3@[-2,-1]" }, placed);
    }

    [Fact]
    public void DrawRoute()
    {
        Player player = new Player();
        // Landing point (0,-2), up to (0,-1), a step to (1,-1) and back, then the hive at (0,0).
        player.Run("frames 2", "mouse 400 150", "frames 1", "press", "frames 3", "mouse 400 225", "frames 3",
            "mouse 475 262", "frames 3", "mouse 400 225", "frames 3", "mouse 400 300", "frames 3", "release", "frames 40", "quit");
        JsonNode[] bees = Save(player)["beePrefData"]["allBees"].AsArray().ToArray();
        Assert.Equal("[][]", Route(bees[0]));
        Assert.Equal("[0,0,0][-2,-1,0]", Route(bees[1]));
        Assert.True((float)bees[1]["energy"] < 180);
    }
}
