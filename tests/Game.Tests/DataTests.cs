/*
 * Checks the second book's player data and save logic without loading a scene: attribute sums,
 * level thresholds, army slots, spells and items, change events, dungeon tables, the mirror
 * battle, and a full store and reload. Tests work on the static Save.Current and
 * Book2Player.Current. FromElementary refills the existing player in place, since references taken
 * before a load are read afterwards. Given null, it resets fields such as gold and skills.
 * AchievementManager.reported is a static list, so tests that count achievements clear it first.
 */
using System.IO;
using System.Linq;
using Braveland.Book2;
using Braveland.GameData;
using LitJson;
using UnityEngine;
using Xunit;
using Book2Player = Braveland.Book2.GameData.Player;
using Book2Tables = Braveland.Book2.GameData.Tables;

public class DataTests : SceneTest
{
    /// <summary>
    /// Exposes the event's protected prompt flag and battle power so that they can be asserted.
    /// </summary>
    class MirrorProbe : MirrorBattleEvent
    {
        public bool prompts => _promptIfDifficult;
        public float power => GetBattlePower();
    }

    static JObject Json(string text)
    {
        // Turns single quotes into double quotes so JSON can be written inside C# strings.
        return (JObject)JValue.Parse(text.Replace('\'', '"'));
    }

    [Fact]
    public void AttributeAddsBonusesItemsAndLevel()
    {
        var player = Book2Player.Current;
        var sword = Item.Find("Sword");
        player.AttributeBonuses[PlayerAttribute.Leadership] = 5;
        player.AttributeBonuses[PlayerAttribute.Attack] = 2;
        player.EquipItem(sword);
        // Leadership is 200 at the first level plus the bonus of 5, giving 205. Attack is the
        // bonus of 2 plus the sword's 1, giving 3.
        Assert.Equal((205, 3), (player.GetAttributeValue(PlayerAttribute.Leadership), player.GetAttributeValue(PlayerAttribute.Attack)));
        sword.attributeBonuses[0].value = 4;
        // Changing the equipped sword's bonus alone leaves the value at 3. Once a player bonus is
        // set, the new 4 counts: 1 + 4 = 5. An attribute outside the enum gives 0.
        Assert.Equal(3, player.GetAttributeValue(PlayerAttribute.Attack));
        player.AttributeBonuses[PlayerAttribute.Attack] = 1;
        Assert.Equal(5, player.GetAttributeValue(PlayerAttribute.Attack));
        Assert.Equal(0, player.GetAttributeValue((PlayerAttribute)99));
    }

    [Fact]
    public void LevelUpNeedsTheNextRowsXP()
    {
        var player = Book2Player.Current;
        player.XP = 199;
        Assert.Equal(0, player.ShouldLevelUp());
        Assert.False(player.LevelUp(3));
        player.XP = 1000;
        Assert.Equal(2, player.ShouldLevelUp());
        int raised = 0;
        player.XPChanged += (s, e) => raised++;
        Assert.True(player.LevelUp(3));
        // XP of 199 is short of the first threshold; 1000 is enough for two levels. LevelUp(3)
        // raises the level once, grants 3 skill points, raises XPChanged once and leaves one more
        // level pending. At 1,000,000 XP the table allows 9 levels.
        Assert.Equal((2, 3, 1, 1), (player.Level, player.AvailableSkillPoints, player.ShouldLevelUp(), raised));
        player.XP = 1000000;
        Assert.Equal(9, player.ShouldLevelUp());
    }

    [Fact]
    public void StoreWritesTheSlotFileAndLoadKeepsItsRules()
    {
        var player = Book2Player.Current;
        player.Gold = 10;
        player.Skills.Add(" ");
        Save.Current.Store();
        var stored = (JObject)JValue.Parse(File.ReadAllText(Path.Combine(Host.dataPath, "book2.json")));
        // A blank skill is not written, so the stored player has no skills entry.
        Assert.Equal((10, null), (stored.Object("player").Int("gold"), stored.Object("player")["skills"]));
        Save.Current.FromElementary(null);
        Assert.Equal((0, 0), (player.Gold, player.Skills.Count));
        int raised = 0;
        player.GodBlessingChanged += (s, e) => raised++;
        Save.Current.FromElementary(Json("{'player':{'skillPoints':-2,'hasGodBlessing':true}}"));
        // A negative skillPoints value loads as 0. Loading a blessing sets it without raising
        // GodBlessingChanged.
        Assert.Equal((0, true, 0), (player.AvailableSkillPoints, player.HasGodBlessing, raised));
    }

    [Fact]
    public void CreaturesJoinTheirSlotOrTheFirstFree()
    {
        Save.Current.FromElementary(Json("{'player':{'army':[{},{'creature':'Wulf','count':2}]}}"));
        var player = Save.Current.Player;
        var peon = CreatureMetadata.Find("Peon");
        Assert.True(player.AddCreatures(peon, 5));
        Assert.True(player.AddCreatures(peon, 3));
        // Slot 0 starts empty, so the first 5 peons fill it, and the next 3 join them there,
        // making 8. The Wulfs keep slot 1. The power of 120 fits 2 Wulfs at 20 each (the mirror
        // test gives 60 for 3) plus 8 peons at 10 each.
        Assert.Equal((5, peon, 8, 2, 120f), (player.SlotCount, player.GetEquippedArmy(0).Creature, player.GetEquippedArmy(0).Count, player.GetEquippedArmy(1).Count, player.ArmyPower));
        Assert.Null(player.GetEquippedArmy(2));
    }

    [Fact]
    public void SpellsAndItemsAreFoundAndKept()
    {
        var player = Save.Current.Player;
        var iceArrow = Spell.Find("Wizard.IceArrow");
        Assert.Equal("Wizard.IceArrow", iceArrow.className);
        Assert.True(player.AddSpell(iceArrow));
        Assert.False(player.AddSpell(iceArrow));
        // The inactive GameObject keeps each spell from waking. The ice arrow already holds one
        // place, so the first SpellCount - 1 spells are accepted and the last one is refused.
        for (int i = 1; i <= Book2Player.SpellCount; i++)
        {
            var go = new GameObject("spell");
            go.SetActive(false);
            var spell = go.AddComponent<IceArrowSpell>();
            spell.className = "Spell" + i;
            Assert.Equal(i < Book2Player.SpellCount, player.AddSpell(spell));
        }
        var ring = Item.Find("WisdomRing");
        player.EquipItem(ring);
        // The ring goes to the ring slot and the weapon slot stays empty.
        Assert.Equal((ring, null), (player.GetEquippedItem(PlayerItemSlot.Ring), player.GetEquippedItem(PlayerItemSlot.Weapon)));
    }

    [Fact]
    public void GoldAndXPRaiseTheirEventsOnChange()
    {
        var player = Save.Current.Player;
        int gold = 0, xp = 0;
        player.GoldChanged += (s, e) => gold++;
        player.XPChanged += (s, e) => xp++;
        player.Gold = 30;
        player.Gold = 30;
        player.XP = 5;
        // Setting gold to the value it already has raises no second event.
        Assert.Equal((30, 5, 1, 1), (player.Gold, player.XP, gold, xp));
    }

    [Fact]
    public void DungeonTablesClampAndAverage()
    {
        var goblins = Book2Tables.Dungeons[1];
        // Dungeon levels 1, 4 and 9 map to entries 0, 1 and 3 of the goblin table.
        Assert.Equal(new[] { 0, 1, 3 }, new[] { 1, 4, 9 }.Select(level => goblins.GetDungeonForLevel(level)));
        Assert.Equal(175f, Book2Tables.Dungeons[0].Levels[0].CalculateAveragePower());
    }

    [Fact]
    public void MirrorBattleFightsTheHerosArmy()
    {
        AchievementManager.reported.Clear();
        Save.Current.Player.AddCreatures(CreatureMetadata.Find("Wulf"), 3);
        var battle = new GameObject("mirror").AddComponent<MirrorProbe>();
        // Three Wulfs at 20 each give the 60 of the hero's army.
        Assert.Equal((60f, false), (battle.power, battle.prompts));
        battle.ProcessNotification(Json("{'win':false}"));
        Assert.Equal((false, 0), (battle.won, AchievementManager.reported.Count));
        battle.ProcessNotification(Json("{'win':true}"));
        // A loss reports nothing; a win reports trickster exactly once.
        Assert.Equal((true, "trickster"), (battle.won, AchievementManager.reported.Single()));
    }

    [Fact]
    public void ProductsManagerStartsBook2AndLoadsLevels()
    {
        ProductsManager.CurrentProductId = 0;
        ProductsManager.Initialize();
        // Initialize switches an id of 0 to book 2's id of 1.
        Assert.Equal(1, ProductsManager.CurrentProductId);
        ProductsManager.LoadLevel("mainmenu");
        Assert.Equal("mainmenu", Application.loadedLevelName);
    }

    [Fact]
    public void SaveRoundTripsThroughItsFile()
    {
        var save = Save.Current;
        var player = Book2Player.Current;
        var sword = Item.Find("Sword");
        var iceArrow = Spell.Find("Wizard.IceArrow");
        player.Gold = 50;
        player.XP = 300;
        // XP of 300 is enough for one level, so the reload should find level 2 and 3 skill points.
        player.LevelUp(3);
        player.AddCreatures(CreatureMetadata.Find("Wulf"), 4);
        player.Items.Add(new PlayerItem { Item = sword, IsNew = true });
        player.Items.Add(new PlayerItem { Item = sword });
        player.EquipItem(sword);
        player.AddSpell(iceArrow);
        player.AttributeBonuses[PlayerAttribute.Wisdom] = 2;
        player.Skills.Add("IceCold");
        player.HasGodBlessing = true;
        save.Progress.difficulty = 2;
        save.Progress.completedTutorials.Add("items");
        save.Store();
        // Clearing the save and resetting the difficulty means every asserted value must come back
        // from the file.
        save.FromElementary(null);
        save.Progress.InitializeDifficulty(1);
        save.FromElementary(SaveManager.current.Load("book2"));
        Assert.Equal((50, 300, 2, 3, true, 2), (player.Gold, player.XP, player.Level, player.AvailableSkillPoints, player.HasGodBlessing, save.Progress.difficulty));
        Assert.Equal(("Wulf", 4), (player.GetEquippedArmy(0).Creature.className, player.GetEquippedArmy(0).Count));
        // The first sword was added as new and the second was not; both flags must survive the
        // file.
        Assert.Equal((sword, true, false), (player.Items[0].Item, player.Items[0].IsNew, player.Items[1].IsNew));
        Assert.Equal((sword, iceArrow, 2), (player.GetEquippedItem(PlayerItemSlot.Weapon), player.Spells[0].Spell, player.AttributeBonuses[PlayerAttribute.Wisdom]));
        Assert.Equal(new[] { "IceCold" }, player.Skills);
        Assert.Equal(new[] { "items" }, save.Progress.completedTutorials);
    }

    [Theory]
    [InlineData(4, true)]
    [InlineData(5, false)]
    public void FreeSlotDecidesJoiningAndTrickster(int kinds, bool free)
    {
        AchievementManager.reported.Clear();
        var player = Save.Current.Player;
        for (int i = 0; i < kinds; i++)
        {
            player.AddCreatures(new GameObject("kind").AddComponent<CreatureMetadata>(), 1);
        }
        new GameObject("mirror").AddComponent<MirrorBattleEvent>().ProcessNotification(Json("{'win':true}"));
        Assert.Equal(free, AchievementManager.reported.Contains("trickster"));
        // The hero has five slots. With 4 kinds one slot is free, so trickster is reported and the
        // peons can join. With 5 kinds neither happens.
        Assert.Equal(free, player.AddCreatures(CreatureMetadata.Find("Peon"), 1));
        Assert.True(player.AddCreatures(player.GetEquippedArmy(0).Creature, 2));
        // A creature already in slot 0 always joins its own slot, so 1 + 2 = 3.
        Assert.Equal(3, player.GetEquippedArmy(0).Count);
    }

    [Theory]
    [InlineData(0, 200)]
    [InlineData(15, 1300)]
    public void LeadershipClampsTheLevelToTheTable(int level, int leadership)
    {
        Save.Current.FromElementary(Json("{'player':{'level':" + level + "}}"));
        // Level 0 is held at the table's first row, giving 200 leadership, and level 15 at its
        // last row, giving 1300.
        Assert.Equal(leadership, Save.Current.Player.GetAttributeValue(PlayerAttribute.Leadership));
    }
}
