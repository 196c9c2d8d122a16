/*
 * Registers the prefabs for six plain creatures, the Jinn, the Frozen effect and six wizard spells
 * in Host.resources, each under its class name. Creature and Spell build the part every prefab
 * shares and return it, so the caller can set that kind's own fields afterwards. A second call
 * returns at the first check and builds nothing.
 */
using Braveland.Book2;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The creature and spell prefabs that Resources.Load finds by class name.
    /// </summary>
    public static void Assets()
    {
        // Peon is the first key written below, so finding it means an earlier call already built
        // everything; Build calls this for every level.
        if (Host.resources.ContainsKey("Peon"))
        {
            return;
        }

        Creature("Peon", 10, 12, 1, 2);
        Creature("ArcherVagabond", 15, 10, 2, 3);
        Creature("Wulf", 20, 18, 2, 4);
        // Six kinds of units in all, so that joins on the world map can overflow the five army slots.
        Creature("Bandit", 5, 5, 1, 2);
        Creature("Ghost", 5, 5, 1, 2);
        Creature("Scout", 5, 5, 1, 2);

        // The Jinn gets one extra component on top of the common creature setup; the summon spell
        // below looks it up by name.
        Creature("Jinn", 25, 30, 3, 5).gameObject.AddComponent<JinnFakeCreature>();

        // Frozen is built before the ice arrow because the arrow's effect field points at it; it
        // lowers initiative by 3, and its ice block sprite is made a prefab of its own.
        var frozen = Make.Add<CreatureStackEffectBuilder>("Frozen");
        frozen.indication = CreatureStackEffectIndication.Negative;
        frozen.initiative = -3;
        frozen.visual = Make.Prefab(Make.Sprite<PPSprite>("ice", null, null, "ice_block")).gameObject.AddComponent<CreatureStackEffectVisual>();
        Host.resources["Frozen"] = Make.Prefab(frozen).gameObject;

        var iceArrow = Spell<IceArrowSpell>("Wizard.IceArrow", 2);
        iceArrow.minDamageFactor = 0.1f;
        iceArrow.maxDamageFactor = 0.2f;
        iceArrow.wisdomBonus = 0.1f;
        iceArrow.effect = frozen;
        var iceArrowUp = Spell<IceArrowSpell>("Wizard.IceArrow.Up", 2);
        // The chained assignment puts both ends of the damage range at 0.3; no wisdom bonus or
        // effect is set for this variant.
        iceArrowUp.minDamageFactor = iceArrowUp.maxDamageFactor = 0.3f;

        var fireRain = Spell<FireRainSpell>("Wizard.FireRain", 3);
        fireRain.minDamageFactor = 0.05f;
        fireRain.maxDamageFactor = 0.1f;
        fireRain.wisdomBonus = 0.1f;
        var heal = Spell<HealSpell>("Wizard.Heal", 2);
        heal.minHealFactor = 0.1f;
        heal.maxHealFactor = 0.2f;
        heal.wisdomBonus = 0.1f;
        Spell<DispellSpell>("Wizard.Dispell", 1);

        var iceTrap = Spell<SpawnTrapSpell>("Wizard.IceTrap", 3);
        iceTrap.minDamageFactor = 0.05f;
        iceTrap.maxDamageFactor = 0.1f;
        iceTrap.wisdomBonus = 0.1f;
        iceTrap.trapPrototype = Make.Add<Trap>("IceTrap");
        Make.Fader(iceTrap.trapPrototype.gameObject, null, 1f, Make.Sprite<PPSprite>("sprite", iceTrap.trapPrototype.transform, null, "ice_trap"));
        // The trap prototype is deactivated before it becomes a prefab.
        iceTrap.trapPrototype.gameObject.SetActive(false);
        Make.Prefab(iceTrap.trapPrototype);

        var summon = Spell<SummonCreatureSpell>("Wizard.SummonJinn", 4);
        // This lookup finds the Jinn registered earlier in this method, so it has to stay after
        // the Creature call for Jinn.
        summon.creature = Resources.Load<Creature>("Jinn");
        summon.minFactor = 0.5f;
        summon.maxFactor = 0.6f;
        summon.summonLimit = 2;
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
        // Every creature shares initiative 5, speed 3 and defense factor 5; only leadership, hit
        // points and damage differ from call to call.
        creature.attributes = new CreatureAttributes { maxHitPoints = hitPoints, initiative = 5, effectiveSpeed = 3, defenseFactor = 5f };
        var bundle = new PPSpriteBundle().Add("idle", 8, 10f, 64, 64).Add("damaged", 4, 12f, 64, 64).Add("dead", 6, 12f, 64, 64);
        creature.sprite = Make.Sprite<PPSprite>("sprite", creature.transform, bundle, "idle");
        creature.opacityController = Make.Fader(creature.gameObject, null, 1f, creature.sprite);
        // The range comes straight from the arguments: Wulf, for example, deals physical damage
        // from 2 to 4.
        creature.gameObject.AddComponent<ActionBase>().damage = new ActionDamage { type = ActionDamageType.Physical, minValue = minDamage, maxValue = maxDamage };
        Host.resources[className] = Make.Prefab(creature).gameObject;
        return creature;
    }

    static T Spell<T>(string className, int rageCost) where T : Spell
    {
        var spell = Make.Add<T>(className);
        spell.className = className;
        spell.rageCost = rageCost;
        // The mana animation counts down by the cost: IceTrap, with a cost of 3, gets a delta of
        // -3.
        spell.gameObject.AddComponent<ManaCounterAnimation>().delta = -rageCost;
        Host.resources[className] = Make.Prefab(spell).gameObject;
        return spell;
    }
}
