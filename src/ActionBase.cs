using UnityEngine;
using System;

/// <summary>
/// Flag values: AnyCreature is Enemy|Ally (3), AnyTile is all three (7).
/// </summary>
[Flags]
public enum ActionTargetType
{
	None = 0,
	
	Enemy = 1,
	 
	Ally = 2,	
 
	AnyCreature = 3,

	FreeTile = 4,

	/// <summary>
	/// + matches | here only because the bits do not overlap.
	/// </summary>
	AnyTile = FreeTile + AnyCreature
}


public enum ActionTargetSide {
	None,
	Enemy,
	Ally,
	Any
}

public enum ActionRangedProximity {
	Allowed,
	Melee,
	Disallowed
}

public enum ActionDamageType
{
	/// <summary>
	/// -1 marks no damage, so values 0 to 2 are real damage types.
	/// </summary>
	None = -1,
	Physical = 0,
	Magical = 1,
	Raw = 2
}

public enum ActionTargetCheckInfo
{
	None,
	Action,
	MoveAndAction,
	ActionHalf,
	Hint
}

public enum ActionOnCreatureDeathTarget
{
	Self,
	Killer
}

public struct ActionTarget
{

	public CreatureStack stack;

	public int distanceToAct;

	public FieldTile positionToAct;

}

public struct DamageInput
{

	public ActionDamageType type;

	public int minValue;

	public int maxValue;

	public int criticalPercent;
	
	public bool criticalAllowed;

	public float damageFactor;
	
}

/// <summary>
/// Something a stack or a player does on a tile; on a creature it is the creature's action. A
/// plain action deals its damage to the stack on the tile.
/// </summary>
public class ActionBase : MonoBehaviour
{
    public ActionDamage damage;

    public BattlePlayer player { get; protected set; }
    public CreatureStack owner { get; protected set; }
    public FieldTile targetTile { get; protected set; }
    public AnimationSequence animationSequence { get; protected set; }

    /// <summary>
    /// Performs the action on the tile in a new animation sequence: its own animation parts,
    /// then Apply. False when it is not available or the battle's last action still plays.
    /// </summary>
    public bool Perform(FieldTile target)
    {
        UpdateState();
        if (!IsAvailable() || BattleScene.current.isActionRunning)
        {
            return false;
        }

        Spend();
        targetTile = target;
        animationSequence = BattleScene.current.StartAction();
        foreach (var animation in GetComponents<AnimationBase>())
        {
            animation.SetOwner(owner);
            animation.SetTarget(target);
            animationSequence.Play(animation);
        }

        Apply(target);
        return true;
    }

    /// <summary>
    /// The owner is the stack the action's creature stands in, else the player it belongs to.
    /// </summary>
    public void UpdateState()
    {
        owner = GetComponentInParent<CreatureStack>();
        player = owner ? owner.player : GetComponentInParent<BattlePlayer>();
    }

    public virtual bool IsAvailable()
    {
        return true;
    }

    protected virtual void Spend()
    {
    }

    public float GetAverageDamage()
    {
        return CreatureStack.CalculateDamageData(null, owner, this, damage, 1f).average;
    }

    public bool CanRetaliate()
    {
        return damage.type != ActionDamageType.None;
    }

    /// <summary>
    /// An enemy stack stands on the tile.
    /// </summary>
    public bool CanTarget(FieldTile tile)
    {
        return tile.creature && tile.creature.player != player;
    }

    public virtual void Apply(FieldTile target)
    {
        if (target.creature)
        {
            target.creature.TakeActionDamage(owner, this, damage, 1f, animationSequence);
        }
    }

    public virtual DamageInput GetDamageInput(FieldTile target)
    {
        return damage.CreateDamageInput(1f);
    }
}
