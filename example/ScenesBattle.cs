/*
 * Builds the battle level. It teaches the hero six spells and sets the dungeon's enemy army and
 * leadership range. It then creates the battle scene: cameras, a grid of tile buttons, two player
 * stacks, enemy slots in the last column, a jungle trap, and prototypes for stack indications, hit
 * animations and damage numbers. Tiles, stacks, slots and the trap all get their places from Hex.
 * SpellBar ties the two kinds of buttons together: OnSpell stores a slot index, and OnTile casts
 * the stored spell on the tapped tile.
 */
using System.Reflection;
using Braveland.Book2;
using Braveland.GameData;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// A hex field with the hero's stacks on the left and the dungeon's enemy slots on the right.
    /// </summary>
    public static void Battle()
    {
        // The hero has learned the Book2 spells; the spell buttons pick them by slot.
        foreach (var spell in new[] { "Wizard.IceArrow", "Wizard.FireRain", "Wizard.Heal", "Wizard.Dispell", "Wizard.IceTrap", "Wizard.SummonJinn" })
        {
            // The type is qualified with global:: because Scenes declares its own Spell method,
            // which would otherwise hide the Spell type inside this class.
            Save.Current.Player.AddSpell(global::Spell.Find(spell));
        }

        // Build runs Assets first, so the metadata for Wulf and Peon already exists when Find
        // looks them up.
        DungeonSession.enemyArmy = new[] { CreatureMetadata.Find("Wulf"), CreatureMetadata.Find("Peon") };
        DungeonSession.minLeadership = 60;
        DungeonSession.maxLeadership = 100;

        var scene = Make.Add<BattleScene>("BattleScene");
        scene.worldCamera = Make.Camera("worldCamera", 320f);
        scene.uiCamera = Make.Camera("uiCamera", 384f);
        // The field's origin at (-280, 150) is the same point Hex(0) returns for the first tile.
        scene.field = Make.Add<BattleField>("field", null, -280f, 150f, BattleMapLayers.Tiles);
        scene.field.size = new Vector2(560f, 300f);
        scene.gameObject.AddComponent<SpellBar>();
        for (var i = 0; i < 6; ++i)
        {
            // Six spell buttons 40 apart, from y 250 down to 50, each sending OnSpell to the scene
            // object that holds SpellBar, with its loop index as the button's index.
            Make.Button<PPButtonBase>("spell" + i, null, -420f, 250f - i * 40f, scene.gameObject, "OnSpell").index = i;
        }

        for (var i = 0; i < Utilities.FieldWidth * Utilities.FieldHeight; ++i)
        {
            var tile = Make.Button<PPButtonBase>("tile" + i, scene.field.transform, 0f, 0f, scene.gameObject, "OnTile").gameObject.AddComponent<FieldTile>();
            // Setting the world position after parenting places the tile at the Hex point
            // regardless of the field's own offset.
            tile.transform.position = Hex(i);
            // Column and row recover the cell from the index: with a width of 8, tile 19 would be
            // column 3, row 2.
            tile.column = i % Utilities.FieldWidth;
            tile.row = i / Utilities.FieldWidth;
        }

        // The player's two stacks: 12 Peons on tile 8 and 6 archers on tile 24.
        Stack("Peon", 12, 8);
        Stack("ArcherVagabond", 6, 24);
        for (var row = 0; row < Utilities.FieldHeight; ++row)
        {
            var slot = Make.Add<DungeonEnemySlot>("slot" + row);
            slot.slotNumber = row;
            // Each enemy slot sits on the last tile of its row, at index row × width + width − 1.
            slot.transform.position = Hex(row * Utilities.FieldWidth + Utilities.FieldWidth - 1);
        }

        var trap = Make.Add<JungleTrap>("JungleTrap");
        trap.transform.position = Hex(19);
        trap.damage = new ActionDamage { type = ActionDamageType.Physical, minValue = 10, maxValue = 15 };
        // Frozen is found by the name Assets registered it under; successPercent is 50.
        trap.effect = new ActionEffect { effect = Resources.Load<CreatureStackEffectBuilder>("Frozen"), successPercent = 50 };
        // JungleTrap keeps these fields private, so Set writes them by field name.
        Set(trap, "_coverSprite", Make.Sprite<PPSprite>("cover", trap.transform, null, "jungle_cover"));
        var trapSprite = Make.Sprite<PPSprite>("trap", trap.transform, null, "trap_open");
        // The open trap sprite starts fully transparent.
        trapSprite.opacity = 0f;
        Set(trap, "_trapSprite", trapSprite);
        Set(trap, "_trapSpriteClosed", "trap_closed");
        var particles = trap.gameObject.AddComponent<ParticleReference>();
        particles.duration = 1f;
        Set(trap, "_particleEffect", particles);

        // One bar bundle is shared by the hit animation's three pieces and the health bar's two
        // pieces.
        var bars = new PPSpriteBundle().Add("bar", 1, 0f, 40, 6);
        scene.creatureStackIndicationPrototype = Indication(bars);
        var hit = Make.Add<CreatureHitAnimation>("hitAnimation");
        hit.top = Make.Sprite<PPCroppedSprite>("top", hit.transform, bars, "bar");
        hit.middle = Make.Sprite<PPCroppedSprite>("middle", hit.transform, bars, "bar");
        hit.bottom = Make.Sprite<PPCroppedSprite>("bottom", hit.transform, bars, "bar");
        hit.scaler = hit.transform;
        // The hit animation starts at opacity 0, and one fader controls all three bar pieces
        // together.
        hit.opacity = Make.Fader(hit.gameObject, null, 0f, hit.top, hit.middle, hit.bottom);
        scene.hitAnimationPrototype = Make.Prefab(hit);
        scene.damageNumberPrototype = Make.Prefab(Make.Text("damageNumber", null));

        scene.rageButton = Make.Add<RageButton>("rageButton", null, 420f, -300f, BattleMapLayers.UI);
        scene.rageButton.text = Make.Text("mana", scene.rageButton.transform);
        Make.Button<PPButtonBase>("nextRound", null, 420f, 300f, scene.gameObject, "NextRound");
    }

    /// <summary>
    /// Tile i's place: axial rows, each half a tile further right than the one above.
    /// </summary>
    static Vector3 Hex(int i)
    {
        // Each row shifts right by half a tile: x = (column + row × 0.5) × 70 − 280 and y = 150 −
        // row × 60. With width 8, tile 19 (column 3, row 2) lands at x = (3 + 1) × 70 − 280 = 0
        // and y = 30.
        return new Vector3((i % Utilities.FieldWidth + i / Utilities.FieldWidth * 0.5f) * 70f - 280f, 150f - i / Utilities.FieldWidth * 60f, BattleMapLayers.Tiles);
    }

    /// <summary>
    /// A creature placed on tile i with a builder that makes it a stack of count.
    /// </summary>
    static void Stack(string name, int count, int i)
    {
        // The loaded creature prefab is instantiated at the tile's place, renamed to the plain
        // class name, and given a builder holding its count.
        var creature = (Creature)Object.Instantiate(Resources.Load<Creature>(name), Hex(i), Quaternion.identity);
        creature.name = name;
        creature.gameObject.AddComponent<CreatureStackBuilder>().count = count;
    }

    /// <summary>
    /// A private serialized field, as the scene file sets it.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        // GetField searches the runtime type of target, so a field declared private on a base
        // class is not found by this lookup.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static GameObject Indication(PPSpriteBundle bars)
    {
        // Count text and boss marker sit at y -35, the health bar at -45, the effect at 40, the
        // order label at 25 and the damage indicator at 55; boss marker, health bar, damage
        // indicator and help start at opacity 0.
        var indication = Make.Add<CreatureStackIndication>("indication");
        var t = indication.transform;
        indication.creatureCountText = Make.Text("count", t, "", 0f, -35f);
        indication.creatureCountOpacity = Make.Fader(indication.creatureCountText.gameObject, null, 1f, indication.creatureCountText);
        var boss = Make.Sprite<PPSprite>("boss", t, null, "boss", 0f, -35f);
        indication.bossOpacity = Make.Fader(boss.gameObject, null, 0f, boss);
        indication.background = Make.Sprite<PPSprite>("background", t, null, "fight_units_blue", 15f, -35f);
        indication.effect = Make.Sprite<PPSprite>("effect", t, null, null, 0f, 40f);
        var health = indication.healthBar = Make.Add<CreatureHealthBar>("healthBar", t, 0f, -45f);
        health.top = Make.Sprite<PPCroppedSprite>("top", health.transform, bars, "bar");
        health.bottom = Make.Sprite<PPCroppedSprite>("bottom", health.transform, bars, "bar");
        health.opacity = Make.Fader(health.gameObject, null, 0f, health.top, health.bottom);
        var damage = indication.damageIndicator = Make.Add<CreatureDamageIndicator>("damageIndicator", t, 0f, 55f);
        damage.value = Make.Text("value", damage.transform);
        damage.icon = Make.Object("icon", damage.transform).transform;
        damage.fade = Make.Sprite<PPSprite>("fade", damage.transform, null, "fade");
        damage.opacityController = Make.Fader(damage.gameObject, null, 0f, damage.value, damage.fade);
        indication.order = Make.Add<PPTextLabel>("order", t, 0f, 25f);
        indication.helpVisual = Make.Fader(Make.Object("help", t), null, 0f);
        indication.helpButton = Make.Button<PPButtonBase>("helpButton", indication.helpVisual.transform);
        return Make.Prefab(indication).gameObject;
    }
}

/// <summary>
/// The battle UI's part in the example: a spell button picks one of the hero's spells, a tile
/// button casts it there.
/// </summary>
public class SpellBar : MonoBehaviour
{
    /// <summary>
    /// Index of the chosen spell slot; it is 0 until a spell button is tapped, so a tile tap before
    /// that uses slot 0.
    /// </summary>
    int _spell;

    void OnSpell(PPButtonBase button)
    {
        _spell = button.Index;
    }

    void OnTile(PPButtonBase button)
    {
        // Perform returns whether the cast went through, and the log prints the spell's class name
        // with cast or refused.
        var spell = BattleScene.current.userPlayer.availableSpells[_spell];
        Debug.Log(spell.className + (spell.Perform(button.GetComponent<FieldTile>()) ? " cast" : " refused"));
    }
}
