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
