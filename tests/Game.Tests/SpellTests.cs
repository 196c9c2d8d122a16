/*
 * Checks the battle spells of the example's hero: mana and per-turn limits, damage, healing and
 * summon sizes from leadership and wisdom, traps on tiles, and how hero skills and item buffs
 * reach the battle player. Spell and Cast read and fire the user player's spells by slot, in the
 * order the opening comment lists. Start sets the wisdom bonus before the first frame, then raises
 * the per-turn limit and mana so that several casts fit into one test.
 */
using Braveland.Book2;
using Braveland.GameData;
using UnityEngine;
using Xunit;

// The example's hero has 200 leadership and IceArrow, FireRain, Heal, Dispell, IceTrap, SummonJinn.
public class SpellTests : BattleTest
{
    static Spell Spell(int slot) => Scene.userPlayer.availableSpells[slot];

    /// <summary>
    /// Returns the spell's own result, which is false when the cast is refused, so tests can assert
    /// refusals.
    /// </summary>
    static bool Cast(int slot, int tile) => Spell(slot).Perform(Tile(tile));

    static void Start(int wisdom)
    {
        // The bonus is written to the save before the first frame, the same order the last test
        // uses for its hero values to show in the battle.
        Save.Current.Player.AttributeBonuses[PlayerAttribute.Wisdom] = wisdom;
        Frames(1);
        // Set after that frame so that they override the hero's values: 9 casts a turn and 20 mana
        // leave room for several spells, and the wulf stack at tile 15 gets 5 creatures, 90 hit
        // points.
        Scene.userPlayer.spellsPerTurn = 9;
        Scene.userPlayer.mana = 20;
        At(15).count = 5;
    }

    [Fact]
    public void CastingCostsManaAndKeepsToSpellsPerTurn()
    {
        Frames(1);
        // The first Dispell takes mana to 9, counts one spell and one action, and the rage button
        // shows the new mana.
        Assert.True(Cast(3, 15));
        Assert.Equal(new[] { 9, 1, 1 }, new[] { Scene.userPlayer.mana, Scene.userPlayer.spellsCast, Scene.actionNumber });
        Assert.Equal("9", Scene.rageButton.text.text);
        // A second cast in the same round is refused and spends nothing.
        Assert.False(Cast(3, 15));
        Scene.NextRound();
        // The Dispell's sequence still runs: nothing is cast or spent.
        Assert.False(Cast(3, 15));
        Assert.Equal(new[] { 9, 0, 1 }, new[] { Scene.userPlayer.mana, Scene.userPlayer.spellsCast, Scene.actionNumber });
        Frames(2);
        Scene.userPlayer.mana = 1;
        // With 1 mana Ice Arrow is refused and nothing changes.
        Assert.False(Cast(0, 15));
        Assert.Equal(new[] { 1, 0, 1 }, new[] { Scene.userPlayer.mana, Scene.userPlayer.spellsCast, Scene.actionNumber });
    }

    [Theory]
    [InlineData(5, -2, 3)]
    [InlineData(1, -2, 0)]
    [InlineData(9, 5, 10)]
    public void ManaCounterMovesWithinZeroAndMana(int shown, int delta, int result)
    {
        Frames(1);
        var counter = Spell(0).GetComponent<ManaCounterAnimation>();
        // The counter adds delta to the shown value and clamps it: 5 - 2 = 3, 1 - 2 becomes 0, and
        // 9 + 5 = 14 is capped at the player's 10.
        Scene.rageButton.value = shown;
        counter.delta = delta;
        counter.Play();
        Assert.Equal(result, Scene.rageButton.value);
    }

    [Theory]
    [InlineData(false, false)]
    [InlineData(true, true)]
    public void DispellStripsCastEffectsFromALivingStack(bool dead, bool kept)
    {
        // Dispell is cast once on tile 16, which must succeed, before the checked cast on 15: a
        // living stack loses the Frozen effect and a dead one keeps it.
        Start(0);
        Scene.AddEffect(Resources.Load<CreatureStackEffectBuilder>("Frozen"), null, At(15), 3);
        At(15).isDead = dead;
        Assert.True(Cast(3, 16));
        Frames(2);
        Cast(3, 15);
        Assert.Equal(kept, At(15).hasEffects);
    }

    [Fact]
    public void FireRainHitsALivingEnemyByLeadershipAndWisdom()
    {
        Start(5);
        // The enemy at 31 is killed and 20 frames let its death play, so only the living enemy at
        // 15 is hit.
        At(31).Die(Scene.StartAction(), null, null);
        Frames(20);
        Cast(1, 8);
        // 200 × 0.05 to 0.1 × (1 + 0.1 × 5) of the wulfs' 90.
        Assert.Equal(new[] { 15, 30 }, new[] { Spell(1).damage.minValue, Spell(1).damage.maxValue });
        // 15 to 30 damage leaves 60 to 75 of the 90 hit points, and the own stack at 8 keeps its
        // 144.
        Assert.InRange(At(15).totalHitPoints, 60f, 75f);
        Assert.Equal(144f, At(8).totalHitPoints);
    }

    [Fact]
    public void HealResurrectsByLeadershipAndWisdom()
    {
        Start(5);
        var heal = (HealSpell)Spell(2);
        // Fixing both factors at 0.2 makes the heal exact; at 12 hit points a creature, 84 is 7
        // full creatures, so 2 rise to 7 with the top one at 12.
        heal.minHealFactor = heal.maxHealFactor = 0.2f;
        At(8).count = 2;
        // 24 + 200 × 0.2 × 1.5 = 84 of 144.
        Cast(2, 8);
        Assert.Equal(new[] { 7, 12 }, new[] { At(8).count, At(8).hitPoints });
    }

    [Fact]
    public void IceArrowHitsByLeadershipTimesWisdomAndFreezes()
    {
        Start(5);
        var wulf = At(15);
        // The indicator must show the damage range before the cast, and the hit stack then shows
        // the red arrow effect.
        wulf.SetDamageIndicator(Spell(0));
        Assert.Equal("20-40", wulf.indication.damageIndicator.value.text);
        Cast(0, 15);
        Assert.InRange(wulf.totalHitPoints, 30f, 60f);
        Assert.Equal("arrow_red", wulf.indication.effect.currentSprite);
    }

    [Fact]
    public void IceTrapHurtsTheNextEnemyOnItsTileThenGoes()
    {
        Start(5);
        // Casting on the occupied tile 15 places no trap; on tile 16 the trap gets 10 to 20 damage
        // with factor 1.5 and fades in over about 20 frames.
        Cast(4, 15);
        Assert.Null(Find("IceTrap(Clone)"));
        Frames(2);
        Cast(4, 16);
        var trap = Find<Trap>("IceTrap(Clone)");
        Assert.Equal(new[] { 10f, 20f, 1.5f }, new[] { trap.damage.minValue, trap.damage.maxValue, trap.damageFactor });
        Assert.Same(trap, Tile(16).placeables[0]);
        Frames(5);
        Assert.InRange(trap.GetComponent<PPOpacityController>().opacity, 0.1f, 0.9f);
        Frames(15);
        Assert.Equal(1f, trap.GetComponent<PPOpacityController>().opacity);

        // A single own wulf, 18 hit points, steps on the trap unharmed and the trap stays.
        var own = Add("Wulf", Scene.userPlayer, 16, 1);
        Scene.AnimateTileActions(own, Scene.StartAction());
        Frames(2);
        Assert.Equal(18f, own.totalHitPoints);
        Assert.Same(trap, Tile(16).placeables[0]);
        // Five enemy wulfs then take 10 to 20 × 1.5 = 15 to 30, leaving 60 to 75 of 90, and the
        // trap leaves the tile and is destroyed.
        var wulf = Add("Wulf", Scene.enemyPlayer, 16, 5);
        Scene.AnimateTileActions(wulf, Scene.StartAction());
        Frames(2);
        Assert.InRange(wulf.totalHitPoints, 60f, 75f);
        Assert.Empty(Tile(16).placeables);
        Assert.False(trap);
    }

    [Fact]
    public void SummonedJinnsFadeInThenMeetTheirTileAndOnlyTheNewestTwoStay()
    {
        Start(0);
        // With probability 1 the jungle trap on tile 19 always springs, so the jinn summoned there
        // dies of it.
        Find<JungleTrap>("JungleTrap").probability = 1f;
        Cast(5, 16);
        Frames(20);
        Cast(5, 17);
        Frames(20);
        // After this third summon the jinn at 16 is gone and the one at 17 stays.
        Cast(5, 19);
        var jinn = At(19);
        // 200 × 0.5 to 0.6 over 25 each.
        Assert.Equal(4, jinn.count);
        Assert.Contains(jinn, Scene.userPlayer.aliveArmy);
        Frames(5);
        Assert.InRange(jinn.creature.opacityController.opacity, 0.1f, 0.9f);
        // While the jinn fades in the trap is still on the tile; within 70 more frames it springs
        // and is removed.
        Assert.NotEmpty(Tile(19).placeables);
        Frames(70);
        Assert.Empty(Tile(19).placeables);
        Assert.True(jinn.isDead);
        Assert.Null(At(16));
        Assert.NotNull(At(17));
    }

    [Theory]
    [InlineData(0f, 144f)]
    [InlineData(1f, 129f)]
    public void JungleTrapSpringsByItsProbability(float probability, float health)
    {
        Frames(1);
        var trap = Find<JungleTrap>("JungleTrap");
        // 12 peons hold 144 hit points; a sprung trap with minimum damage 15 leaves 129 and adds
        // its effect, since successPercent is 100. Sprung or not, the trap leaves the tile and is
        // destroyed.
        trap.probability = probability;
        trap.damage.minValue = 15;
        trap.effect.successPercent = 100;
        var peon = Add("Peon", Scene.userPlayer, 19, 12);
        Scene.AnimateTileActions(peon, Scene.StartAction());
        Frames(70);
        Assert.Empty(Tile(19).placeables);
        Assert.Equal(health, peon.totalHitPoints);
        Assert.Equal(probability > 0f, peon.hasEffects);
        Assert.False(trap);
    }

    [Fact]
    public void JinnIsSummonedAndDiesOfAnyHit()
    {
        Frames(1);
        var jinn = Add("Jinn", Scene.enemyPlayer, 9, 10);
        Assert.True(jinn.isSummoned);
        // Stack 8's default action kills all 10 jinns, as a summoned stack dies of any hit.
        At(8).creature.GetDefaultAction().Perform(jinn.tile);
        Assert.True(jinn.isDead);
    }

    [Fact]
    public void HeroBattlePlayerTakesWisdomSkillsAndItemBuffs()
    {
        // Bonuses, skills and item-buff flags are set before the first frame so the battle player
        // takes them in.
        var hero = Braveland.Book2.GameData.Player.Current;
        hero.AttributeBonuses[PlayerAttribute.Wisdom] = 3;
        hero.Skills.Add("WisdomMaster");
        hero.Skills.Add("IceCold");
        hero.State[Braveland.Book2.GameData.Player.IceArrowItemBuffTag] = true;
        hero.State[Braveland.Book2.GameData.Player.FireSpellsItemBuffTag] = true;
        Frames(1);

        var user = Scene.userPlayer;
        // Wisdom 3 with the two skills gives 13 maximum and starting mana and 2 spells a turn; the
        // Ice Arrow buff swaps in the upgraded class with minimum damage factor 0.375, and slots 1
        // and 2 cost 2 rage each.
        Assert.Equal(new[] { 13, 13, 2 }, new[] { user.maxMana, user.mana, user.spellsPerTurn });
        Assert.Equal("Wizard.IceArrow.Up", Spell(0).className);
        Assert.Equal(0.375f, ((IceArrowSpell)Spell(0)).minDamageFactor, 3);
        Assert.Equal(new[] { 2, 2 }, new[] { Spell(1).rageCost, Spell(2).rageCost });
    }
}
