using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A start of the game as `dotnet run --project host` makes it, with its own save folder, its printed
/// lines collected, and, online, the config server as its proxy.
/// </summary>
public sealed class GameRun : IDisposable
{
    static int serverPort;
    public readonly List<string> Lines = new List<string>();
    public readonly string SaveFolder;

    public GameRun(bool online = false, string saveFolder = null)
    {
        SaveFolder = saveFolder ?? Directory.CreateTempSubdirectory("dino-save").FullName;
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", SaveFolder);
        if (online && serverPort == 0)
        {
            serverPort = ConfigServer.Start(0);
        }
        Environment.SetEnvironmentVariable("http_proxy", online ? "http://127.0.0.1:" + serverPort : null);
        Engine.Reset();
        StaticVariables.NextSceneToLoad = string.Empty;
        StaticVariables.HelpCount = 0;
        Engine.Output = Lines.Add;
        Program.Start();
    }

    /// <summary>Runs host commands, one a line, and returns the lines they printed.</summary>
    public List<string> Do(string commands)
    {
        int first = Lines.Count;
        foreach (string line in commands.Split('\n'))
        {
            if (!Program.Command(line))
            {
                Program.Quit();
                break;
            }
        }
        return Lines.Skip(first).ToList();
    }

    public GameData Data { get { return GameDataHandler.Instance.GameData; } }

    public void Dispose()
    {
        Engine.Output = Console.WriteLine;
        Assert.Empty(Engine.Errors);
        Engine.Reset();
    }
}
