/*
 * Declares the four equipment slots, an attribute and bonus pair, and an Item that adds icon data
 * and is loaded by name from Resources.
 */
using System;

using UnityEngine;

namespace Braveland.GameData
{
	public enum PlayerItemSlot
	{
		Weapon,
		Armor,
		Ring,
		Amulet,
	}

	[Serializable]
	public class ItemAttributeBonus
	{
		public PlayerAttribute attribute;
		public int value;
	}

	public class Item : Book2.GameData.Item
	{
		public PPSpriteBundle iconBundle;
		public string iconSprite;

		public static Item Find(string name)
		{
			return Resources.Load<Item>(name);
		}
	}
}
