using Braveland.Book2;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The creature and spell prefabs that Resources.Load finds by class name.
    /// </summary>
    public static void Assets()
    {
        if (Host.resources.ContainsKey("Peon"))
        {
            return;
        }

        Creature("Peon", 10, 12, 1, 2);
        Creature("ArcherVagabond", 15, 10, 2, 3);
        Creature("Wulf", 20, 18, 2, 4);

        var iceArrow = Spell<IceArrowSpell>("Wizard.IceArrow", 2);
        iceArrow.minDamageFactor = 0.1f;
        iceArrow.maxDamageFactor = 0.2f;
        iceArrow.wisdomBonus = 0.1f;
    }

    /// <summary>
    /// A creature with its sprite (idle, damaged, dead) and a physical default action.
    /// </summary>
    static Creature Creature(string className, int leadership, int hitPoints, int minDamage, int maxDamage)
    {
        var creature = Make.Add<Creature>(className);
        creature.metadata = creature.gameObject.AddComponent<CreatureMetadata>();
        creature.metadata.className = className;
        creature.metadata.leadership = leadership;
        creature.attributes = new CreatureAttributes { maxHitPoints = hitPoints, initiative = 5, effectiveSpeed = 3, defenseFactor = 5f };
        var bundle = new PPSpriteBundle().Add("idle", 8, 10f, 64, 64).Add("damaged", 4, 12f, 64, 64).Add("dead", 6, 12f, 64, 64);
        creature.sprite = Make.Sprite<PPSprite>("sprite", creature.transform, bundle, "idle");
        creature.opacityController = Make.Fader(creature.gameObject, null, 1f, creature.sprite);
        creature.gameObject.AddComponent<ActionBase>().damage = new ActionDamage { type = ActionDamageType.Physical, minValue = minDamage, maxValue = maxDamage };
        Host.resources[className] = Make.Prefab(creature).gameObject;
        return creature;
    }

    static T Spell<T>(string className, int rageCost) where T : Spell
    {
        var spell = Make.Add<T>(className);
        spell.className = className;
        spell.rageCost = rageCost;
        Host.resources[className] = Make.Prefab(spell).gameObject;
        return spell;
    }
}
