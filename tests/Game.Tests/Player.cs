/*
 * Runs the built player as a separate dotnet process in a fresh temporary folder, writing a save
 * file there first if needed and reading back its output and save afterwards. Run must come before
 * Shows, which searches the Output that Run records.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

/// <summary>Runs the built player in its own temporary folder, with typed commands on its input.</summary>
public class Player
{
    /// <summary>
    /// Each Player instance gets its own new folder, so separate instances never share a save.
    /// </summary>
    public string Folder = Directory.CreateTempSubdirectory("garden").FullName;
    public string Output;

    public string SavePath => Path.Combine(Folder, "save.save");

    /// <summary>
    /// Reparses the file on every access, so it reflects whatever the last run wrote.
    /// </summary>
    public JsonNode Save => JsonNode.Parse(File.ReadAllText(SavePath));

    public JsonNode[] Bees => Save["beePrefData"]["allBees"].AsArray().ToArray();

    public string Run(params string[] commands)
    {
        // Player.dll is looked for beside the assembly that holds Garden.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(Path.GetDirectoryName(typeof(Garden).Assembly.Location), "Player.dll"))
        {
            WorkingDirectory = Folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using Process process = Process.Start(start);
        // Commands go one per line, and closing the input afterwards lets the player reach end of
        // input.
        process.StandardInput.Write(string.Join("\n", commands) + "\n");
        process.StandardInput.Close();
        // Reading all output before waiting for exit keeps a full output pipe from stalling the
        // child.
        Output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return Output;
    }

    /// <summary>Each text turns up in the output after the one before it.</summary>
    public void Shows(params string[] texts)
    {
        int at = 0;
        foreach (string text in texts)
        {
            // Each search starts just past the previous match, so the texts must appear in order
            // without overlapping; with Output "ab", "a" matches at 0 and "b" is then searched for
            // from 1.
            at = Output.IndexOf(text, at, StringComparison.Ordinal);
            Xunit.Assert.True(at >= 0, "missing in order: " + text);
            at += text.Length;
        }
    }

    /// <summary>A grid object record: item type at hex (x, y); 3 points is pollinated.</summary>
    public static string Thing(int type, int x, int y, int points = 0) =>
        $"{{\"myPrefabType\":{type},\"position\":{{\"x\":{x},\"y\":{(x % 2 == 0 ? y : y + 0.5).ToString(CultureInfo.InvariantCulture)},\"z\":0}}," +
        $"\"hexCoordinates\":[{x},{y}],\"pollenated\":{(points == 3 ? "true" : "false")},\"pollenationPoints\":{points}}}";

    /// <summary>A bee record; route is "[xs],[ys]".</summary>
    public static string Bee(string name, int energy = 180, bool pooped = false, string route = "[],[]")
    {
        string[] xy = route.Split("],[");
        return $"{{\"name\":\"{name}\",\"baseSpeed\":1,\"baseFlyRange\":10,\"energy\":{energy},\"maxEnergy\":180,\"pooped\":{pooped.ToString().ToLower()}," +
            $"\"myBeeLine\":{{\"pathX\":{xy[0]}],\"pathY\":[{xy[1]},\"direction\":0}}}}";
    }

    /// <summary>
    /// Quit time is now minus secondsAgo in Unix seconds; honeyTimes and honeyNectar are
    /// comma-separated numbers placed inside arrays, and items is inserted raw.
    /// </summary>
    public void WriteSave(long secondsAgo, int nectar, string[] bees, string[] things, string items = "", string honeyTimes = "0,0,0,0", string honeyNectar = "0,0,0,0")
    {
        long quit = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - secondsAgo;
        File.WriteAllText(SavePath, $"{{\"miscData\":{{\"timeOfQuit\":{quit},\"nectarCount\":{nectar},\"honeyRechargeTimes\":[{honeyTimes}],\"honeyNectarCounts\":[{honeyNectar}]}}," +
            $"\"beePrefData\":{{\"allBees\":[{string.Join(",", bees)}]}},\"itemData\":{{\"allItems\":[{items}]}},\"gridData\":{{\"allGridObjects\":[{string.Join(",", things)}]}}}}");
    }
}
