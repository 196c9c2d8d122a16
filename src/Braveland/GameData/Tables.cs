namespace Braveland.GameData
{
	public class LevelInfo
	{
		/// <summary>
		/// Total XP needed to leave this level.
		/// </summary>
		public int XP;
		public int Leadership;
		public int MonsterPower;
	}

	public class DifficultyExtraInfo
	{
		public int leadership;
		public float extra;
	}

	public class DifficultyInfo
	{
		public float armyFactor;
		public float goldIncomeFactor;
		public float compensationFactor;
		public float dungeonGoldFactor;
		public float dungeonXPFactor;
		public DifficultyExtraInfo[] leadershipExtra;
	}

	public class AttributeInfo
	{
		public PlayerAttribute Attribute;

		public string GetLocalizedTitle()
		{
			return Localization.GetMessage("Attribute." + Attribute);
		}
	}

	public static class Tables
	{
		/// <summary>
		/// Row i places an army of i+1 units: it maps each army index to a slot number, so
		/// smaller armies stand in the middle of the five slots.
		/// </summary>
		public static readonly int[][] UnitPlacement = new int[][]
		{
			new int[] { 2 },
			new int[] { 1, 3 },
			new int[] { 0, 2, 4 },
			new int[] { 0, 1, 3, 4 },
			new int[] { 0, 1, 2, 3, 4 },
		};

		public static readonly AttributeInfo[] Attributes = new AttributeInfo[]
		{
			new AttributeInfo() { Attribute = PlayerAttribute.Leadership },
			new AttributeInfo() { Attribute = PlayerAttribute.Attack },
			new AttributeInfo() { Attribute = PlayerAttribute.Endurance },
			new AttributeInfo() { Attribute = PlayerAttribute.Wisdom },
			new AttributeInfo() { Attribute = PlayerAttribute.Knowledge },
		};
	}
}
