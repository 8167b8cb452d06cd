/*
 * Combat tests on a battle scene built by Spawn, which turns off every character's Attacks so only
 * the hits a test starts can land. The first test lets the archer shoot. It checks that an arrow
 * passes the knight teammate and stops at the first opponent, that a spear hits both opponents,
 * and that a delayed damage box still lands after its pooled arrow is reused. The second test
 * checks that a heal box cures living teammates over time, up to their MaxBlood.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class RangedAndHealTests : SceneTest
{
    [Fact]
    public void ProjectilesPassTheTeammateAndHitOpponentsByTheirPassType()
    {
        // The player team is knight and archer, and the opponents are back ("100") then front
        // ("102").
        List<Character> all = Spawn(new[] { "100", "101" }, new[] { "100", "102" });
        Character knight = all[0], archer = all[1], back = all[2], front = all[3];
        // With crit at 0, every hit does the same damage.
        archer.CharacterData.crit = 0f;
        archer.Attacks.enabled = true;
        // The arrow is taken from the pool and returned, so the object the archer fires is
        // expected to be this one and can be watched.
        GameObject arrow = ResourceManager.Instance.GetObjectFromPool("Projectiles/Arrow", false, 1, typeof(Projectile));
        ResourceManager.Instance.ReturnObjectToPool(arrow);

        Run(0.4f);
        Assert.True(arrow.activeSelf);
        // At 0.4 s the arrow is in flight between the knight and the front opponent.
        Assert.InRange(arrow.transform.position.x, knight.transform.position.x + 0.3f, front.transform.position.x - 0.3f);
        Run(0.6f);
        Assert.Equal(knight.MaxBlood, knight.Blood);
        // Written as 180 − (18 − 5): one arrow takes 13 from front, leaving 167. Back stays at
        // 150, so the arrow stops at the first opponent.
        Assert.Equal(180f - (18f - 5f), front.Blood);
        Assert.Equal(150f, back.Blood);
        Assert.False(arrow.activeSelf);

        archer.Attacks.enabled = false;
        ProjectileData spear = StrategyGameData.Instance.attackDataConfig.projectileDataDictionary["proj_spear"];
        Projectile.CreateProjectile(spear, archer, archer.RightSidesPosition, 1);
        Run(1.2f);
        // The spear hits both opponents at 0.8 of attack: front 167 − (14.4 − 5) = 157.6, back 150
        // − (14.4 − 4) = 139.6. The knight teammate is still untouched.
        Assert.Equal(167f - (18f * 0.8f - 5f), front.Blood, 3);
        Assert.Equal(150f - (18f * 0.8f - 4f), back.Blood, 3);
        Assert.Equal(knight.MaxBlood, knight.Blood);

        // A delayed box lands where the arrow hit, though the pooled arrow flies again meanwhile.
        StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary["box_arrow"].delayTime = 0.1f;
        ProjectileData arrowData = StrategyGameData.Instance.attackDataConfig.projectileDataDictionary["proj_arrow"];
        Projectile.CreateProjectile(arrowData, archer, archer.RightSidesPosition, 1);
        // Frames run until the arrow deactivates on its hit.
        while (arrow.activeSelf)
            Host.RunFrame(0.02f);
        float blood = front.Blood;
        // The same arrow comes back out of the pool and is moved far away, yet the box still takes
        // 13 from front.
        Assert.Same(arrow, ResourceManager.Instance.GetObjectFromPool("Projectiles/Arrow"));
        arrow.transform.position = new Vector3(-20f, 0f, 0f);
        Run(0.2f);
        Assert.Equal(blood - (18f - 5f), front.Blood, 3);

        ResourceManager.Instance.ReturnObjectToPool(arrow);
        arrowData.boxType = BoxType.Circle;
        arrowData.startOffset = new Vector2(0.5f, 0f);
        Projectile.CreateProjectile(arrowData, archer, archer.RightSidesPosition, 1);
        // With a Circle box and start offset 0.5, the collider offset is 0.5 − 0.15 = 0.35.
        Assert.Equal(new Vector2(0.5f - 0.15f, 0f), arrow.GetComponent<CircleCollider2D>().offset);
    }

    [Fact]
    public void HealBoxAddsCureThatHealsEachIntervalUpToMaxBloodAndEnds()
    {
        // Three player characters and no opponents: healer, wounded, and one set up as dead below.
        List<Character> all = Spawn(new[] { "103", "100", "101" }, new string[0]);
        Character healer = all[0], wounded = all[1], dead = all[2];
        Host.RunFrame(0.02f);
        wounded.Blood = 100f;
        healer.Blood = healer.MaxBlood - 1f;
        dead.Blood = 50f;
        // The dead character is disabled and marked DEAD, so the heal must leave its 50 alone.
        dead.enabled = false;
        dead.State = CharacterState.DEAD;

        DamageBoxData heal = StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary["box_heal"];
        // The heal box is placed just above the ground.
        DamageBox.CreateDamageBox(heal, healer, new Vector3(0f, BattleScene.GroundTop + 0.5f, 0f), 1);
        Run(0.5f);
        Assert.NotNull(wounded.GetComponent<BuffCure>());
        // Within 0.5 s the wounded character gains BuffCure and 5 blood.
        Assert.Equal(100f + 5f, wounded.Blood);
        Run(1f);
        // Each second adds 5 more (105, 110, 115). The healer, starting at MaxBlood − 1, is capped
        // at MaxBlood.
        Assert.Equal(110f, wounded.Blood);
        Run(1f);
        Assert.Equal(115f, wounded.Blood);
        Assert.Equal(healer.MaxBlood, healer.Blood);
        Assert.Equal(50f, dead.Blood);
        Run(1f);
        // After three ticks the cure adds nothing more and BuffCure is removed.
        Assert.Equal(115f, wounded.Blood);
        Assert.Null(wounded.GetComponent<BuffCure>());
    }
}
