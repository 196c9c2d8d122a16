/// <summary>
/// Kind of a field object; Unknown is the zero default.
/// </summary>
public enum FieldObjectType
{
	Unknown,
	Placeable,
	Creature
}
