/// <summary>
/// A spell cast on a chosen tile.
/// </summary>
public class TargetedSpell : Spell
{
}
