using Xunit;

public class JobTests
{
    [Fact]
    public void NewGarden()
    {
        Player player = new Player();
        string output = player.Run("frames 2", "screen", "quit");
        Assert.Contains("The Garden", output);
    }
}
