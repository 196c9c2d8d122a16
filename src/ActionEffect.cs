using System;

/// <summary>
/// An effect an action adds with a chance out of 100.
/// </summary>
[Serializable]
public class ActionEffect
{
    public CreatureStackEffectBuilder effect;
    public int successPercent;
}
