/*
 * Ties a creature's sprite and scripts to its stack. Initialize must run before LookDefault, which
 * reads the stored stack's side, and it passes the stack to every CreatureScript. The damaged and
 * dead sprites play once and are tracked through IAnimation, so an AnimationSequence can wait on
 * them; the other IAnimation members do nothing. Damage and death hooks queue each script's
 * routine on the sequence, while turn hooks call the scripts directly.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The creature under a stack: its data, sprite, looks, default action and scripts. It is also
/// the animation of its own one-shot sprite animations (damaged, dead).
/// </summary>
public class Creature : MonoBehaviour, IAnimation
{
    public CreatureMetadata metadata;
    public CreatureAttributes attributes;
    public PPSprite sprite;
    public PPOpacityController opacityController;
    [PPSpriteProperty] public string idleSprite = "idle";
    [PPSpriteProperty] public string damagedSprite = "damaged";
    [PPSpriteProperty] public string deadSprite = "dead";

    private CreatureStack _stack;
    private bool _isFinished = true;

    bool IAnimation.isFinished
    {
        get { return _isFinished; }
    }

    string IAnimation.currentEvent
    {
        get { return null; }
    }

    void IAnimation.SetAnimationSequence(AnimationSequence animationSequence)
    {
    }

    void IAnimation.SetOwner(CreatureStack stack)
    {
    }

    void IAnimation.SetTarget(FieldTile tile)
    {
    }

    void IAnimation.ReleaseAnimationSequence(AnimationSequence animationSequence)
    {
    }

    void IAnimation.Play()
    {
    }

    void IAnimation.Stop()
    {
    }

    public void Initialize(CreatureStack stack)
    {
        _stack = stack;
        // Every CreatureScript on this object receives the stack, in GetComponents order.
        foreach (var script in GetComponents<CreatureScript>())
        {
            script.Configure(stack);
        }
    }

    /// <summary>
    /// Mirrors the sprite for the right side, so it faces the left one.
    /// </summary>
    public void Look(bool right)
    {
        // Only x is flipped, and y is reset to 1, so any other scale on the sprite is replaced.
        sprite.scale = new Vector2(right ? -1f : 1f, 1f);
    }

    public void LookDefault()
    {
        Look(_stack.player.onRightSide);
    }

    public void SetIdle()
    {
        sprite.Play(idleSprite);
    }

    public void SetZ(float z)
    {
        var pos = transform.position;
        pos.z = z;
        transform.position = pos;
    }

    public ActionBase GetDefaultAction()
    {
        // Returns the first ActionBase component on this object, or null if there is none.
        return GetComponent<ActionBase>();
    }

    public IAnimation SetDamaged()
    {
        return PlayOnce(damagedSprite, true);
    }

    /// <summary>
    /// The dead sprite stays on the corpse.
    /// </summary>
    public IAnimation SetDead()
    {
        return PlayOnce(deadSprite, false);
    }

    private IAnimation PlayOnce(string name, bool thenIdle)
    {
        _isFinished = false;
        sprite.Play(name);
        sprite.Event("@finished", (e, s) =>
        {
            _isFinished = true;
            if (thenIdle)
            {
                SetIdle();
            }
        });
        return this;
    }

    public void RunTakeDamageScripts(AnimationSequence animationSequence, CreatureStack dealer, ActionBase dealerAction, BattlePlayer dealerPlayer, ref int damage, ref bool isAlive)
    {
        // damage and isAlive pass by ref through each script in turn, so each script sees the
        // changes made by earlier ones. Their routines are queued to run later.
        foreach (var script in GetComponents<CreatureScript>())
        {
            Run(animationSequence, script.OnTakeDamage(dealerAction, dealer, dealerPlayer, ref damage, ref isAlive));
        }
    }

    public void RunDeathScripts(AnimationSequence animationSequence, CreatureStack killer, BattlePlayer killerPlayer)
    {
        foreach (var script in GetComponents<CreatureScript>())
        {
            Run(animationSequence, script.OnDeath(killer, killerPlayer));
        }
    }

    public void StartNewTurn()
    {
        foreach (var script in GetComponents<CreatureScript>())
        {
            // Turn hooks run at once, with no sequence to wait on.
            script.OnNewTurn();
        }
    }

    public void RunNextCreatureTurnScripts(CreatureStack stack)
    {
        foreach (var script in GetComponents<CreatureScript>())
        {
            script.OnNextCreatureTurn(stack);
        }
    }

    private static void Run(AnimationSequence animationSequence, IEnumerator routine)
    {
        // Scripts may return null when they have nothing to animate; only real routines are
        // queued.
        if (routine != null)
        {
            animationSequence.Play(routine);
        }
    }
}
