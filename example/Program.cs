/*
 * Runs one battle from the command line. The data path is the first argument, or a PersistentData
 * folder beside the program. A new save gets the four starter models as both roster and team.
 * Deaths are logged through an event listener. The player team spawns at x -7 and the first wave
 * of the first stage at x 6. Frames of 0.02 s then run until a team is down, returning 0 with a
 * winner and 1 without one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using StandIn;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// The start: sets up the battle scene as Unity would, then, as the kit's caller, fills the roster
/// on a new save, sets the team, spawns both teams and runs frames until one team is down.
/// </summary>
public static class Program
{
    private const float FrameTime = 0.02f;
    /// <summary>
    /// 30000 frames of 0.02 s cap a battle at 600 s of game time.
    /// </summary>
    private const int MaxFrames = 30000;
    private const float PlayerBaseX = -7f;
    private const float OpponentBaseX = 6f;
    private static readonly string[] StarterModels = { "100", "101", "103", "104" };

    public static int Main(string[] args)
    {
        string dataPath = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PersistentData");
        CharacterLoader loader = BattleScene.Create(dataPath);
        StrategyGameData data = StrategyGameData.Instance;
        // An empty roster means a new save; an existing save keeps its roster and team.
        if (data.characterDataConfig.characterDataDictionary.Count == 0)
        {
            List<string> team = new List<string>();
            foreach (string modelId in StarterModels)
                team.Add(data.characterDataConfig.AddCharacter(modelId));
            data.profile.CurrentPlayerTeam = team.ToArray();
            Console.WriteLine("New save: added " + string.Join(", ", StarterModels) + " to the roster");
        }

        Singleton<XJEventManager>.Instance.AddListener(XJEventType.CHARACTER_DEAD, (sender, e) =>
            Console.WriteLine(string.Format("{0,6:F2}s  {1} is dead", Time.time, ((Character)sender).name)));

        loader.Init();
        loader.GenerateOneTeam(data.profile.CurrentPlayerTeam, PlayerBaseX, CharacterType.Player);
        loader.GenerateOneTeam(data.stageDataList[0].allWaveArray[0].oneWaveArray, OpponentBaseX, CharacterType.Opponent);
        foreach (Character c in loader.PlayerTeamList)
            Console.WriteLine("spawn " + c.name + " (" + LTLocalization.GetText(c.CharacterData.name) + ") at " + c.transform.position + ", blood " + c.Blood);
        foreach (Character c in loader.OpponentTeamList)
            Console.WriteLine("spawn " + c.name + " (" + LTLocalization.GetText(c.CharacterData.name) + ") at " + c.transform.position + ", blood " + c.Blood);

        // Stops at the cap or once either team is wholly DEAD; an empty team counts as all dead,
        // because TrueForAll on an empty list is true.
        for (int frame = 0; frame < MaxFrames && !AllDead(loader.PlayerTeamList) && !AllDead(loader.OpponentTeamList); frame++)
            Host.RunFrame(FrameTime);
        // One more frame: a character whose blood reached 0 dies in its next update.
        Host.RunFrame(FrameTime);

        // The player team is the candidate unless it is all dead, in which case the opponents are.
        List<Character> survivors = AllDead(loader.PlayerTeamList) ? loader.OpponentTeamList : loader.PlayerTeamList;
        // True only when both teams are all DEAD.
        if (AllDead(survivors))
        {
            Console.WriteLine("No winner after " + Time.time + "s");
            return 1;
        }
        Console.WriteLine(string.Format("{0} win after {1:F2}s", survivors == loader.PlayerTeamList ? "Players" : "Opponents", Time.time));
        foreach (Character c in survivors)
        {
            // Dead members of the winning team are left out of the listing.
            if (c.State != CharacterState.DEAD)
                Console.WriteLine("  " + c.name + " blood " + c.Blood + " / " + c.MaxBlood);
        }
        return 0;
    }

    public static bool AllDead(List<Character> team)
    {
        return team.TrueForAll(c => c.State == CharacterState.DEAD);
    }
}
