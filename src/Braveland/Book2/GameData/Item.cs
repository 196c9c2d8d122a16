/*
 * A MonoBehaviour holding an item's attribute bonuses and the equipment slot it fills.
 */
using UnityEngine;

namespace Braveland.Book2.GameData
{
	using Braveland.GameData;

	public class Item : MonoBehaviour
	{
		public ItemAttributeBonus[] attributeBonuses;
		public PlayerItemSlot slot;
	}
}
