using System;
using System.IO;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests' host part: each test begins from an emptied world with its own data folder, booted
/// through the start's layouts.
/// </summary>
public abstract class World : IDisposable
{
    /// <summary>
    /// The test run's own data folder, emptied before each test. The game reads the save file paths
    /// from Application.dataPath once, when SaveDataFileName is first used, so the folder stays the
    /// same for the whole run.
    /// </summary>
    protected static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected World()
    {
        if (Directory.Exists(DataPath))
            Directory.Delete(DataPath, true);
        Directory.CreateDirectory(DataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
        Output = new StringWriter();
        Host.Out = Output;
        Host.RethrowErrors = true;
    }

    protected StringWriter Output { get; }

    /// <summary>A fresh start of the game on the current data folder.</summary>
    protected void Boot()
    {
        Layouts.Boot();
    }

    protected static void Frames(int _count)
    {
        Host.RunFrames(_count);
    }

    public void Dispose()
    {
        Host.Reset();
        Host.Out = Console.Out;
    }
}
