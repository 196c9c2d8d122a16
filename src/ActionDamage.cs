/*
 * Builds a DamageInput from this action's damage type, range and critical chance, always allowing
 * criticals and carrying the caller's factor along.
 */
using System;

/// <summary>
/// An action's base damage per attacking creature.
/// </summary>
[Serializable]
public class ActionDamage
{
    public ActionDamageType type = ActionDamageType.None;
    /// <summary>
    /// The range bounds are copied as they stand; nothing here checks that minValue is at most
    /// maxValue.
    /// </summary>
    public int minValue;
    public int maxValue;
    public int criticalPercent;

    public DamageInput CreateDamageInput(float factor)
    {
        return new DamageInput
        {
            type = type,
            minValue = minValue,
            maxValue = maxValue,
            criticalPercent = criticalPercent,
            criticalAllowed = true,
            damageFactor = factor
        };
    }
}
