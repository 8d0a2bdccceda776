using System;
using System.IO;
using UnityEngine;
using Xunit;

// Engine state is global: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh game: an empty data folder, no scene objects, no profile loaded.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataDir;

    protected GameTest()
    {
        DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        EngineHost.Reset();
        EngineHost.Quiet = true;
        PlayerPrefs.Reload();
        UserData.Instance = null;
    }

    /// <summary>
    /// A fresh start of the program on the data folder, then scene Logo. The tables stay loaded
    /// from an earlier test, so LogoManager's DataManager.Init would not read the profile: it is
    /// read here, as a new process's DataManager.Init does.
    /// </summary>
    protected static void Launch()
    {
        EngineHost.Reset();
        PlayerPrefs.Reload();
        UserData.Instance = null;
        DataManager.Init();
        UserData.Init();
        Program.Start();
    }

    /// <summary>Runs typed lines, as the Player does; returns what they printed.</summary>
    protected static string Play(params string[] lines)
    {
        StringWriter output = new StringWriter();
        foreach (string line in lines)
            Program.Execute(line, output);
        return output.ToString();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
