using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using Xunit;
using ZendaRa.StrategyGameKit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each starts with a cleared scene and a fresh persistent data path.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected CharacterLoader loader;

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

    /// <summary>Spawns both teams on the battle scene (built first unless the test built it) with
    /// their Attacks off, so that only the test's own hits land, and runs one frame.</summary>
    protected List<Character> Spawn(string[] playerModels, string[] opponents)
    {
        if (loader == null)
            loader = BattleScene.Create(DataPath);
        CharacterDataConfig config = StrategyGameData.Instance.characterDataConfig;
        loader.Init();
        loader.GenerateOneTeam(playerModels.Select(m => config.AddCharacter(m)).ToArray(), -2f, CharacterType.Player);
        loader.GenerateOneTeam(opponents, 3f, CharacterType.Opponent);
        List<Character> all = loader.PlayerTeamList.Concat(loader.OpponentTeamList).ToList();
        foreach (Character c in all)
            c.Attacks.enabled = false;
        Host.RunFrame(0.02f);
        return all;
    }

    public void Dispose()
    {
        Host.Clear();
    }
}
