/*
 * Battle tests build scenes through the shared scene fixture, spawn player and opponent teams from
 * the data folder, place characters on the ground line and drive the game mostly in 0.02-second
 * frames, then check positions, blood, states and bar colours. Hit drops a configured damage box
 * so that its centre lands at a chosen x, which lets a test aim one hit without running an attack.
 * One test instead runs the whole program with a fixed random seed and checks only the outcome.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class BattleTests : SceneTest
{
    private static void Place(Character c, float x)
    {
        c.transform.position = new Vector3(x, BattleScene.GroundTop, 0f);
    }

    private static void Hit(string boxId, Character owner, float centerX)
    {
        DamageBoxData data = StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary[boxId];
        // The box offset is subtracted so that spawn plus offset, the box centre, falls on
        // centerX; for example, an offset.x of 0.4 with centerX 0.9 spawns the box at 0.5.
        DamageBox.CreateDamageBox(data, owner, new Vector3(centerX - data.offset.x, BattleScene.GroundTop + 0.3f, 0f), 1);
    }

    [Fact]
    public void TeamsStandInTheirSlotsAndRegressionPacksTheLiving()
    {
        loader = BattleScene.Create(DataPath);
        CharacterDataConfig config = StrategyGameData.Instance.characterDataConfig;
        string[] ids = { config.AddCharacter("100"), config.AddCharacter("101"), config.AddCharacter("103") };
        loader.Init();
        // The "-1" entry leaves slot 1 empty, but later ids keep their slot numbers, so the three
        // players stand in slots 0, 2 and 3 and only three join the list.
        loader.GenerateOneTeam(new[] { ids[0], "-1", ids[1], ids[2] }, -7f, CharacterType.Player);
        loader.GenerateOneTeam(new[] { "100", "102" }, 6f, CharacterType.Opponent);

        Assert.Equal(3, loader.ActivePlayer);
        Assert.Equal(2, loader.ActiveOpponent);
        Assert.Equal(3, loader.PlayerTeamList.Count);
        int[] slots = { 0, 2, 3 };
        // Players stand at -3 minus their slot (slot 2 at -5) and use the slot as sorting order;
        // the opponent asserts show slot 0 at 6 with order 7 and slot 1 at 5 with order 6.
        for (int i = 0; i < 3; i++)
            AssertSpawned(loader.PlayerTeamList[i], -3f - slots[i], slots[i], "Player" + ids[i], "Player");
        AssertSpawned(loader.OpponentTeamList[0], 6f, 7, "Opponent100", "Opponent");
        AssertSpawned(loader.OpponentTeamList[1], 5f, 6, "Opponent102", "Opponent");
        Assert.Equal(150f, loader.PlayerTeamList[0].MaxBlood);
        Assert.Equal(180f, loader.OpponentTeamList[1].Blood);

        // Killing the middle player and then regressing packs the two living ones against the
        // camera's left limit, the last slot at the limit and the first one unit right of it,
        // while the dead one stays at -5.
        loader.PlayerTeamList[1].State = CharacterState.DEAD;
        loader.PositionRegression();
        float left = CameraMove.Instance.ScreenLimitation.x;
        Assert.Equal(left + 1f, loader.PlayerTeamList[0].transform.position.x, 4);
        Assert.Equal(-5f, loader.PlayerTeamList[1].transform.position.x, 4);
        Assert.Equal(left, loader.PlayerTeamList[2].transform.position.x, 4);
    }

    private static void AssertSpawned(Character c, float x, int order, string name, string layer)
    {
        BloodPanel panel = c.GetComponent<BloodPanel>();
        Assert.Equal(new Vector3(x, BattleScene.GroundTop, 0f), c.transform.position);
        Assert.Equal(order, c.SortingOrder);
        // The order must also reach child 1's mesh and the blood bar, not only the character.
        Assert.Equal(order, c.transform.GetChild(1).GetComponent<MeshRenderer>().sortingOrder);
        Assert.Equal(order, panel.barRenderer.sortingOrder);
        Assert.Equal(name, c.name);
        Assert.Equal(LayerMask.NameToLayer(layer), c.gameObject.layer);
        Assert.Equal(LayerMask.NameToLayer(layer), panel.fill.gameObject.layer);
        Assert.Equal(c.CharacterData.MaxBlood, c.Blood);
        Assert.Equal(1f, panel.fill.fillAmount);
    }

    [Fact]
    public void BattleRunsUntilOneSideIsDeadAndPostsEachDeath()
    {
        List<Character> posted = new List<Character>();
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.CHARACTER_DEAD, (sender, e) => posted.Add((Character)sender));
        // A fixed seed makes the whole battle repeatable, so the asserts below see the same
        // outcome on every run.
        Random.InitState(7);

        Assert.Equal(0, Program.Main(new[] { DataPath }));

        CharacterLoader battle = CharacterLoader.Instance;
        // Exactly one side must be wiped out, so the two AllDead results have to differ.
        Assert.True(Program.AllDead(battle.PlayerTeamList) != Program.AllDead(battle.OpponentTeamList));
        List<Character> all = battle.PlayerTeamList.Concat(battle.OpponentTeamList).ToList();
        List<Character> dead = all.Where(c => c.State == CharacterState.DEAD).ToList();
        // Sorting both lists by instance id compares them as multisets, so each dead character
        // must be posted exactly once and no living one at all.
        Assert.Equal(dead.OrderBy(c => c.GetInstanceID()), posted.OrderBy(c => c.GetInstanceID()));
        Assert.All(all, c => Assert.Equal(c.State != CharacterState.DEAD, c.gameObject.activeSelf));
        Assert.All(all, c => Assert.Equal(c.State != CharacterState.DEAD, c.Blood > 0f));
    }

    [Fact]
    public void HitTakesAttackTimesRateMinusDefenceFromTheNearestOnlyAndCriticalDoubles()
    {
        List<Character> all = Spawn(new[] { "100" }, new[] { "102", "102" });
        Character knight = all[0], near = all[1], far = all[2];
        Place(knight, 0f);
        Place(near, 1.2f);
        Place(far, 1.6f);
        Image fill = near.GetComponent<BloodPanel>().fill;

        // With crit at 0 the hit is plain: 20 times 1 minus 5 gives 15, which leaves 165 of 180,
        // and only the nearer opponent at 1.2 takes it.
        knight.CharacterData.crit = 0f;
        Hit("box_slash", knight, 0.9f);
        Host.RunFrame(0.02f);
        Assert.Equal(180f - (20f * 1f - 5f), near.Blood);
        Assert.Equal(180f, far.Blood);
        Assert.Equal(165f / 180f, fill.fillAmount, 4);
        Assert.Equal(Color.red, fill.color);
        // After 0.4 s the hit has pushed the target about 0.3 to the right, to 1.5.
        Run(0.4f);
        Assert.Equal(1.5f, near.transform.position.x, 1);

        // A certain critical doubles the 15 to 30 (165 becomes 135) and turns the bar from red to
        // white; far is moved to 3 so it stays the farther one.
        knight.CharacterData.crit = 1f;
        Place(far, 3f);
        Hit("box_slash", knight, 1.2f);
        Host.RunFrame(0.02f);
        Assert.Equal(165f - 2f * 15f, near.Blood);
        Assert.Equal(Color.white, fill.color);
    }

    [Fact]
    public void AttackerStrikesAgainEachTimeItsAttackAnimationEnds()
    {
        loader = BattleScene.Create(DataPath);
        // Zero cooldown and zero push keep the target in reach, so each finished attack animation
        // strikes; 120 frames of 0.02 s, 2.4 s in all, must give exactly four hits.
        StrategyGameData.Instance.attackDataConfig.attackDataDictionary["melee"].coolDownTime = 0f;
        StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary["box_slash"].targetShift = 0f;
        List<Character> all = Spawn(new[] { "100" }, new[] { "102" });
        Character knight = all[0], target = all[1];
        Place(target, 0.9f);
        target.SwitchDirection();
        knight.Attacks.enabled = true;

        int hits = 0;
        for (int frame = 0; frame < 120; frame++)
        {
            float before = target.Blood;
            Host.RunFrame(0.02f);
            if (target.Blood < before)
                hits++;
        }
        Assert.Equal(4, hits);
        Assert.Equal(0.5f + 0.6f, target.transform.position.x - knight.transform.position.x, 1);
    }

    [Fact]
    public void KnockUpLiftsAndLandsAndStaggerHoldsForItsTime()
    {
        List<Character> all = Spawn(new[] { "100" }, new[] { "102", "102" });
        Character knight = all[0], lifted = all[1], staggered = all[2];
        Place(knight, 0f);
        Place(lifted, 1f);
        Place(staggered, 4f);

        Hit("box_blast", knight, 0.9f);
        Hit("box_stun", knight, 4f);
        Host.RunFrame(0.02f);
        Assert.Equal(CharacterState.BEATUP, lifted.State);
        Assert.Equal(CharacterState.DAMAGED, staggered.State);
        // While staggered, SwitchDirection must leave the facing unchanged.
        int facing = staggered.LastFacedDirection;
        staggered.SwitchDirection();
        Assert.Equal(facing, staggered.LastFacedDirection);
        float top = lifted.transform.position.y;
        // The loop starts after one frame, so frame 25 is 27 frames (0.54 s) after the hits and
        // frame 35 is 37 frames (0.74 s); the stagger must end between the two.
        for (int frame = 0; frame < 100; frame++)
        {
            Host.RunFrame(0.02f);
            top = Mathf.Max(top, lifted.transform.position.y);
            if (frame == 25)
                Assert.Equal(CharacterState.DAMAGED, staggered.State);
            if (frame == 35)
                Assert.NotEqual(CharacterState.DAMAGED, staggered.State);
        }
        // The knock-up peaks 1.2 above the ground, and the lifted opponent must be back on the
        // ground, in GROUND state, within the roughly 2 s run.
        Assert.Equal(BattleScene.GroundTop + 1.2f, top, 1);
        Assert.Equal(BattleScene.GroundTop, lifted.transform.position.y, 3);
        Assert.Equal(CharacterState.GROUND, lifted.State);
    }

    [Fact]
    public void AirStateJumpsAndLandsAndSideCollisionsPartOverlappingBodies()
    {
        List<Character> all = Spawn(new[] { "100", "101" }, new[] { "100" });
        Character knight = all[0], jumper = all[1], opponent = all[2];
        Place(knight, 0f);
        Place(opponent, 0.3f);
        Place(jumper, -3f);

        // Setting AIR by hand starts a jump; 75 frames (1.5 s) must cover both the rise to 1 above
        // the ground and the landing.
        jumper.State = CharacterState.AIR;
        float top = BattleScene.GroundTop;
        for (int frame = 0; frame < 75; frame++)
        {
            Host.RunFrame(0.02f);
            top = Mathf.Max(top, jumper.transform.position.y);
        }
        Assert.Equal(BattleScene.GroundTop + 1f, top, 1);
        Assert.Equal(BattleScene.GroundTop, jumper.transform.position.y, 3);
        // The knight and the opponent start 0.3 apart, overlapping, and side collisions must push
        // them to at least 0.6 apart.
        Assert.True(opponent.transform.position.x - knight.transform.position.x >= 0.6f - 1e-3f);
    }
}
