using System;
using LitJson;

/// <summary>
/// A creature's numbers; a stack's effective ones are its creature's with the effects applied.
/// </summary>
[Serializable]
public class CreatureAttributes
{
    public int initiative;
    public int maxHitPoints;
    public int effectiveSpeed;
    public int physicalDefense;
    public int magicalDefense;

    /// <summary>
    /// Percent of damage each defense point takes away.
    /// </summary>
    public float defenseFactor;

    /// <summary>
    /// Multiplies the damage this creature deals.
    /// </summary>
    public float damageFactor = 1f;

    /// <summary>
    /// Creature-specific flags, e.g. alwaysRetaliate or skipTurn.
    /// </summary>
    public JObject custom;

    public void Assign(CreatureAttributes other)
    {
        initiative = other.initiative;
        maxHitPoints = other.maxHitPoints;
        effectiveSpeed = other.effectiveSpeed;
        physicalDefense = other.physicalDefense;
        magicalDefense = other.magicalDefense;
        defenseFactor = other.defenseFactor;
        damageFactor = other.damageFactor;
        custom = other.custom;
    }
}
