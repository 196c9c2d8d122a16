/// <summary>
/// A spell of the older kind, which reads its target from targetTile.
/// </summary>
public class LegacySpell : Spell
{
}
