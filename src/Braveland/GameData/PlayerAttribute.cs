/*
 * Lists the hero's attributes and a table of bonus values per attribute, which reads missing
 * entries as zero and flags every write as dirty.
 */
using System.Collections.Generic;

namespace Braveland.GameData
{
	public enum PlayerAttribute
	{
		Leadership,
		Attack,
		Endurance,
		Wisdom,
		Knowledge,
	}

	public class AttributeBonusTable
	{
		readonly Dictionary<PlayerAttribute, int> values = new Dictionary<PlayerAttribute, int>();

		public bool IsDirty
		{
			get;
			set;
		}

		public int this[PlayerAttribute attribute]
		{
			get
			{
				int ret;
				values.TryGetValue(attribute, out ret);
				return ret;
			}
			set
			{
				values[attribute] = value;
				// The flag is set even when the stored value does not change.
				IsDirty = true;
			}
		}
	}
}
