using UnityEngine;

/// <summary>
/// A hero's spell: it costs rageCost mana, and a player casts at most spellsPerTurn of them a
/// round.
/// </summary>
public class Spell : ActionBase
{
    public string className;
    public int rageCost;

    protected virtual void Awake()
    {
    }

    public override bool IsAvailable()
    {
        return player.mana >= rageCost && player.spellsCast < player.spellsPerTurn;
    }

    protected override void Spend()
    {
        player.mana -= rageCost;
        ++player.spellsCast;
    }

    public static Spell Find(string className)
    {
        return Resources.Load<Spell>(className);
    }
}
