/*
 * Runs one battle as a scene singleton. Start builds both players, puts the scene's field objects
 * on tiles, and turns each configured stack builder into a stack on the side of the field its tile
 * lies in. Actions begin through StartAction, which numbers them and runs their animation sequence
 * as a coroutine. isActionRunning stays true while any such sequence is still running, and
 * ActionBase.Perform refuses to start while it is. NextRound resets spell counts, ages and drops
 * timed effects, and starts each living stack's turn. The Show methods turn hit-point changes into
 * bar animations that play inside a sequence or at once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using Braveland.GameData;

public enum BattleSceneActorType
{
	Creature,
	Effect
}

public enum BattleScenePlayerAction
{
	None, // Nothing while waiting for player action
		
	// extended actions for battle invoke
	Exit,
	
	Move,
	Wait,
	Defend,
	
	Action,
	SelectSpecialAction,
	SelectDefaultAction,
	
	SelectSpell,
	Activate,

	HintMode,
	
	// cheat actions
	Skip,
	KillAll
}

/// <summary>
/// The battle: its players, stacks, rounds and actions, and what the stacks show.
/// </summary>
public class BattleScene : SingletonBehaviour<BattleScene>
{
    public GameObject creatureStackIndicationPrototype;
    /// <summary>
    /// Prototypes that PlayHit and ShowDamageNumber clone; each hit or floating number gets its own
    /// copy.
    /// </summary>
    public CreatureHitAnimation hitAnimationPrototype;
    public PPTextMesh damageNumberPrototype;
    public BattleField field;
    public RageButton rageButton;
    public Camera uiCamera;
    public Camera worldCamera;

    /// <summary>
    /// The user's player is built from the saved player data, while the enemy player starts as a
    /// bare component.
    /// </summary>
    public BattlePlayer userPlayer { get; private set; }
    public BattlePlayer enemyPlayer { get; private set; }
    /// <summary>
    /// Start sets this to 1 and each NextRound adds one.
    /// </summary>
    public int currentRound { get; private set; }
    /// <summary>
    /// Starts at 0, so the first StartAction makes it 1.
    /// </summary>
    public int actionNumber { get; private set; }

    /// <summary>
    /// Number of action sequences whose RunAction coroutine has not yet finished.
    /// </summary>
    private int _runningActions;

    public bool isActionRunning
    {
        get { return _runningActions > 0; }
    }

    /// <summary>
    /// Makes the user's player from the saved hero and the enemy one, places the scene's field
    /// objects on their tiles, then makes a stack from every stack builder on its tile, for the
    /// player of that half of the field.
    /// </summary>
    private void Start()
    {
        // Rounds count from 1, so the first NextRound makes it 2.
        currentRound = 1;
        userPlayer = Save.Current.Player.CreateBattlePlayer(new GameObject("userPlayer"));
        enemyPlayer = new GameObject("enemyPlayer").AddComponent<BattlePlayer>();
        // Only the enemy is flagged for the right side; the user's player keeps the default.
        enemyPlayer.onRightSide = true;
        rageButton.value = userPlayer.mana;

        // Objects are placed before any stack exists. PlaceObject refuses a tile that holds a
        // creature, so objects on stack tiles would otherwise be refused.
        foreach (var obj in FindObjectsOfType<FieldObject>())
        {
            // An object whose tile is already taken stays where it is with no tile, because
            // PlaceObject then returns false.
            PlaceObject(obj, field.GetTile(obj.transform.position));
        }

        foreach (var builder in FindObjectsOfType<CreatureStackBuilderBase>())
        {
            // A builder whose Configure returns false makes no stack.
            if (builder.Configure())
            {
                var tile = field.GetTile(builder.transform.position);
                var stack = new GameObject("stack").AddComponent<CreatureStack>();
                // The side comes from the column. If FieldWidth were 10, columns 0 to 4 (column*2
                // < 10) would go to the user and columns 5 to 9 to the enemy.
                AddStack(stack, builder.ConfigureStack(stack), tile.column * 2 < Utilities.FieldWidth ? userPlayer : enemyPlayer, tile);
            }
        }
    }

    /// <summary>
    /// Makes a stack of count creatures from a clone of the given creature, puts it on the tile and
    /// registers it with the player.
    /// </summary>
    public CreatureStack InstantiateCreature(Creature creature, BattlePlayer player, FieldTile tile, int count)
    {
        var stack = new GameObject("stack").AddComponent<CreatureStack>();
        stack.count = count;
        return AddStack(stack, (Creature)Instantiate(creature), player, tile);
    }

    /// <summary>
    /// Links stack and tile both ways and parents the creature under the stack at its origin. It
    /// then moves the stack onto the tile and adds it to the player's total and alive armies.
    /// Initialize runs only after creature and tile are set.
    /// </summary>
    private CreatureStack AddStack(CreatureStack stack, Creature creature, BattlePlayer player, FieldTile tile)
    {
        stack.name = creature.metadata.className + "Stack";
        stack.creature = creature;
        creature.transform.parent = stack.transform;
        creature.transform.localPosition = Vector3.zero;
        stack.tile = tile;
        tile.creature = stack;
        stack.SetPosition(tile.transform.position);
        stack.Initialize(player);
        player.totalArmy.Add(stack);
        player.aliveArmy.Add(stack);
        return stack;
    }

    /// <summary>
    /// Puts the object on a tile that holds no creature and no other object. On any other tile
    /// nothing changes and the method returns false.
    /// </summary>
    public bool PlaceObject(FieldObject obj, FieldTile tile)
    {
        if (!tile.IsFreeFor(obj))
        {
            return false;
        }

        tile.placeables.Add(obj);
        obj.tile = tile;
        obj.transform.position = tile.transform.position;
        return true;
    }

    /// <summary>
    /// The activatables on the stack's tile act on it, one after another.
    /// </summary>
    public void AnimateTileActions(CreatureStack stack, AnimationSequence animationSequence)
    {
        // ToArray copies the activatables first, so an activation may add or remove placeables on
        // this tile without breaking the loop.
        foreach (var activatable in stack.tile.placeables.OfType<Activatable>().ToArray())
        {
            animationSequence.Play(activatable.Activate(animationSequence, stack));
        }
    }

    /// <summary>
    /// Counts the action and runs its new animation sequence.
    /// </summary>
    public AnimationSequence StartAction()
    {
        // The counter rises before the sequence exists, so the new action already has its number.
        ++actionNumber;
        var animationSequence = new AnimationSequence();
        // StartCoroutine runs RunAction up to its first yield, so the running count has risen by
        // the time StartAction returns.
        StartCoroutine(RunAction(animationSequence));
        return animationSequence;
    }

    private IEnumerator RunAction(AnimationSequence animationSequence)
    {
        ++_runningActions;
        yield return animationSequence.Run();
        --_runningActions;
    }

    /// <summary>
    /// The players may cast again, effects whose rounds ran out end, then the living stacks start
    /// a new turn.
    /// </summary>
    public void NextRound()
    {
        // The round number rises first; then both players are processed the same way.
        ++currentRound;
        foreach (var player in new[] { userPlayer, enemyPlayer })
        {
            // Each player's spell count starts again at zero every round.
            player.spellsCast = 0;
            foreach (var stack in player.aliveArmy)
            {
                if (stack.hasEffects)
                {
                    // Every effect loses a round, and those at zero or below are removed. An
                    // effect added with count 1 thus ends at the next NextRound.
                    stack.effects.ForEach(e => --e.rounds);
                    stack.effects.RemoveAll(e => e.rounds <= 0);
                    // Attributes and indicators are refreshed only when the stack had effects to
                    // age.
                    UpdateEffects(stack);
                }

                // Every living stack starts a new turn, whether or not it had effects.
                stack.StartNewTurn();
            }
        }
    }

    /// <summary>
    /// A dead target gets nothing. Any other target gets an effect lasting count rounds, then its
    /// attributes and indicators are refreshed.
    /// </summary>
    public void AddEffect(CreatureStackEffectBuilder effect, BattlePlayer player, CreatureStack target, int count)
    {
        if (target.isDead)
        {
            return;
        }

        target.AddEffectToList(new CreatureStackEffect { builder = effect, player = player, rounds = count });
        UpdateEffects(target);
    }

    /// <summary>
    /// Removes only effects whose type carries the Casted flag; Mechanics and NotCasted effects
    /// stay.
    /// </summary>
    public void RemoveCastedEffects(CreatureStack stack)
    {
        if (stack.hasEffects)
        {
            stack.effects.RemoveAll(e => (e.type & CreatureStackEffectType.Casted) != 0);
            UpdateEffects(stack);
        }
    }

    /// <summary>
    /// Each change to a stack's effects ends here, so attributes are recomputed and indicators
    /// redrawn.
    /// </summary>
    private static void UpdateEffects(CreatureStack stack)
    {
        stack.SetAttributesDirty();
        stack.RefreshEffectIndication();
    }

    /// <summary>
    /// A corpse keeps no effects.
    /// </summary>
    public void SetCreatureDead(CreatureStack stack)
    {
        if (stack.hasEffects)
        {
            stack.effects.Clear();
            UpdateEffects(stack);
        }
    }

    public void OnCreatureDamageTaken(CreatureStack stack, ActionBase action, AnimationSequence animationSequence)
    {
    }

    /// <summary>
    /// Bar fractions are hit points over the effective maximum. For example, 30 down to 12 of 40
    /// animates from 0.75 to 0.3. max is a float, so the division keeps the fraction.
    /// </summary>
    public void ShowDamage(CreatureStack stack, int oldHitPoints, int newHitPoints, bool critical, AnimationSequence animationSequence)
    {
        float max = stack.GetEffectiveAttributes().maxHitPoints;
        PlayHit(stack, oldHitPoints / max, newHitPoints / max, critical, animationSequence);
    }

    /// <summary>
    /// The top creature died: its bar empties.
    /// </summary>
    public void ShowDamageAndDead(CreatureStack stack, int oldHitPoints, int newHitPoints, int oldCount, int newCount, bool critical, AnimationSequence animationSequence)
    {
        // The float cast keeps the starting fraction from truncating to 0.
        PlayHit(stack, oldHitPoints / (float)stack.GetEffectiveAttributes().maxHitPoints, 0f, critical, animationSequence);
    }

    public void ShowHealing(CreatureStack stack, int oldHitPoints, int newHitPoints, AnimationSequence animationSequence)
    {
        float max = stack.GetEffectiveAttributes().maxHitPoints;
        PlayHit(stack, oldHitPoints / max, newHitPoints / max, false, animationSequence);
    }

    /// <summary>
    /// Creatures came back: the new top creature's bar fills from empty.
    /// </summary>
    public void ShowHealingStack(CreatureStack stack, int oldCount, int newCount, int value, AnimationSequence animationSequence)
    {
        // The bar fills up to the stack's current hitPoints, not to value.
        PlayHit(stack, 0f, stack.hitPoints / (float)stack.GetEffectiveAttributes().maxHitPoints, false, animationSequence);
    }

    /// <summary>
    /// With a sequence, the hit waits its turn in it; with null, it plays at once.
    /// </summary>
    private void PlayHit(CreatureStack stack, float from, float to, bool critical, AnimationSequence animationSequence)
    {
        var hit = (CreatureHitAnimation)Instantiate(hitAnimationPrototype);
        hit.Configure(stack, from, to, critical);
        if (animationSequence != null)
        {
            animationSequence.Play(hit);
        }
        else
        {
            hit.Play();
        }
    }

    /// <summary>
    /// A critical value gets a trailing "!", so 25 shows as "25!". The number floats on its own
    /// coroutine, outside any action sequence.
    /// </summary>
    public void ShowDamageNumber(CreatureStack stack, int value, bool critical)
    {
        var number = (PPTextMesh)Instantiate(damageNumberPrototype, stack.transform.position, Quaternion.identity);
        number.text = critical ? value + "!" : value.ToString();
        StartCoroutine(RaiseNumber(number));
    }

    /// <summary>
    /// The number rises and fades out over a second.
    /// </summary>
    private IEnumerator RaiseNumber(PPTextMesh number)
    {
        // Opacity falls linearly with elapsed time. After each frame the text rises 40 units per
        // second, and the object is destroyed once a second has passed.
        for (var time = 0f; time < 1f; time += Time.deltaTime)
        {
            number.opacity = 1f - time;
            yield return null;
            number.transform.Translate(0f, 40f * Time.deltaTime, 0f);
        }

        Destroy(number.gameObject);
    }
}
