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

        Creature("Peon", 10, 12);
        Creature("ArcherVagabond", 15, 10);
        Creature("Wulf", 20, 18);

        var iceArrow = Spell<IceArrowSpell>("Wizard.IceArrow", 2);
        iceArrow.minDamageFactor = 0.1f;
        iceArrow.maxDamageFactor = 0.2f;
        iceArrow.wisdomBonus = 0.1f;
    }

    static Creature Creature(string className, int leadership, int hitPoints)
    {
        var creature = Make.Add<Creature>(className);
        creature.metadata = creature.gameObject.AddComponent<CreatureMetadata>();
        creature.metadata.className = className;
        creature.metadata.leadership = leadership;
        creature.attributes = new CreatureAttributes { maxHitPoints = hitPoints, initiative = 5, effectiveSpeed = 3 };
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
