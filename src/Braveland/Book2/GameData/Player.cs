/*
 * Book 2 player data: it adds learned skills, spare skill points and a god-blessing flag to the
 * shared player base class. The constructor configures the base with Book 2's attribute, level and
 * difficulty tables. Attribute totals are kept in a cache that is rebuilt only when the base
 * bonuses or equipped items are marked dirty. CreateBattlePlayer turns the stored spells into a
 * battle component: each spell is swapped for its skill upgrade and then altered by item buffs
 * held in State. DoToElementary and DoFromElementary save and restore the extra fields on top of
 * the base data.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using LitJson;

namespace Braveland.Book2.GameData
{
	using BattleMap.Decor;
	using Braveland.GameData;
	using RalteNex;

	public class Player : Braveland.GameData.Player
	{
		/////////////////////////////////////////////////////////////////////////
		#region constants

		public const string IceArrowItemBuffTag = "IceArrowItemBuff";
		public const string FireSpellsItemBuffTag = "FireSpellsItemBuff";

		/// <summary>
		/// Number of spell slots, the base mana before Wisdom, and the size of the battle spell
		/// array.
		/// </summary>
		public const int SpellCount = 10;

		#endregion

		////////////////////////////////////////////////////////////////////////
		#region serialized data

		int[] attrValues;
		/// <summary>
		/// Cached per-attribute totals, indexed like Attributes and filled by GetAttributeValue.
		/// </summary>
		bool hasGodBlessing;

		#endregion

		////////////////////////////////////////////////////////////////////////
		#region properties

		public event EventHandler GodBlessingChanged;

		public static Player Current
		{
			// The cast throws if the current save holds a player of another type.
			get { return (Player)Braveland.GameData.Save.Current.Player; }
		}

		public int AvailableSkillPoints
		{
			get;
			set;
		}

		public HashSet<string> Skills
		{
			get;
			private set;
		}

		public bool HasGodBlessing
		{
			get { return hasGodBlessing; }
			set
			{
				// The event is raised only on a real change; loading sets the field directly and
				// raises no event.
				if(hasGodBlessing == value)
					return;
				hasGodBlessing = value;

				if(GodBlessingChanged != null)
					GodBlessingChanged(this, EventArgs.Empty);
			}
		}

		#endregion

		////////////////////////////////////////////////////////////////////////
		#region public methods

		public Player(int slotCount, int maxStars) : base(slotCount, maxStars, SpellCount)
		{
			Configure(Book2.GameData.Tables.AvailableAttributes,
				Book2.GameData.Tables.Levels,
				Book2.GameData.Tables.Difficulties);

			Skills = new HashSet<string>();

			// Sized after Configure, so it matches the Attributes array that Configure set up.
			attrValues = new int[Attributes.Length];
		}

		public int GetSkillPointsToLevelUp(int level)
		{
			// No difference in skill points need
			return Tables.SkillPointsPerLevel;
		}

		public bool LevelUp(int skillPoints)
		{
			if(!BeginLevelUp())
				return false;

			// Negative input adds nothing. Nothing is added when BeginLevelUp refuses, and the
			// method then returns false.
			AvailableSkillPoints += Mathf.Max(0, skillPoints);

			EndLevelUp();
			return true;
		}

		/////////////////////////////////////////////////////////////////////////
		public override BattlePlayer CreateBattlePlayer(GameObject gameObject)
		{
			// Configure spells
			BattlePlayer ret = gameObject.AddComponent<BattlePlayer>();
			// Example: Wisdom 2 gives 12 mana, and battle starts at full mana.
			ret.maxMana = SpellCount + GetAttributeValue(PlayerAttribute.Wisdom);
			ret.mana = ret.maxMana;
			ret.spellsPerTurn = Skills.Contains("WisdomMaster") ? 2 : 1;
			ret.availableSpells = new Spell[SpellCount];
			Transform parent = gameObject.transform;
			for(int i=0;i<SpellCount;i++)
				if(Spells[i] != null && Spells[i].Spell != null)
				{
					// Instantiate gives a copy, so the changes made in CheckSpellModification
					// touch only this battle's instance and never the spell asset.
					ret.availableSpells[i] = (Spell)UnityEngine.Object.Instantiate(ResolveSpellUpgrade(Spells[i].Spell));
					ret.availableSpells[i].transform.parent = parent;
					CheckSpellModification(ret.availableSpells[i]);
				}

			return ret;
		}

		public override int GetAttributeValue(PlayerAttribute attr)
		{
			// An attribute missing from Attributes is worth 0.
			int index = Array.IndexOf(Attributes, attr);
			if(index < 0)
				return 0;

			if(AttributeBonuses.IsDirty || equippedItemsDirty)
			{
				AttributeBonuses.IsDirty = false;
				equippedItemsDirty = false;

				// Rebuilds the whole cache, first from the base bonuses and then adding bonuses
				// from the four equipped-item slots. Item bonuses for attributes not in Attributes
				// are skipped.
				for(int i=0;i<Attributes.Length;i++)
				{
					attrValues[i] = AttributeBonuses[Attributes[i]];
				}

				// Add items
				for(int j=0;j<4;j++)
				{
					Item item = GetEquippedItem((PlayerItemSlot)j);
					if(item == null || item.attributeBonuses == null)
						continue;
					foreach(ItemAttributeBonus bonus in item.attributeBonuses)
					{
						int ci = Array.IndexOf(Attributes, bonus.attribute);
						if(ci >= 0)
							attrValues[ci] += bonus.value;
					}
				}
			}

			int ret = attrValues[index];

			// Special case for leadership stat
			if(attr == PlayerAttribute.Leadership)
			{
				// Level is clamped to 1..11, so Levels[0] is never read. Example: level 0 adds 200
				// and level 15 adds 1300.
				int l = Mathf.Clamp(Level, 1, Tables.MaxLevel);
				ret += Tables.Levels[l].Leadership;
			}

			return ret;
		}

		public override void NewGame()
		{
			base.NewGame();

			Skills.Clear();
			AvailableSkillPoints = 0;
		}

		#endregion

		/////////////////////////////////////////////////////////////////////////
		#region protected methods

		protected override JObject DoToElementary()
		{
			JObject data = base.DoToElementary();
			data["skillPoints"] = AvailableSkillPoints;
			if(Skills.Count > 0)
			{
				// Blank names are dropped, and the key is left out when no skill remains.
				var array = new JArray(Skills.Count);
				foreach(string skill in Skills)
					if(!skill.IsNullOrWhiteSpace())
						array.Add(skill);
				if(array.Count > 0)
					data["skills"] = array;
			}
			// Written only when true, so a missing key stands for no blessing.
			if(hasGodBlessing)
				data["hasGodBlessing"] = true;
			return data;
		}

		protected override void DoFromElementary(JObject data)
		{
			base.DoFromElementary(data);

			AvailableSkillPoints = Mathf.Max(0, data.Int("skillPoints"));

			// Clearing first makes the load replace the skills instead of merging them. The
			// reverse walk does not matter for a set.
			Skills.Clear();
			var array = data.Array("skills");
			if(array != null)
				for(int i=array.Count-1;i>=0;i--)
				{
					string skill = array.String(i);
					if(!skill.IsNullOrWhiteSpace())
						Skills.Add(skill);
				}

			hasGodBlessing = data.Bool("hasGodBlessing");
		}

		Spell ResolveSpellUpgrade(Spell spell)
		{
			// The first entry whose base spell matches and whose skill is learned wins. Example:
			// Wizard.IceArrow with IceCold resolves to Wizard.IceArrow.Up.
			for(int i=0;i<Tables.SpellUpgrades.Length;i++)
				if(spell.className == Tables.SpellUpgrades[i].Spell && Skills.Contains(Tables.SpellUpgrades[i].Skill))
					return Spell.Find(Tables.SpellUpgrades[i].Upgrade);
			return spell;
		}

		void CheckSpellModification(Spell spell)
		{
			// The prefix also matches the upgraded Wizard.IceArrow.Up, so the 25% damage boost
			// stacks with the upgrade. The cast expects such spells to be IceArrowSpell.
			if(State.ContainsKey(IceArrowItemBuffTag) && spell.className.StartsWith("Wizard.IceArrow"))
			{
				IceArrowSpell ias = (IceArrowSpell)spell;
				ias.minDamageFactor *= 1.25f;
				ias.maxDamageFactor *= 1.25f;
			}
			if(State.ContainsKey(FireSpellsItemBuffTag) && spell.className.StartsWith("Wizard.Fire"))
			{
				// Lowers rage cost by one but never below 1, so 3 becomes 2 and 1 stays 1.
				spell.rageCost = Mathf.Max(1, spell.rageCost-1);
			}
		}

		#endregion
	}
}
