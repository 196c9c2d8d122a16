/*
 * Holds the hero's persistent state: gold, XP, level, fixed arrays of army and spell slots, owned
 * and equipped items, attribute bonuses and a set of named flags. Gold and XP raise change events
 * only when their values really change. Level-ups are counted from the level table that Configure
 * supplies. ToElementary and FromElementary turn the state into a JSON object and back; loading
 * resets to a new game first. Subclasses supply attribute values and the battle-side player.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using LitJson;

namespace Braveland.GameData
{
	using RalteNex;

	public class PlayerArmySlot
	{
		public CreatureMetadata Creature { get; set; }
		public int Count { get; set; }
	}

	public class PlayerSpell
	{
		public Spell Spell { get; set; }
	}

	public class PlayerItem
	{
		public Item Item { get; set; }
		public bool IsNew { get; set; }
	}

	public abstract class Player
	{
		////////////////////////////////////////////////////////////////////////
		#region serialized data

		int gold;
		int xp;
		PlayerArmySlot[] army;
		/// <summary>
		/// Indexed by the PlayerItemSlot value cast to int, one entry for each of the four slots.
		/// </summary>
		Item[] equippedItems = new Item[4];

		#endregion

		////////////////////////////////////////////////////////////////////////
		#region properties

		public event EventHandler GoldChanged;
		public event EventHandler XPChanged;

		public bool equippedItemsDirty;

		public PlayerAttribute[] Attributes { get; private set; }
		public LevelInfo[] LevelTable { get; private set; }
		public int Level { get; private set; }
		public PlayerSpell[] Spells { get; private set; }
		public List<PlayerItem> Items { get; private set; }
		public AttributeBonusTable AttributeBonuses { get; private set; }
		public Dictionary<string, object> State { get; private set; }
		public bool GhostMode { get; set; }
		public bool NotifyHero { get; set; }

		public int Gold
		{
			get { return gold; }
			set
			{
				// Equal values return early, so handlers run only on a real change.
				if(gold == value)
					return;
				gold = value;

				if(GoldChanged != null)
					GoldChanged(this, EventArgs.Empty);
			}
		}

		public int XP
		{
			get { return xp; }
			set
			{
				if(xp == value)
					return;
				xp = value;

				if(XPChanged != null)
					XPChanged(this, EventArgs.Empty);
			}
		}

		public int SlotCount
		{
			get { return army.Length; }
		}

		public float ArmyPower
		{
			get
			{
				float ret = 0.0f;
				foreach(PlayerArmySlot slot in army)
					if(slot != null)
						ret += slot.Count * slot.Creature.leadership * slot.Creature.coolness;
				return ret;
			}
		}

		#endregion

		////////////////////////////////////////////////////////////////////////
		#region public methods

		protected Player(int slotCount, int maxStars, int spellCount)
		{
			army = new PlayerArmySlot[slotCount];
			Spells = new PlayerSpell[spellCount];
			Items = new List<PlayerItem>();
			State = new Dictionary<string, object>();
			// Reset clears army, Spells, Items and State, so it has to run after they are created.
			Reset();
		}

		public void Configure(PlayerAttribute[] attributes, LevelInfo[] levels, DifficultyInfo[] difficulties)
		{
			// ShouldLevelUp reads LevelTable and both save methods walk Attributes, so this must
			// run before any of them.
			Attributes = attributes;
			LevelTable = levels;
		}

		public virtual void NewGame()
		{
			Reset();
		}

		public abstract int GetAttributeValue(PlayerAttribute attr);

		public abstract BattlePlayer CreateBattlePlayer(GameObject gameObject);

		/// <summary>
		/// Number of pending level-ups: LevelTable[Level].XP is the total needed for the next
		/// level, and a level is reached only when the table has a row for it.
		/// </summary>
		public int ShouldLevelUp()
		{
			int ret = 0;
			// With Level 1, a four-row table whose rows 1 and 2 need 100 and 250, and 300 XP, the
			// loop returns 2. More XP still gives 2, because row 3 is the last.
			while(Level+ret+1 < LevelTable.Length && xp >= LevelTable[Level+ret].XP)
				ret++;
			return ret;
		}

		public bool BeginLevelUp()
		{
			// This only reports whether a level-up is pending; the level rises in EndLevelUp.
			return ShouldLevelUp() > 0;
		}

		public void EndLevelUp()
		{
			// Each call adds exactly one level and raises XPChanged even though XP is unchanged,
			// so it should be called once per pending level.
			Level++;

			if(XPChanged != null)
				XPChanged(this, EventArgs.Empty);
		}

		/////////////////////////////////////////////////////////////////////////
		public bool AddCreatures(CreatureMetadata creature, int count)
		{
			// Joins the slot that holds the creature, else takes the first free one.
			int free = -1;
			for(int i=0;i<army.Length;i++)
			{
				if(army[i] == null)
				{
					if(free < 0)
						free = i;
				}
				else if(army[i].Creature == creature)
				{
					// Merging needs the same CreatureMetadata reference; an equal class name is
					// not enough.
					army[i].Count += count;
					return true;
				}
			}

			// Returns false when the creature is new and every slot is taken, leaving the army
			// unchanged.
			if(free < 0)
				return false;
			army[free] = new PlayerArmySlot() { Creature = creature, Count = count };
			return true;
		}

		public PlayerArmySlot GetEquippedArmy(int slot)
		{
			// Returns null for an empty slot; an index outside SlotCount throws.
			return army[slot];
		}

		public Item GetEquippedItem(PlayerItemSlot slot)
		{
			return equippedItems[(int)slot];
		}

		public void EquipItem(Item item)
		{
			// Replaces whatever was in that slot and does not change Items.
			equippedItems[(int)item.slot] = item;
			equippedItemsDirty = true;
		}

		public bool AddSpell(Spell spell)
		{
			int free = -1;
			// All slots are scanned before adding, so a spell with the same className is refused
			// even when a free slot comes earlier. A PlayerSpell whose Spell is null counts as
			// free.
			for(int i=0;i<Spells.Length;i++)
			{
				if(Spells[i] == null || Spells[i].Spell == null)
				{
					if(free < 0)
						free = i;
				}
				else if(Spells[i].Spell.className == spell.className)
					return false;
			}

			if(free < 0)
				return false;
			Spells[free] = new PlayerSpell() { Spell = spell };
			return true;
		}

		/////////////////////////////////////////////////////////////////////////
		public JObject ToElementary()
		{
			return DoToElementary();
		}

		public void FromElementary(JObject data)
		{
			// Resetting first means fields missing from data keep their new-game values, and null
			// data gives a plain new game.
			NewGame();
			if(data != null)
				DoFromElementary(data);
		}

		#endregion

		/////////////////////////////////////////////////////////////////////////
		#region protected methods

		protected virtual JObject DoToElementary()
		{
			JObject data = new JObject();
			data["gold"] = gold;
			data["xp"] = xp;
			data["level"] = Level;

			JArray array = new JArray(army.Length);
			foreach(PlayerArmySlot slot in army)
			{
				// An empty slot is kept as an empty object, so slots keep their places.
				JObject entry = new JObject();
				if(slot != null)
				{
					// Creatures are saved by className and items by object name; loading looks
					// them up again by those names.
					entry["creature"] = slot.Creature.className;
					entry["count"] = slot.Count;
				}
				array.Add(entry);
			}
			data["army"] = array;

			array = new JArray(Items.Count);
			foreach(PlayerItem item in Items)
			{
				JObject entry = new JObject();
				entry["name"] = item.Item.name;
				if(item.IsNew)
					entry["isNew"] = true;
				array.Add(entry);
			}
			data["items"] = array;

			// Empty strings mark empty equipment and spell slots, and loading skips them.
			data["equippedItems"] = MakeArray(Array.ConvertAll(equippedItems, x => x != null ? x.name : ""));
			data["spells"] = MakeArray(Array.ConvertAll(Spells, x => x != null && x.Spell != null ? x.Spell.className : ""));

			JObject bonuses = new JObject();
			foreach(PlayerAttribute attr in Attributes)
				bonuses[attr.ToString()] = AttributeBonuses[attr];
			data["bonuses"] = bonuses;

			// Only the keys of State are kept; they load back with the value true.
			data["state"] = MakeArray(State.Keys);
			return data;
		}

		protected virtual void DoFromElementary(JObject data)
		{
			gold = data.Int("gold");
			xp = data.Int("xp");
			// A missing or zero level loads as 1.
			Level = Mathf.Max(1, data.Int("level"));

			JArray array = data.Array("army");
			// Entries past either array's length are ignored. A blank or unknown creature leaves
			// its slot empty, so later slots keep their saved places.
			for(int i=0;i<Math.Min(CountOf(array), army.Length);i++)
			{
				JObject entry = array[i] as JObject;
				string name = entry.String("creature");
				CreatureMetadata creature = name.IsNullOrWhiteSpace() ? null : CreatureMetadata.Find(name);
				if(creature != null)
					army[i] = new PlayerArmySlot() { Creature = creature, Count = entry.Int("count") };
			}

			array = data.Array("items");
			for(int i=0;i<CountOf(array);i++)
			{
				JObject entry = array[i] as JObject;
				string name = entry.String("name");
				// Items that cannot be found by name are dropped rather than kept as null.
				Item item = name.IsNullOrWhiteSpace() ? null : Item.Find(name);
				if(item != null)
					Items.Add(new PlayerItem() { Item = item, IsNew = entry.Bool("isNew") });
			}

			array = data.Array("equippedItems");
			for(int i=0;i<Math.Min(CountOf(array), equippedItems.Length);i++)
			{
				string name = array.String(i);
				if(!name.IsNullOrWhiteSpace())
					equippedItems[i] = Item.Find(name);
			}

			array = data.Array("spells");
			for(int i=0;i<Math.Min(CountOf(array), Spells.Length);i++)
			{
				string name = array.String(i);
				Spell spell = name.IsNullOrWhiteSpace() ? null : Spell.Find(name);
				if(spell != null)
					Spells[i] = new PlayerSpell() { Spell = spell };
			}

			JObject bonuses = data.Object("bonuses");
			foreach(PlayerAttribute attr in Attributes)
				AttributeBonuses[attr] = bonuses.Int(attr.ToString());

			array = data.Array("state");
			for(int i=0;i<CountOf(array);i++)
				State[array.String(i)] = true;
		}

		#endregion

		/////////////////////////////////////////////////////////////////////////
		#region private methods

		void Reset()
		{
			gold = 0;
			xp = 0;
			Level = 1;
			// Array.Clear keeps the arrays' lengths, so the slot counts stay fixed.
			Array.Clear(army, 0, army.Length);
			Array.Clear(Spells, 0, Spells.Length);
			Array.Clear(equippedItems, 0, equippedItems.Length);
			Items.Clear();
			State.Clear();
			// A new table replaces the old one, so any reference to the previous table no longer
			// sees changes.
			AttributeBonuses = new AttributeBonusTable();
			equippedItemsDirty = true;
			NotifyHero = false;
		}

		static int CountOf(JArray array)
		{
			// A missing array counts as empty, so loops over absent keys do nothing.
			return array != null ? array.Count : 0;
		}

		static JArray MakeArray(ICollection<string> values)
		{
			JArray ret = new JArray(values.Count);
			foreach(string value in values)
				ret.Add(value);
			return ret;
		}

		#endregion
	}
}
