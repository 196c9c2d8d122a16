/*
 * Represents one battlefield stack of identical creatures. The stack is a count plus the hit
 * points of its top creature, and all others are at full health. Attributes are the creature's
 * base values changed by the effects list, cached in _attributes and rebuilt while marked dirty.
 * Initialize must run first: it records start count and owner, sets full hit points and creates
 * the indication object. Most display methods use that object. Damage is computed through the
 * static helpers, with attacker effects and then defender effects, a random roll and a possible
 * critical. TakeActionDamage then applies the result, updates the count and indication, and kills
 * the stack through Die when health runs out. Control can move to another player through
 * SetEffectivePlayer, which moves the stack between the players' army lists.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using LitJson;
using System;

public class CreatureStack : FieldObject, IBattleSceneActor
{
    /// <summary>
    /// Any entry under this key in perActionData makes CheckRetaliate refuse for the rest of the
    /// current action.
    /// </summary>
    public const string DontRetaliateKey = "DontRetaliate";

    public int count;
    private bool initialized;
    /// <summary>
    /// Retaliations since the last StartNewTurn; above 0 blocks further ones unless the
    /// alwaysRetaliate attribute is set.
    /// </summary>
    private int _retaliated;
    private bool _isDirty;
    private CreatureAttributes _attributes;
    private Dictionary<string, object> _scriptData;
    /// <summary>
    /// Effect whose visual is running, the visual object, and the cookie StartVisualization
    /// returned; the cookie is passed back to StopVisualization.
    /// </summary>
    private CreatureStackEffect _currentVisualEffect;
    private object _currentVisualCookie;
    private CreatureStackEffectVisual _currentVisual;
    private int _lastRoundDamaged;
    private Dictionary<string, object> _perActionData;
    private int _perActionDataNumber;
    /// <summary>
    /// Null while the stack fights for startPlayer; set only when another player has taken control.
    /// </summary>
    private BattlePlayer _effectivePlayer;

    public int startCount { get; private set; }
    public int? originalIndex { get; set; }
    public bool isSummoned { get; set; }
    public float randomSort { get; set; }
    public BattlePlayer startPlayer { get; private set; }
    /// <summary>
    /// Hit points of the top creature only. TakeHealing treats any excess over maxHitPoints as
    /// surplus and carries it through.
    /// </summary>
    public int hitPoints { get; set; }
    public Creature creature { get; set; }
    public CreatureStackIndicationType indicationType { get; set; }
    public bool showHealthBar { get; set; }
    public bool hasFinishedTurn { get; set; }
    public bool isWaiting { get; set; }
    public bool isDead { get; set; }
    public int actionPointsSpent { get; set; }
    public int speedPointsSpent { get; set; }
    public CreatureStackIndication indication { get; set; }
    public List<CreatureStackEffect> effects { get; set; }

    int IBattleSceneActor.initiative
    {
        get { return GetEffectiveAttributes().initiative; }
    }

    float IBattleSceneActor.order
    {
        get { return randomSort; }
    }

    int IBattleSceneActor.extraOrder
    {
        get { return 0; }
    }

    BattleSceneActorType IBattleSceneActor.type
    {
        get { return BattleSceneActorType.Creature; }
    }

    bool IBattleSceneActor.expired
    {
        get { return isDead; }
    }

    public BattlePlayer player
    {
        get
        {
            // Uses Unity object truthiness, so a destroyed effective player also falls back to
            // startPlayer.
            return _effectivePlayer ? _effectivePlayer : startPlayer;
        }
    }

    public override FieldObjectType type
    {
        get
        {
            return FieldObjectType.Creature;
        }
    }

    public Dictionary<string, object> scriptData
    {
        get { return _scriptData ?? (_scriptData = new Dictionary<string, object>()); }
    }

    public Dictionary<string, object> perActionData
    {
        get
        {
            if (_perActionData == null)
            {
                // The first access records the current action number. A later access under a new
                // action number empties the dictionary, so values live for one action only.
                _perActionDataNumber = BattleScene.current.actionNumber;
                return _perActionData = new Dictionary<string, object>();
            }

            if (_perActionDataNumber != BattleScene.current.actionNumber)
            {
                _perActionDataNumber = BattleScene.current.actionNumber;
                _perActionData.Clear();
            }

            return _perActionData;
        }
    }

    public override bool isPassable
    {
        get
        {
            // Only dead stacks can be moved through.
            return isDead;
        }
    }

    /// <summary>
    /// Attacker hits in consecutive rounds; see TakeActionDamage.
    /// </summary>
    public int consequentDamagesTaken { get; private set; }
    public int specialsAIDelay { get; set; }

    public CreatureStack()
        : base()
    {
        indicationType = CreatureStackIndicationType.Count;
    }

    public int power
    {
        get
        {
            return count * creature.metadata.leadership;
        }
    }

    public float totalHitPoints
    {
        get
        {
            // Full creatures plus the top one. With count 5, max 10 and hitPoints 4, the total is
            // 4 * 10 + 4 = 44. A count of 0 gives -max + hitPoints.
            return (count - 1) * GetEffectiveAttributes().maxHitPoints + hitPoints;
        }
    }

    public bool hasEffects
    {
        get
        {
            return effects != null && effects.Count > 0;
        }
    }

    public void Initialize(BattlePlayer player)
    {
        // Repeated calls do nothing, so startCount and startPlayer hold their first values.
        if (initialized)
        {
            return;
        }

        initialized = true;
        startCount = count;
        startPlayer = player;

        // The integer Range excludes the upper bound, so this is 0 or 1.
        specialsAIDelay = UnityEngine.Random.Range(0, 2);

        if (creature == null)
        {
            creature = GetComponentInChildren<Creature>();
        }

        if (creature != null)
        {
            creature.Initialize(this);
            creature.LookDefault();
            creature.SetIdle();
            // Starts the top creature at full effective hit points, so any effects already listed
            // are included.
            hitPoints = GetEffectiveAttributes().maxHitPoints;
        }

        var indicationGO = (GameObject)Instantiate(BattleScene.current.creatureStackIndicationPrototype);
        var myTransform = transform;
        var indicationPos = transform.position;
        // The indication sits one z unit below the stack and is parented to it, so it follows the
        // stack.
        indicationPos.z -= 1f;
        var indicationTransform = indicationGO.transform;
        indicationTransform.position = indicationPos;
        indicationTransform.parent = myTransform;
        indication = indicationGO.GetComponent<CreatureStackIndication>();
        indication.SetRightSide(this.player.onRightSide);
        indication.SetCreatureInfo(this);
        indication.SetEffect(CreatureStackEffectIndication.None);

        indication.creatureCountOpacity.opacity =
            (indicationType == CreatureStackIndicationType.Count ? 1f : 0f);
        indication.bossOpacity.opacity =
            (indicationType == CreatureStackIndicationType.Boss ? 1f : 0f);
        indication.healthBar.opacity.opacity =
            (showHealthBar ? 1f : 0f);
    }

    public void SetPosition(Vector2 position)
    {
        // Only x and y come from the argument; the creature's own z is taken from the field's
        // depth for that y.
        var transform = base.transform;
        var pos = transform.position;
        pos.x = position.x;
        pos.y = position.y;
        transform.position = pos;

        creature.SetZ(BattleScene.current.field.GetZForY(pos.y));
    }

    public void SetAttributesDirty()
    {
        _isDirty = true;
    }

    public CreatureAttributes GetEffectiveAttributes()
    {
        // The first call allocates the cache and forces a build.
        if (_attributes == null)
        {
            _attributes = new CreatureAttributes();
            _isDirty = true;
        }

        if (_isDirty)
        {
            // The rebuild copies the base attributes, then applies effects in list order, so later
            // effects see earlier effects' changes.
            _attributes.Assign(creature.attributes);

            if (effects != null)
            {
                for (var i = 0; i < effects.Count; ++i)
                {
                    effects[i].Affect(_attributes);
                }
            }
        }

        return _attributes;
    }

    /// <summary>
    /// Writes into the caller's attrs, using only effects whose type flags overlap types; the
    /// cached attributes are untouched.
    /// </summary>
    public void ApplyEffectsToAttributes(CreatureAttributes attrs, CreatureStackEffectType types)
    {
        if (effects == null)
        {
            return;
        }

        for (var i = 0; i < effects.Count; ++i)
        {
            if ((effects[i].type & types) != 0)
            {
                effects[i].Affect(attrs);
            }
        }
    }

    public int GetActionPoints()
    {
        // Effective speed minus points spent, never below 0: speed 6 with 4 spent gives 2. A
        // finished turn gives 0.
        return hasFinishedTurn ? 0 : Mathf.Max(0, GetEffectiveAttributes().effectiveSpeed - actionPointsSpent);
    }

    public void RefreshEffectIndication()
    {
        var indicationState = CreatureStackEffectIndication.None;
        CreatureStackEffectVisual effectVisual = null;
        CreatureStackEffect visualizedEffect = null;

        if (effects != null)
        {
            // Scans from the newest effect back. The first non-None indication is taken; a
            // different one later turns it into Both and ends the scan.
            for (var i = effects.Count - 1; i >= 0; --i)
            {
                var effect = effects[i];

                var effectIndication = effect.GetIndication();
                if (effectIndication != CreatureStackEffectIndication.None)
                {
                    if (indicationState == CreatureStackEffectIndication.None)
                    {
                        indicationState = effectIndication;
                    }
                    else if (indicationState != CreatureStackEffectIndication.Both && indicationState != effectIndication)
                    {
                        indicationState = CreatureStackEffectIndication.Both;
                        break;
                    }
                }
            }

            // The newest effect with a visualization wins; older ones are not shown.
            for (var i = effects.Count - 1; i >= 0; --i)
            {
                effectVisual = effects[i].GetVisualization();
                if (effectVisual != null)
                {
                    visualizedEffect = effects[i];
                    break;
                }
            }
        }

        indication.SetEffect(indicationState);

        // The visual is swapped only when the winning effect changes. The old one is stopped with
        // its own cookie before the new one starts, and the cookie is kept for the later stop.
        if (_currentVisualEffect != visualizedEffect)
        {
            if (_currentVisual != null)
            {
                _currentVisual.StopVisualization(_currentVisualCookie, this);
            }

            _currentVisualEffect = visualizedEffect;
            _currentVisual = effectVisual;
            _currentVisualCookie = effectVisual != null ? effectVisual.StartVisualization(this) : null;
        }
    }

    public void SetEffectivePlayer(BattlePlayer player)
    {
        // Passing startPlayer means return control, which is stored as null.
        if (player == startPlayer)
        {
            player = null;
        }

        if (player == _effectivePlayer)
        {
            return;
        }

        // The current owner is read before _effectivePlayer changes, so the stack is removed from
        // the old player's lists.
        var currentPlayer = this.player;
        var effPlayer = player ? player : startPlayer;

        // The stack joins the new player's list only if it was in the old one, so a stack already
        // out of aliveArmy stays out.
        if (currentPlayer.totalArmy.Remove(this))
        {
            effPlayer.totalArmy.Add(this);
        }

        if (currentPlayer.aliveArmy.Remove(this))
        {
            effPlayer.aliveArmy.Add(this);
        }

        _effectivePlayer = player;

        // The indication flips only when the two players are on different sides.
        if (currentPlayer.onRightSide != effPlayer.onRightSide)
        {
            indication.SetRightSide(effPlayer.onRightSide);
        }
    }

    public float CalculateThreat()
    {
        var action = creature.GetDefaultAction();

        if (action == null)
        {
            return 0f;
        }

        // State is refreshed before the average damage is read; a creature with no default action
        // counts as no threat.
        action.UpdateState();

        return action.GetAverageDamage();
    }

    public static DamageData CalculateDamageData(
        CreatureStack defender,
        CreatureStack attacker,
        ActionBase action,
        ActionDamage damage,
        float factor)
    {
        // With no attacker, the stack count defaults to 1.
        return CalculateDamageData(defender, attacker,
            attacker != null ? attacker.count : 1, action, damage.CreateDamageInput(factor));
    }

    public static DamageData CalculateDamageData(
        CreatureStack defender,
        CreatureStack attacker,
        int attackerCount,
        ActionBase action,
        DamageInput input)
    {
        // A null defender leaves the defense factor at 1.
        var defFactor = 1f;
        if (defender != null)
        {
            var attrs = defender.GetEffectiveAttributes();

            var def = 0;
            // Damage types other than Physical and Magical use defense 0 and so factor 1.
            if (input.type == ActionDamageType.Physical)
            {
                def = attrs.physicalDefense;
            }
            else if (input.type == ActionDamageType.Magical)
            {
                def = attrs.magicalDefense;
            }

            if (def < 0)
            {
                def = 0;
            }

            // Each defense point removes defenseFactor percent, down to a floor of 25%. Defense 10
            // with factor 3 gives 0.7; defense 40 gives -0.2, raised to 0.25.
            defFactor = Mathf.Max(0.25f, 1f - def * attrs.defenseFactor / 100f);
        }

        var attFactor = 1f;
        var count = 1;
        if (attacker != null)
        {
            // A real attacker's count replaces attackerCount, so that parameter matters only when
            // attacker is null.
            count = attacker.count;
            attFactor = attacker.GetEffectiveAttributes().damageFactor;
        }
        else
        {
            count = attackerCount;
        }

        var result = new DamageData();
        result.hasDamage = true;
        // Multiplies per-creature damage by count and every factor. Input min 2, count 10,
        // defFactor 0.7, factors 1: 2 * 10 * 0.7 = 14.
        result.minValue = input.minValue * count * defFactor * attFactor * input.damageFactor;
        result.maxValue = input.maxValue * count * defFactor * attFactor * input.damageFactor;

        return result;
    }

    public static DamageData CalculateDamageDataWithEffects(
        CreatureStack defender,
        CreatureStack attacker,
        int attackerCount,
        ActionBase action,
        DamageInput input)
    {
        // The attacker's effects adjust the input before the defender's, so defender effects see
        // the boosted input. The defender must be non-null here.
        if (attacker != null && attacker.effects != null)
        {
            for (var i = 0; i < attacker.effects.Count; ++i)
            {
                attacker.effects[i].AffectDealtDamage(action, defender, ref input);
            }
        }

        if (defender.effects != null)
        {
            for (var i = 0; i < defender.effects.Count; ++i)
            {
                defender.effects[i].AffectTakenDamage(attacker, action, ref input);
            }
        }

        // Effects can cancel damage by setting the type to None; a default DamageData has
        // hasDamage false.
        if (input.type == ActionDamageType.None)
        {
            return new DamageData();
        }

        return CalculateDamageData(defender, attacker, attackerCount, action, input);
    }

    public static int ProcessDamageValueEffects(
        int value,
        CreatureStack defender,
        CreatureStack attacker,
        ActionBase action,
        bool critical)
    {
        // Same order as above, on the rolled integer: the attacker's effects first, then the
        // defender's.
        if (attacker != null && attacker.effects != null)
        {
            for (var i = 0; i < attacker.effects.Count; ++i)
            {
                attacker.effects[i].AffectDealtDamageValue(action, defender, critical, ref value);
            }
        }

        if (defender.effects != null)
        {
            for (var i = 0; i < defender.effects.Count; ++i)
            {
                defender.effects[i].AffectTakenDamageValue(attacker, action, critical, ref value);
            }
        }

        return value;
    }

    private int CalculateDamageValueWithEffects(
        CreatureStack attacker,
        int attackerCount,
        ActionBase action,
        DamageInput input,
        out bool critical)
    {
        var tempDamage = CalculateDamageDataWithEffects(this, attacker, attackerCount, action, input);
        if (!tempDamage.hasDamage)
        {
            critical = false;
            return 0;
        }

        var critMultiplier = 1f;

        critical = false;
        if (input.criticalAllowed && input.criticalPercent > 0)
        {
            // A chance of 100 or more always crits; otherwise it crits when the chance beats a
            // uniform 0..100 roll.
            if (input.criticalPercent >= 100 || input.criticalPercent > UnityEngine.Random.value * 100f)
            {
                critical = true;

                critMultiplier = Global.CriticalFactor;
            }
        }

        // Rolls uniformly between min and max, applies the critical factor and floors, with a
        // minimum of 1. With min 14, max 20 and roll 0.5, there is no crit and the result is 17.
        return Mathf.Max(1, Mathf.FloorToInt(Mathf.Lerp(tempDamage.minValue, tempDamage.maxValue, UnityEngine.Random.value) * critMultiplier));
    }

    public void TakeHealing(CreatureStack healer, ActionBase action, int value, CreatureStackHealing mode, AnimationSequence animationSequence)
    {
        if (healer != null)
        {
            // Healing is per creature in the healer's stack.
            value *= healer.count;
        }

        var creatureMaxHealth = GetEffectiveAttributes().maxHitPoints;
        // Hit points above the max are set aside so they neither count toward the healing caps nor
        // get lost.
        var surplusHealth = Mathf.Max(0, hitPoints - creatureMaxHealth);
        // Example: max 10, count 3, hitPoints 4 gives 24.
        var healingStackHealth = Mathf.Max(0, count - 1) * creatureMaxHealth + (hitPoints - surplusHealth);

        // Modes other than HitPointsOnly and Resurrect apply no cap.
        var newHealth = healingStackHealth + value;
        if (mode == CreatureStackHealing.HitPointsOnly)
        {
            // HitPointsOnly healing cannot restore lost creatures; Resurrect can, up to the
            // starting count.
            newHealth = Mathf.Min(newHealth, count * creatureMaxHealth);
        }
        else if (mode == CreatureStackHealing.Resurrect)
        {
            newHealth = Mathf.Min(newHealth, startCount * creatureMaxHealth);
        }

        // The healing actually applied after capping. Negative means the stack was already above
        // the cap, and nothing changes. Zero still goes on to show healing.
        value = newHealth - healingStackHealth;

        if (value < 0)
        {
            return;
        }

        var oldCount = count;

        // Rounds up to whole creatures. Healing 24 by 15 with HitPointsOnly caps at 30, so count =
        // 29 / 10 + 1 = 3 and hitPoints is 10. With Resurrect and startCount 5, the result is 39,
        // count 4 and hitPoints 9.
        count = (newHealth - 1) / creatureMaxHealth + 1;

        var oldHitPoints = hitPoints;
        hitPoints = newHealth - (count - 1) * creatureMaxHealth + surplusHealth;

        // A changed count uses the stack-healing display; otherwise only the hit-point change is
        // shown.
        if (count != oldCount)
        {
            BattleScene.current.ShowHealingStack(this, oldCount, count, value, animationSequence);
        }
        else
        {
            BattleScene.current.ShowHealing(this, oldHitPoints, hitPoints, animationSequence);
        }

        indication.SetCreatureInfo(this);
    }

    public int TakeActionDamage(CreatureStack attacker, ActionBase action, ActionDamage damage, float factor, AnimationSequence animationSequence)
    {
        return TakeActionDamage(attacker, attacker != null ? attacker.count : 1, action, damage, factor, animationSequence);
    }

    public int TakeActionDamage(CreatureStack attacker, int attackerCount, ActionBase action, ActionDamage damage, float factor, AnimationSequence animationSequence)
    {
        if (isDead)
        {
            return 0;
        }

        var input = damage.CreateDamageInput(factor);

        var attrs = GetEffectiveAttributes();

        // Health before the hit, used for the overkill clamp and the new count.
        var stackHealth = (count - 1) * attrs.maxHitPoints + hitPoints;

        var critical = false;
        var value = CalculateDamageValueWithEffects(attacker, attackerCount, action, input, out critical);

        // A cancelled or zero roll returns early, with no display and no on-damage effects.
        if (value <= 0)
        {
            return 0;
        }

        value = ProcessDamageValueEffects(value, this, attacker, action, critical);
        if (value <= 0)
        {
            return 0;
        }

        // Damage cannot exceed the remaining stack health, so an overkill reports only what was
        // actually lost.
        value = Mathf.Clamp(value, 1, stackHealth);

        // Only hits with an attacker count. If the last damage was more than one round ago, the
        // streak restarts at 1. Damage in round 3 then round 4 makes 2; the next in round 6 resets
        // it to 1.
        if (attacker)
        {
            var round = BattleScene.current.currentRound;
            if (_lastRoundDamaged + 1 < round)
            {
                consequentDamagesTaken = 1;
                _lastRoundDamaged = round;
            }
            else
            {
                ++consequentDamagesTaken;
                _lastRoundDamaged = round;
            }
        }

        var dieOnNormalDamage = true;
        // Scripts may change the value or clear the flag to kill the stack with health left.
        creature.RunTakeDamageScripts(animationSequence, attacker, action, action != null ? action.player : null, ref value, ref dieOnNormalDamage);

        // Subtracted after scripts; a script-raised value can push this to 0 or below and kill the
        // stack.
        stackHealth -= value;

        BattleScene.current.ShowDamageNumber(this, value, critical);
        BattleScene.current.OnCreatureDamageTaken(this, action, animationSequence);

        if (stackHealth > 0 && dieOnNormalDamage)
        {
            // Rounds up to whole creatures, capped at the old count. Health 24 (max 10) hit for 15
            // leaves 9: count = 8 / 10 + 1 = 1, hitPoints 9. The count changed, so the
            // damage-and-death display is used.
            var creatureCount = Mathf.Min((stackHealth - 1) / attrs.maxHitPoints + 1, count);
            var creatureHitPoints = stackHealth - (creatureCount - 1) * attrs.maxHitPoints;

            if (creatureCount != count)
            {
                BattleScene.current.ShowDamageAndDead(this, hitPoints, creatureHitPoints, count, creatureCount, critical, animationSequence);
            }
            else
            {
                BattleScene.current.ShowDamage(this, hitPoints, creatureHitPoints, critical, animationSequence);
            }

            count = creatureCount;
            hitPoints = creatureHitPoints;
            indication.SetCreatureInfo(this);

            var animation = creature.SetDamaged();
            // The sequence, when present, waits on the hurt animation.
            if (animationSequence != null)
            {
                animationSequence.Monitor(animation);
            }
        }
        else
        {
            Die(
                animationSequence,
                attacker != null ? attacker : null,
                action != null ? action.player : null);
        }

        // On-damage hooks get the final applied value and run whether or not the stack died.
        if (attacker != null && attacker.effects != null)
        {
            for (var i = 0; i < attacker.effects.Count; ++i)
            {
                attacker.effects[i].OnDamageDealt(action, this, value, critical, animationSequence);
            }
        }

        if (effects != null)
        {
            for (var i = 0; i < effects.Count; ++i)
            {
                effects[i].OnDamageTaken(attacker, action, value, critical, animationSequence);
            }
        }

        // The returned value includes script changes.
        return value;
    }

    public void Die(AnimationSequence animationSequence, CreatureStack killer, BattlePlayer killerPlayer)
    {
        // Clears state before notifying the scene, so listeners see a dead, empty stack.
        count = 0;
        hitPoints = 0;
        isDead = true;

        // Removes from the current controller's alive list, via the effective player.
        player.aliveArmy.Remove(this);
        BattleScene.current.SetCreatureDead(this);

        indication.creatureCountOpacity.opacity = 0f;
        indication.bossOpacity.opacity = 0f;
        indication.healthBar.opacity.opacity = 0f;

        var deadAnim = creature.SetDead();
        // With both a death animation and a sequence, death scripts wait until the animation
        // finishes; otherwise they run at once.
        if (deadAnim != null && animationSequence != null)
        {
            animationSequence.Monitor(deadAnim);
            animationSequence.Finished(deadAnim, (aSeq, a) => creature.RunDeathScripts(animationSequence, killer, killerPlayer));
        }
        else
        {
            creature.RunDeathScripts(animationSequence, killer, killerPlayer);
        }

        // The corpse goes into the tile's dead list and the tile is freed for living occupants.
        tile.AddDeadCreature(this);
        tile.creature = null;
    }

    public void StartNewTurn()
    {
        // Opens a new retaliation allowance for the turn.
        _retaliated = 0;
        creature.StartNewTurn();
    }

    public void StartTurn()
    {
    }

    public ActionBase CheckRetaliate(CreatureStack retaliationTarget, bool checkProximity)
    {
        // No retaliation against nothing, an ally, or the dead, while dead, or after one already
        // this turn unless alwaysRetaliate is set.
        if (retaliationTarget == null
            || retaliationTarget.player == player
            || retaliationTarget.isDead
            || isDead
            || (_retaliated > 0 && !GetEffectiveAttributes().custom.Bool("alwaysRetaliate")))
        {
            return null;
        }

        if (GetEffectiveAttributes().custom.Bool("skipTurn"))
        {
            return null;
        }

        // Checking the field first avoids creating the per-action dictionary; going through the
        // property then discards data from an older action.
        if (_perActionData != null && perActionData.ContainsKey(DontRetaliateKey))
        {
            return null;
        }

        if (checkProximity)
        {
            // Adjacent means the tile index difference equals one of Utilities.Directions.
            var positionDiff = tile.index - retaliationTarget.tile.index;
            var isAdjacent = false;
            for (var i = 0; i < Utilities.Directions.Length; ++i)
            {
                if (positionDiff == Utilities.Directions[i])
                {
                    isAdjacent = true;
                    break;
                }
            }

            if (!isAdjacent)
            {
                return null;
            }
        }

        var retaliationAction = creature.GetDefaultAction();

        if (retaliationAction == null)
        {
            return null;
        }

        retaliationAction.UpdateState();

        // The action itself must allow retaliation after its state is refreshed.
        if (!retaliationAction.CanRetaliate())
        {
            return null;
        }

        return retaliationAction;
    }

    public ActionBase Retaliate(CreatureStack retaliationTarget)
    {
        if (GetEffectiveAttributes().custom.Bool("skipTurn"))
        {
            return null;
        }

        var retaliationAction = CheckRetaliate(retaliationTarget, true);
        // Beyond CheckRetaliate, the action must be available now and able to target the
        // attacker's tile; only then is the counter raised.
        if (retaliationAction == null
            || !retaliationAction.IsAvailable()
            || !retaliationAction.CanTarget(retaliationTarget.tile))
        {
            return null;
        }

        _retaliated++;
        return retaliationAction;
    }

    public void ShowIndication()
    {
        if (isDead)
        {
            return;
        }

        // Only the indicator matching indicationType is turned on; None-like types show neither.
        switch (indicationType)
        {
            case CreatureStackIndicationType.Count:
                indication.creatureCountOpacity.opacity = 1f;
                break;
            case CreatureStackIndicationType.Boss:
                indication.bossOpacity.opacity = 1f;
                break;
        }

        if (showHealthBar)
        {
            indication.healthBar.opacity.opacity = 1f;
        }

        // Turn-order text is hidden whenever the normal indication is shown.
        indication.order.opacity = 0f;
    }

    public void HideIndication()
    {
        indication.creatureCountOpacity.opacity = 0f;
        indication.bossOpacity.opacity = 0f;
        indication.healthBar.opacity.opacity = 0f;
        indication.order.opacity = 0f;
    }

    public void ShowBar()
    {
        if (isDead)
        {
            return;
        }

        indication.healthBar.opacity.opacity = 1f;
        indication.order.opacity = 1f;
        indication.damageIndicator.Show(true);
    }

    public void HideBar()
    {
        indication.order.opacity = 0f;
        indication.damageIndicator.Show(false);

        // Living stacks with showHealthBar keep the bar; only the order text and damage preview
        // go.
        if (!isDead && showHealthBar)
        {
            return;
        }

        indication.healthBar.opacity.opacity = 0f;
    }

    public void SetDamageIndicator(ActionBase action)
    {
        action.UpdateState();
        // Previews the damage the action's owner would deal to this stack, with effects but no
        // roll or critical. The attackerCount of 1 applies only if owner is null.
        var data = CalculateDamageDataWithEffects(this, action.owner, 1, action, action.GetDamageInput(tile));
        indication.damageIndicator.SetDamage(Mathf.FloorToInt(data.minValue), Mathf.FloorToInt(data.maxValue));
    }

    public void SetOrder(string value)
    {
        if (isDead)
        {
            return;
        }

        indication.order.text = value;
    }

    public void SetHelpEnabled(bool enabled)
    {
        if (isDead)
        {
            return;
        }

        if (enabled)
        {
            var bs = BattleScene.current;
            var helpVisualTrans = indication.helpVisual.transform;
            // Scales the help visual by the world-to-UI orthographic size ratio. World 6 with UI 3
            // gives 2; equal sizes give 1.
            var invCamScale = !Mathf.Approximately(bs.uiCamera.orthographicSize, bs.worldCamera.orthographicSize)
                ? bs.worldCamera.orthographicSize / bs.uiCamera.orthographicSize
                : 1f;

            helpVisualTrans.localScale = new Vector3(invCamScale, invCamScale, 1f);
        }

        indication.helpVisual.opacity = enabled ? 1f : 0f;
        indication.helpButton.IsEnabled = enabled;
    }

    public bool CheckHelpClicked()
    {
        return indication.helpButton.fireAction;
    }

    public void AddEffectToList(CreatureStackEffect effect)
    {
        if (effects == null)
        {
            // The list is created on first use.
            effects = new List<CreatureStackEffect>(3);
        }

        // Only links and appends the effect. Cached attributes and indication change only after
        // SetAttributesDirty and RefreshEffectIndication.
        effect.target = this;
        effects.Add(effect);
    }

    /// <summary>
    /// Used in Flying Monkeys behavior
    /// </summary>
    /// <param name="stack">The stack of the next creature in round schedule.</param>
    public void NextCreatureTurn(CreatureStack stack)
    {
        creature.RunNextCreatureTurnScripts(stack);
    }
}

public struct DamageData
{
    /// <summary>
    /// False on a default value, which is how cancelled damage is reported.
    /// </summary>
    public bool hasDamage;
    public float minValue;
    public float maxValue;

    public float average
    {
        get
        {
            // Midpoint of the range: min 14, max 20 gives 17.
            return Mathf.Lerp(minValue, maxValue, 0.5f);
        }
    }
}
