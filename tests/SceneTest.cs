using System;
using System.IO;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each starts with a cleared scene and a fresh persistent data path.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected SceneTest()
    {
        Host.Clear();
        Host.PersistentDataPath = DataPath;
    }

    /// <summary>Runs frames of deltaTime until the time has passed.</summary>
    protected static void Run(float seconds, float deltaTime = 0.02f)
    {
        for (float t = 0f; t < seconds - 1e-4f; t += deltaTime)
            Host.RunFrame(deltaTime);
    }

    public void Dispose()
    {
        Host.Clear();
    }
}
