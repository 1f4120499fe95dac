using System.Diagnostics;
using System.IO;

/// <summary>Runs the built player in its own temporary folder, with typed commands on its input.</summary>
public class Player
{
    public string Folder = Directory.CreateTempSubdirectory("garden").FullName;
    public string Output;

    public string SavePath => Path.Combine(Folder, "save.save");

    public string Run(params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(Path.GetDirectoryName(typeof(Garden).Assembly.Location), "Player.dll"))
        {
            WorkingDirectory = Folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using Process process = Process.Start(start);
        process.StandardInput.Write(string.Join("\n", commands) + "\n");
        process.StandardInput.Close();
        Output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return Output;
    }
}
