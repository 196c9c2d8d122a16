using UnityEngine;
using System;

using Braveland.GameData;

public enum CreatureStackAnimationLocation
{
	Bottom,
	Top
}

public enum CreatureStackAnimationOrientation
{
	None,
	AsOwner,
	AsTarget
}

public enum CreatureStackHealing
{
	HitPointsOnly,
	Resurrect,
	SpawnMore
}

// 0b00 - no need to display anything, 
// 0b01 - display count, 
// 0b10 - display only boss
public enum CreatureStackIndicationType
{
	None	= 0, // NoIndication
	Count	= 1, // isDisplayed
	Boss	= 2	 // boss
}

[Flags]
public enum CreatureStackEffectType
{
	None		= 0x0,
	Mechanics	= 0x1,
	NotCasted	= 0x2,
	Casted		= 0x4,

	/// <summary>
	/// 0x7, every flag; + works because the bits differ.
	/// </summary>
	All			= Mechanics + NotCasted + Casted
}

public enum CreatureStackEffectIndication
{
	None	 = 0,
	Positive = 1,
	Negative = 2,
	/// <summary>
	/// 3 is Positive and Negative together.
	/// </summary>
	Both	 = 3
}
