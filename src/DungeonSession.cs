/// <summary>
/// The enemy army of the current dungeon battle and the leadership range of its stacks.
/// </summary>
public static class DungeonSession
{
	public static CreatureMetadata[] enemyArmy;
	public static int minLeadership;
	public static int maxLeadership;
}
