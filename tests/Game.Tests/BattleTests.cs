/*
 * Exercises the battle scene's combat rules through the BattleTest helpers. A test tunes counts,
 * hit points, attributes or damage ranges on stacks at numbered tiles, calls the scene or stack
 * method under test directly, and reads the outcome off the stacks, their armies and the cloned UI
 * objects. Frames advances the engine, so checks that depend on coroutines, animations or a tap
 * being noticed come after a Frames call, and the checks that must precede them come before it.
 * DungeonSession's static enemy army and leadership bounds are read during set-up, so they must be
 * set before the first frame.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class BattleTests : BattleTest
{
    /// <summary>
    /// Sets a flag when the creature's death handler is called. Returning null gives the caller no
    /// routine to run, so only the flag is checked.
    /// </summary>
    class DeathScript : CreatureScript
    {
        public bool ran;

        public override System.Collections.IEnumerator OnDeath(CreatureStack killer, BattlePlayer killerPlayer)
        {
            ran = true;
            return null;
        }
    }

    [Fact]
    public void SetUpMakesStacksOnTheirTilesForTheirSide()
    {
        Frames(1);
        var peon = At(8);
        // A fresh peon stack starts with 12 creatures, and its top creature has 12 hit points. The
        // health bar stays hidden at opacity 0 until something shows it.
        Assert.Equal(new[] { 12, 12 }, new[] { peon.count, peon.hitPoints });
        Assert.Equal("12", peon.indication.creatureCountText.text);
        Assert.Equal("fight_units_blue", peon.indication.background.currentSprite);
        Assert.Equal(0f, peon.indication.healthBar.opacity.opacity);

        // Two enemies take slots 1 and 3, counted from a leadership of 60 to 100.
        Assert.Equal(new[] { null, "Wulf", null, "Peon", null }, new[] { 7, 15, 23, 31, 39 }.Select(i => At(i) ? At(i).creature.metadata.className : null));
        Assert.InRange(At(15).count, 3, 5);
        Assert.Equal("fight_units_red", At(31).indication.background.currentSprite);
        // Both alive armies are expected in tile order: 15 before 31, and 8 before 24.
        Assert.Equal(new[] { At(15), At(31) }, Scene.enemyPlayer.aliveArmy);
        Assert.Equal(new[] { peon, At(24) }, Scene.userPlayer.aliveArmy);
    }

    [Theory]
    [InlineData("", 60, 0)]
    [InlineData("Wulf", 19, 0)]
    [InlineData("Wulf", 20, 1)]
    [InlineData("Wulf Peon Peon Peon Peon Peon", 60, 5)]
    public void EnemySlotsNeedACreatureAndLeadershipForOne(string army, int leadership, int stacks)
    {
        // An empty string leaves enemyArmy null; otherwise each name is looked up as creature
        // metadata. Both leadership bounds are set equal so that the budget is fixed rather than a
        // range.
        DungeonSession.enemyArmy = army == "" ? null : army.Split(' ').Select(CreatureMetadata.Find).ToArray();
        DungeonSession.minLeadership = DungeonSession.maxLeadership = leadership;
        Frames(1);
        // With no army there are no stacks. One Wulf needs a leadership of 20, so 19 fits none.
        // Six creatures at 60 still give only 5 stacks, one for each enemy tile 7, 15, 23, 31 and
        // 39.
        Assert.Equal(stacks, Scene.enemyPlayer.aliveArmy.Count);
    }

    [Fact]
    public void DamageLowersCountAndTopHitPointsAndPlaysTheHit()
    {
        Frames(1);
        var wulf = At(15);
        wulf.count = 3;
        wulf.creature.attributes.physicalDefense = 4;
        var action = At(8).creature.GetDefaultAction();
        // The peons' range is 1 to 2 each, as the 12-24 indicator in the badge test shows. Raising
        // the minimum to 2 removes the roll, so the numbers below are exact.
        action.damage.minValue = 2;

        // 12 peons × 2 × (1 - 4 × 5%) = 19.2 of 54.
        Assert.True(action.Perform(wulf.tile));
        // Three Wulfs hold 54 hit points, 18 each. 19 damage leaves 35 = 18 + 17, so two remain
        // and the top one has 17.
        Assert.Equal(new[] { 2, 17 }, new[] { wulf.count, wulf.hitPoints });
        Assert.Equal("2", wulf.indication.creatureCountText.text);
        // The floating number drops the fraction of 19.2.
        Assert.Equal("19", Find<PPTextMesh>("damageNumber(Clone)").text);
        Assert.Equal("damaged", wulf.creature.sprite.currentSprite);
        var hit = Find<CreatureHitAnimation>("hitAnimation(Clone)");
        // Sixty frames let the hit animation finish and destroy itself; after that the reference
        // compares as false.
        Frames(60);
        Assert.False(hit);
    }

    [Theory]
    [InlineData(0, "24")]
    [InlineData(100, "36!")]
    public void CriticalHitsDealHalfAgainAsMuch(int criticalPercent, string number)
    {
        Frames(1);
        var action = At(8).creature.GetDefaultAction();
        action.damage.minValue = 2;
        action.damage.criticalPercent = criticalPercent;
        action.Perform(At(15).tile);
        // With a fixed 2 per peon, 12 × 2 = 24 against this Wulf. A certain critical gives 24 ×
        // 1.5 = 36 and marks the number with "!".
        Assert.Equal(number, Find<PPTextMesh>("damageNumber(Clone)").text);
    }

    [Theory]
    [InlineData(ActionDamageType.Physical, 4, 1f, 80f)]
    [InlineData(ActionDamageType.Physical, 40, 1f, 25f)]
    [InlineData(ActionDamageType.Magical, 40, 2f, 200f)]
    public void DefenseCutsDamageDownToAQuarter(ActionDamageType type, int defense, float attack, float damage)
    {
        Frames(1);
        At(8).count = 1;
        At(8).creature.attributes.damageFactor = attack;
        At(15).creature.attributes.physicalDefense = defense;
        var input = new DamageInput { type = type, minValue = 100, maxValue = 100, damageFactor = 1f };
        // Each point of physical defense removes 5%. Defense 4 gives 100 × 0.8 = 80. Defense 40
        // would go below zero, so the damage is held at the quarter floor, 25. Magical damage
        // ignores physical defense, so a damage factor of 2 doubles it to 200.
        Assert.Equal(damage, CreatureStack.CalculateDamageData(At(15), At(8), 1, null, input).maxValue, 3);
    }

    [Fact]
    public void KilledStackLeavesACorpseAndRunsDeathScriptsAfterItsAnimationOrAtOnceWithoutOne()
    {
        Frames(1);
        var wulf = At(15);
        wulf.count = 1;
        wulf.hitPoints = 5;
        var script = wulf.creature.gameObject.AddComponent<DeathScript>();
        At(8).creature.GetDefaultAction().Perform(wulf.tile);

        // The shown damage stops at the 5 hit points the last Wulf had, even though the peons deal
        // more.
        Assert.Equal("5", Find<PPTextMesh>("damageNumber(Clone)").text);
        Assert.Null(Tile(15).creature);
        Assert.Contains(wulf, Tile(15).deadCreatures);
        Assert.DoesNotContain(wulf, Scene.enemyPlayer.aliveArmy);
        Scene.AddEffect(Resources.Load<CreatureStackEffectBuilder>("Frozen"), null, wulf, 2);
        // An effect added to a stack that is already dead is not kept.
        Assert.False(wulf.hasEffects);
        Frames(10);
        // The death script waits for the death animation: it has not run after 10 frames but has
        // run by 20.
        Assert.False(script.ran);
        Frames(10);
        Assert.True(script.ran);

        var peon = At(8);
        var peonScript = peon.creature.gameObject.AddComponent<DeathScript>();
        // Lethal damage is dealt straight through TakeActionDamage with no attacker or action. The
        // peons die, and their death script has run before the call returns, with no animation to
        // wait for.
        peon.TakeActionDamage(null, null, new ActionDamage { type = ActionDamageType.Physical, minValue = 999, maxValue = 999 }, 1f, null);
        Assert.True(peon.isDead);
        Assert.True(peonScript.ran);
    }

    [Theory]
    [InlineData(10, 5, 60, CreatureStackHealing.HitPointsOnly, 10, 12)]
    [InlineData(10, 5, 60, CreatureStackHealing.Resurrect, 12, 12)]
    [InlineData(10, 5, 60, CreatureStackHealing.SpawnMore, 15, 5)]
    [InlineData(2, 15, 10, CreatureStackHealing.Resurrect, 3, 13)]
    public void HealingRestoresByMode(int count, int hitPoints, int value, CreatureStackHealing mode, int count2, int hitPoints2)
    {
        Frames(1);
        var peon = At(8);
        peon.count = count;
        peon.hitPoints = hitPoints;
        peon.TakeHealing(null, null, value, mode, Scene.StartAction());
        // Peons have 12 hit points each. HitPointsOnly tops 5 up to 12 and keeps the count of 10.
        // Resurrect also brings the count back, here to the 12 the stack began with. SpawnMore
        // turns 60 into 60 / 12 = 5 more peons and leaves the top creature's 5 unchanged.
        Assert.Equal(new[] { count2, hitPoints2 }, new[] { peon.count, peon.hitPoints });
    }

    [Fact]
    public void AdjacentStackRetaliatesOncePerRound()
    {
        Frames(1);
        var wulf = Add("Wulf", Scene.enemyPlayer, 9, 3);
        // Tile 9 is next to the peons on 8. The first retaliation in a round is the Wulf's default
        // action, and a second in the same round gives null.
        Assert.Same(wulf.creature.GetDefaultAction(), wulf.Retaliate(At(8)));
        Assert.Null(wulf.Retaliate(At(8)));
        Scene.NextRound();
        Assert.NotNull(wulf.Retaliate(At(8)));
        // The alwaysRetaliate custom attribute lifts the once-per-round limit.
        wulf.creature.attributes.custom = new JObject { ["alwaysRetaliate"] = true };
        Assert.NotNull(wulf.Retaliate(At(8)));
    }

    [Theory]
    [InlineData("own")]
    [InlineData("dead")]
    [InlineData("missing")]
    [InlineData("skipTurn")]
    [InlineData(CreatureStack.DontRetaliateKey)]
    [InlineData("far")]
    [InlineData("nextRow")]
    public void RetaliationIsBlocked(string reason)
    {
        Frames(1);
        var peon = At(8);
        // Tile 10 is not next to 8. Tile 7 is one index below 8 but is an enemy tile like 15 and
        // 23, so an index one away does not by itself make tiles adjacent.
        var wulf = Add("Wulf", Scene.enemyPlayer, reason == "far" ? 10 : reason == "nextRow" ? 7 : 9, 3);
        peon.isDead = reason == "dead";
        // Every case sets a custom attribute named after its reason, so skipTurn needs no other
        // set-up.
        wulf.creature.attributes.custom = new JObject { [reason] = true };
        if (reason == CreatureStack.DontRetaliateKey)
        {
            wulf.perActionData[reason] = true;
        }

        Assert.Null(wulf.Retaliate(reason == "own" ? At(15) : reason == "missing" ? null : peon));
    }

    [Fact]
    public void EffectsChangeAttributesAndBadgeUntilTheirRoundsRunOut()
    {
        Frames(1);
        var peon = At(8);
        var haste = new GameObject("haste").AddComponent<CreatureStackEffectBuilder>();
        haste.indication = CreatureStackEffectIndication.Positive;
        haste.type = CreatureStackEffectType.NotCasted;
        haste.initiative = 2;
        Scene.AddEffect(haste, null, peon, 2);
        Assert.Equal("arrow_green", peon.indication.effect.currentSprite);
        Scene.AddEffect(Resources.Load<CreatureStackEffectBuilder>("Frozen"), null, peon, 3);
        // Base initiative is 5. Haste adds 2, and Frozen brings the total to 4, so Frozen takes 3.
        // Two effects at once switch the badge from arrow_green to arrow_double.
        Assert.Equal(4, peon.GetEffectiveAttributes().initiative);
        Assert.Equal("arrow_double", peon.indication.effect.currentSprite);
        Assert.Same(peon.transform, Find("ice(Clone)").transform.parent);

        // Removing the cast effects takes away Frozen and its ice clone at once.
        Scene.RemoveCastedEffects(peon);
        Assert.Null(Find("ice(Clone)"));
        Scene.NextRound();
        // Only haste is left, giving 5 + 2 = 7. After the second round its two rounds are over,
        // initiative is back to 5, and the badge sprite is cleared.
        Assert.Equal(7, peon.GetEffectiveAttributes().initiative);
        Scene.NextRound();
        Assert.Equal(5, peon.GetEffectiveAttributes().initiative);
        Assert.Equal("", peon.indication.effect.currentSprite);
    }

    [Fact]
    public void ControlChangeMovesTheStackAndFlipsItsBadge()
    {
        Frames(1);
        var peon = At(8);
        peon.SetEffectivePlayer(Scene.enemyPlayer);
        // Under the other player, the stack is listed in that side's army and no longer in its own
        // side's alive army.
        Assert.Contains(peon, Scene.enemyPlayer.totalArmy);
        Assert.DoesNotContain(peon, Scene.userPlayer.aliveArmy);
        Assert.Equal("fight_units_red", peon.indication.background.currentSprite);
        peon.SetEffectivePlayer(Scene.userPlayer);
        Assert.Equal("fight_units_blue", peon.indication.background.currentSprite);
    }

    [Fact]
    public void BadgeCallsShowAndHideItsParts()
    {
        Frames(1);
        var wulf = At(15);
        var badge = wulf.indication;
        wulf.SetDamageIndicator(At(8).creature.GetDefaultAction());
        wulf.ShowBar();
        wulf.SetOrder("2");
        // 12 peons dealing 1 to 2 each give the 12-24 range shown on the Wulf.
        Assert.Equal("12-24", badge.damageIndicator.value.text);
        Assert.Equal("2", badge.order.text);
        Assert.Equal(new[] { 1f, 1f }, new[] { badge.damageIndicator.opacityController.opacity, badge.healthBar.opacity.opacity });
        wulf.HideBar();
        wulf.HideIndication();
        Assert.Equal(new[] { 0f, 0f, 0f }, new[] { badge.damageIndicator.opacityController.opacity, badge.healthBar.opacity.opacity, badge.creatureCountOpacity.opacity });
        wulf.ShowIndication();
        Assert.Equal(1f, badge.creatureCountOpacity.opacity);

        wulf.SetHelpEnabled(true);
        Assert.Equal(320f / 384f, badge.helpVisual.transform.localScale.x, 3);
        badge.helpButton.DoTap();
        // A tap on the help button counts as a help click only after the next frame has run.
        Assert.False(wulf.CheckHelpClicked());
        Frames(1);
        Assert.True(wulf.CheckHelpClicked());
    }

    [Fact]
    public void ThreatIsTheDefaultActionsAverageDamage()
    {
        Frames(1);
        // The average of the peons' 12-24 range is 18.
        Assert.Equal(18f, At(8).CalculateThreat());
        // This call runs outside a frame, so the action is removed at once and the next line
        // already sees no default action.
        Object.Destroy(At(8).creature.GetDefaultAction());
        Assert.Equal(0f, At(8).CalculateThreat());
    }
}
