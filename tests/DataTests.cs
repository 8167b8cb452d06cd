/*
 * Checks what the game keeps between runs. Restart clears the host and builds the battle scene
 * again over the same DataPath, so anything written before a restart has to be read back from
 * storage. Query opens game.db under that path with SQLite and returns the first column of the
 * first row as text. This lets the tests compare the database directly with the profile and roster
 * objects: templates on a fresh start, profile progress and team, ResetData, and roster rows.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using StandIn;
using UnityEngine;
using Xunit;
using ZendaRa.StrategyGameKit;

public class DataTests : SceneTest
{
    /// <summary>
    /// Four "-1" entries: the team a fresh or reset profile reads back, and also the team read back
    /// after a team of the wrong length is stored.
    /// </summary>
    private static readonly string[] EmptyTeam = { "-1", "-1", "-1", "-1" };

    /// <summary>
    /// Returns StrategyGameData.Instance after the scene is rebuilt, so callers see the data the
    /// new scene loaded from DataPath, not the objects they changed before.
    /// </summary>
    private StrategyGameData Restart()
    {
        Host.Clear();
        BattleScene.Create(DataPath);
        return StrategyGameData.Instance;
    }

    private string Query(string sql)
    {
        using (SqliteConnection connection = new SqliteConnection("URI=file:" + Path.Combine(DataPath, "game.db")))
        {
            connection.Open();
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                // Concatenating with string.Empty turns a null result into "" and a number into
                // its text, so count(*) on an empty table gives "0".
                return command.ExecuteScalar() + string.Empty;
            }
        }
    }

    private string CharacterRows()
    {
        // Joins rows in id order as id:model:blood:attack:defence, separated by spaces. quote()
        // prints NULL for a stat the character does not override and reals such as 7.0 with a
        // decimal point, so "id:103:NULL:NULL:7.0" means only the defence column is set.
        return Query("SELECT group_concat(id||':'||model_id||':'||quote(blood)||':'||quote(attack_value)||':'||quote(defence_value), ' ') FROM (SELECT * FROM character ORDER BY id)");
    }

    private static int[] Progress(StrategyGameProfile p)
    {
        // Kept in the same order as the expected arrays below: Gold, MissionDay, AccumulatedDay,
        // HuntDay, AdsCount.
        return new[] { p.Gold, p.MissionDay, p.AccumulatedDay, p.HuntDay, p.AdsCount };
    }

    [Fact]
    public void FreshStartLoadsTemplatesLookupsAndAnEmptyRoster()
    {
        StrategyGameData data = Restart();
        CharacterDataConfig config = data.characterDataConfig;
        string[] models = { "100", "101", "102", "103", "104" };
        Assert.Equal(models, config.characterDataModelDictionary.Keys.OrderBy(k => k));
        Assert.Equal(models, config.opponentDataDictionary.Keys.OrderBy(k => k));
        Assert.Equal("Characters/Lancer", config.opponentDataDictionary["104"].resourcePath);
        AttackDataConfig attacks = data.attackDataConfig;
        Assert.Equal(PropType.Projectile, attacks.attackDataDictionary["arrow"].propType);
        Assert.Equal("box_heal", attacks.attackDataDictionary["heal"].segments);
        Assert.Equal(6, attacks.damageBoxDataDictionary.Count);
        Assert.Equal(TargetType.NearestOpponent, attacks.damageBoxDataDictionary["box_slash"].targetType);
        Assert.Equal("box_arrow", attacks.projectileDataDictionary["proj_arrow"].damageBoxs);
        Assert.Equal(BuffType.Cure, attacks.buffDataDictionary["buff_cure"].buffType);
        // Templates are loaded, but the player's roster starts with no characters.
        Assert.Empty(config.characterDataDictionary);
        Assert.Equal(40, data.profile.Gold);
        Assert.Equal(EmptyTeam, data.profile.CurrentPlayerTeam);
        Assert.True(File.Exists(Path.Combine(DataPath, "game.db")));
    }

    [Fact]
    public void ProfileProgressAndTeamReadBackAfterRestart()
    {
        StrategyGameProfile p = Restart().profile;
        List<int> deltas = new List<int>();
        int adsEvents = 0;
        // goldRefreshEvent receives the change in gold, not the new total. Moving from the fresh
        // 40 to 55 reports 15.
        p.goldRefreshEvent += deltas.Add;
        p.AdsFinishedEvent += () => adsEvents++;
        p.Gold = 55;
        p.MissionDay = 3;
        p.AccumulatedDay = 7;
        p.HuntDay = 2;
        p.AdsCount = 4;
        p.CurrentPlayerTeam = new[] { "2", "-1", "1", "3" };
        // Gold is assigned once, so exactly one delta is seen, and the single AdsCount assignment
        // raises AdsFinishedEvent once.
        Assert.Equal(new[] { 15 }, deltas);
        Assert.Equal(1, adsEvents);

        p = Restart().profile;
        Assert.Equal(new[] { 55, 3, 7, 2, 4 }, Progress(p));
        Assert.Equal(new[] { "2", "-1", "1", "3" }, p.CurrentPlayerTeam);
        // A two-entry team is not read back as given: after a restart the profile shows the
        // four-slot empty team.
        p.CurrentPlayerTeam = new[] { "2", "1" };
        Assert.Equal(EmptyTeam, Restart().profile.CurrentPlayerTeam);
    }

    [Fact]
    public void ResetDataKeepsCupsAndGuideAndTestModeForcesTheDay()
    {
        StrategyGameData data = Restart();
        StrategyGameProfile p = data.profile;
        p.Gold = 90;
        p.MissionDay = 3;
        p.AccumulatedDay = 7;
        p.HuntDay = 2;
        p.AdsCount = 4;
        data.characterDataConfig.AddCharacter("100");
        p.CurrentPlayerTeam = new[] { "1", "-1", "-1", "-1" };
        PlayerPrefs.SetInt("gold_cup", 2);
        PlayerPrefs.SetInt("guide", 1);
        PlayerPrefs.SetInt("other", 5);
        // ResetData clears the team at once, without waiting for a restart.
        p.ResetData();
        Assert.Equal(EmptyTeam, p.CurrentPlayerTeam);

        data = Restart();
        p = data.profile;
        // After the restart, gold is back to 40 and the three day counters are 0, but AdsCount
        // keeps its 4.
        Assert.Equal(new[] { 40, 0, 0, 0, 4 }, Progress(p));
        // Of the PlayerPrefs keys, gold_cup and guide survive the reset, while any other key such
        // as "other" is removed.
        Assert.Equal(2, PlayerPrefs.GetInt("gold_cup"));
        Assert.Equal(1, PlayerPrefs.GetInt("guide"));
        Assert.False(PlayerPrefs.HasKey("other"));
        Assert.Empty(data.characterDataConfig.characterDataDictionary);
        // Reset removes the roster rows from the table as well as from the dictionary.
        Assert.Equal("0", Query("SELECT count(*) FROM character"));
        Assert.Equal(EmptyTeam, p.CurrentPlayerTeam);

        // In test mode, a second Init forces MissionDay to 5 even though the reset left it at 0.
        p.testMode = true;
        p.Init(data.DatabaseAccess);
        Assert.Equal(5, p.MissionDay);
    }

    [Fact]
    public void RosterRowsFollowAddStatSettersAndRemove()
    {
        CharacterDataConfig config = Restart().characterDataConfig;
        string archer = config.AddCharacter("101");
        // AddCharacter returns the new row's id as text, which is the highest id in the table
        // right after the insert.
        Assert.Equal(Query("SELECT max(id) FROM character"), archer);
        string healer = config.AddCharacter("103");
        Assert.Equal(Query("SELECT max(id) FROM character"), healer);
        config.characterDataDictionary[healer].DefenceValue = 7;

        config = Restart().characterDataConfig;
        CharacterData cd = config.characterDataDictionary[archer];
        // An unmodified archer reads its stats from template 101: blood 90, attack 18, defence 2,
        // quality 1.
        Assert.Equal(new object[] { archer, "101", 90f, 18f, 2f, 1 }, new object[] { cd.id, cd.modelId, cd.MaxBlood, cd.AttackValue, cd.DefenceValue, cd.quality });
        CharacterData healerData = config.characterDataDictionary[healer];
        // Only defence was set on the healer, so its MaxBlood still comes from its template.
        Assert.Equal(new object[] { "103", 7f, config.characterDataModelDictionary["103"].MaxBlood }, new object[] { healerData.modelId, healerData.DefenceValue, healerData.MaxBlood });
        cd.MaxBlood = 200;
        cd.AttackValue = 25;
        cd.DefenceValue = 6;
        // Each setter writes its own column, while the healer's unset columns stay NULL.
        Assert.Equal(archer + ":101:200.0:25.0:6.0 " + healer + ":103:NULL:NULL:7.0", CharacterRows());
        // Changing a character's stats leaves the model template it came from unchanged.
        Assert.Equal(90f, config.characterDataModelDictionary["101"].MaxBlood);

        config.RemoveCharacter(archer);
        Assert.Equal(healer + ":103:NULL:NULL:7.0", CharacterRows());
        Assert.Equal(new[] { healer }, config.characterDataDictionary.Keys);
        // The quality list still groups model ids after the removal: four groups, with 101 and 104
        // sharing one.
        Assert.Equal(new[] { "100", "101|104", "102", "103" }, config.characterQualityList.Select(q => string.Join("|", q)));
    }
}
