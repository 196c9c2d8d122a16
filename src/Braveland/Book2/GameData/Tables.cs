/*
 * Fixed game data for Book 2: difficulty factors, player attributes, per-level XP, leadership and
 * monster power, the skill tree, skill-driven spell upgrades and dungeon line-ups. Player passes
 * AvailableAttributes, Levels and Difficulties to its base Configure. At runtime it reads
 * MaxLevel, Levels, SkillPointsPerLevel and SpellUpgrades. The tables are static readonly arrays,
 * but their elements can still be changed.
 */
using System;

using UnityEngine;
using LitJson;

namespace Braveland.Book2.GameData
{
	using RalteNex;
	using Braveland.GameData;

	public static class Tables
	{
		/// <summary>
		/// One row of SpellUpgrades: once Skill is learned, a spell whose class name equals Spell
		/// is replaced by the spell found under Upgrade.
		/// </summary>
		public struct SpellUpgradeInfo
		{
			public string Skill;
			public string Spell;
			public string Upgrade;
		}

		/// <summary>
		/// A dungeon with a first player level and a list of progressively harder level entries.
		/// </summary>
		public struct DungeonInfo
		{
			public int BaseLevel;
			/// <summary>
			/// Every dungeon below has four entries.
			/// </summary>
			public DungeonLevelInfo[] Levels;

			/// <summary>
			/// Returns an index into Levels, not a dungeon. Example: Goblins has BaseLevel 3, so
			/// player level 5 gives 2, level 1 gives 0, and level 10 is clamped to 3.
			/// </summary>
			public int GetDungeonForLevel(int level)
			{
				return Mathf.Clamp(level-BaseLevel, 0, Levels.Length-1);
			}
		}

		public struct DungeonLevelInfo
		{
			/// <summary>
			/// Each inner array is one row of creature class names, which CalculateAveragePower
			/// resolves with CreatureMetadata.Find.
			/// </summary>
			public string[][] Units;
			/// <summary>
			/// Inclusive leadership range for the level; the rows' strength is estimated from it.
			/// </summary>
			public int MinLeadership;
			public int MaxLeadership;

			/// <summary>
			/// Sums an estimated strength for every unit in every row and divides by the number of
			/// rows, giving the mean per row.
			/// </summary>
			public float CalculateAveragePower()
			{
				float ret = 0.0f;

				for(int row=0;row<Units.Length;row++)
					for(int i=0;i<Units[row].Length;i++)
					{
						CreatureMetadata cmeta = CreatureMetadata.Find(Units[row][i]);
						// The leadership divisions are integer divisions, so whole creatures are
						// counted at each end of the range. Example: with range 80..100 and a
						// creature leadership of 30, this gives 0.5*(2+3)=2.5 creatures, so 2.5*30
						// = 75 leadership, times coolness.
						ret += 0.5f*(MinLeadership/cmeta.leadership + MaxLeadership/cmeta.leadership) * cmeta.leadership * cmeta.coolness;
					}

				// The total is divided by the row count, not by the unit count.
				return ret/Units.Length;
			}
		}

		/// <summary>
		/// One node of the skill tree. There are four skills in each of five branches: Fire, Ice,
		/// Nature, Might and Wisdom.
		/// </summary>
		public struct SkillInfo
		{
			/// <summary>
			/// Unique name. It is stored in Player.Skills and matched by SpellUpgrades and by the
			/// WisdomMaster check.
			/// </summary>
			public string Id;
			/// <summary>
			/// Cost in skill points, from 2 to 5 in this table.
			/// </summary>
			public int Cost;
			/// <summary>
			/// Id of the prerequisite skill; empty for branch roots. Example: WisdomMaster needs
			/// WisdomConcentration, which needs WisdomAdvanced.
			/// </summary>
			public string DependsOn;
			/// <summary>
			/// Optional action run with the player when the skill is gained: it raises an attribute
			/// bonus or adds a spell such as Wizard.IceTrap. Many entries leave it null.
			/// </summary>
			public Action<Player> OnAchieve;
			/// <summary>
			/// Names one of the EnableXBranch keys for the Fire, Ice and Nature skills. Might and
			/// Wisdom skills leave it empty.
			/// </summary>
			public string Variable;
		}

		////////////////////////////////////////////////////////////////////////
		#region constants

		public const string EnableFireBranch = "enableFireBranch";
		public const string EnableNatureBranch = "enableNatureBranch";
		public const string EnableIceBranch = "enableIceBranch";

		/// <summary>
		/// Equals the last index of Levels, which has 12 entries with index 0 as a blank
		/// placeholder. GetAttributeValue clamps to this value.
		/// </summary>
		public const int MaxLevel = 11;
		/// <summary>
		/// GetSkillPointsToLevelUp returns this for every level.
		/// </summary>
		public const int SkillPointsPerLevel = 3;

		#endregion

		#region tables

		/// <summary>
		/// Three difficulty entries, in order from armyFactor 0.7 to 1.3, while the gold and
		/// compensation factors fall. The first entry has no leadershipExtra list. In the others,
		/// leadership rises from entry to entry and extra is set only on some entries.
		/// </summary>
		public static readonly DifficultyInfo[] Difficulties = new DifficultyInfo[]
		{
			new DifficultyInfo() { armyFactor = 0.7f, goldIncomeFactor = 0.53f, compensationFactor = 0.15f, dungeonGoldFactor = 1.0f, dungeonXPFactor = 0.5f },
			new DifficultyInfo()
			{
				armyFactor = 1.0f, goldIncomeFactor = 0.39f, compensationFactor = 0.1f,
				leadershipExtra = new DifficultyExtraInfo[]
				{
					new DifficultyExtraInfo() { leadership = 50 },
					new DifficultyExtraInfo() { leadership = 260 },
					new DifficultyExtraInfo() { leadership = 320 },
					new DifficultyExtraInfo() { leadership = 400, extra = 0.1f },
					new DifficultyExtraInfo() { leadership = 620, extra = 0.1f },
					new DifficultyExtraInfo() { leadership = 760 },
					new DifficultyExtraInfo() { leadership = 920 },
					new DifficultyExtraInfo() { leadership = 1200 },
				},
				dungeonGoldFactor = 1.0f, dungeonXPFactor = 0.3f
			},
			new DifficultyInfo()
			{
				armyFactor = 1.3f, goldIncomeFactor = 0.28f, compensationFactor = 0.05f,
				leadershipExtra = new DifficultyExtraInfo[]
				{
					new DifficultyExtraInfo() { leadership = 50 },
					new DifficultyExtraInfo() { leadership = 260 },
					new DifficultyExtraInfo() { leadership = 320, extra = 0.07f },
					new DifficultyExtraInfo() { leadership = 400, extra = 0.13f },
					new DifficultyExtraInfo() { leadership = 620, extra = 0.16f },
					new DifficultyExtraInfo() { leadership = 920, extra = 0.17f },
					new DifficultyExtraInfo() { leadership = 1200, extra = 0.17f },
				},
				dungeonGoldFactor = 0.5f, dungeonXPFactor = 0.15f
			}
		};

		/// <summary>
		/// These five attributes set the size of Player's cached value array. Any other attribute
		/// reads as 0.
		/// </summary>
		public static readonly PlayerAttribute[] AvailableAttributes = new PlayerAttribute[]
		{
			PlayerAttribute.Leadership, PlayerAttribute.Attack, PlayerAttribute.Endurance,
			PlayerAttribute.Wisdom, PlayerAttribute.Knowledge
		};

		///////////////////////////////////////////////////////////////////
		public static readonly LevelInfo[] Levels = new LevelInfo[]
		{
			new LevelInfo(), // level 0
			new LevelInfo() { XP = 200, Leadership = 200 },
			new LevelInfo() { XP = 1000, Leadership = 220, MonsterPower = 100 },
			new LevelInfo() { XP = 2700, Leadership = 260, MonsterPower = 200 },
			new LevelInfo() { XP = 5000, Leadership = 320, MonsterPower = 260 },
			new LevelInfo() { XP = 10000, Leadership = 400, MonsterPower = 350 },
			new LevelInfo() { XP = 16000, Leadership = 500, MonsterPower = 480 },
			new LevelInfo() { XP = 25000, Leadership = 620, MonsterPower = 600 },
			new LevelInfo() { XP = 40000, Leadership = 760, MonsterPower = 780 },
			new LevelInfo() { XP = 60000, Leadership = 920, MonsterPower = 1000 },
			new LevelInfo() { XP = 300000, Leadership = 1100, MonsterPower = 1150 },
			new LevelInfo() { XP = 900000, Leadership = 1300, MonsterPower = 1280 },
		};

		///////////////////////////////////////////////////////////////////
		public static readonly SkillInfo[] Skills = new SkillInfo[]
		{
			new SkillInfo { Id = "FireIron", Cost = 2, Variable = EnableFireBranch,
				OnAchieve = (p) => { p.AttributeBonuses[PlayerAttribute.Endurance]++; } },
			new SkillInfo { Id = "FireSquall", DependsOn = "FireIron", Cost = 5,
				Variable = EnableFireBranch },
			new SkillInfo { Id = "FireInfernal", DependsOn = "FireIron", Cost = 4,
				Variable = EnableFireBranch,
				OnAchieve = (p) => { p.AddSpell(Spell.Find("Wizard.FireInfernal")); } },
			new SkillInfo { Id = "FireInfernal2", DependsOn = "FireInfernal",
				Cost = 3, Variable = EnableFireBranch },

			new SkillInfo { Id = "IceCold", Cost = 2, Variable = EnableIceBranch },
			new SkillInfo { Id = "IceArmor", DependsOn = "IceCold", Cost = 3, Variable = EnableIceBranch },
			new SkillInfo { Id = "IceFury", DependsOn = "IceArmor", Cost = 4, Variable = EnableIceBranch },
			new SkillInfo { Id = "IceTrap", DependsOn = "IceCold", Cost = 5, Variable = EnableIceBranch,
				OnAchieve = (p) => { p.AddSpell(Spell.Find("Wizard.IceTrap")); } },

			new SkillInfo { Id = "NatureInstinct", Cost = 3, Variable = EnableNatureBranch },
			new SkillInfo { Id = "NatureChild", DependsOn = "NatureInstinct", Cost = 4, Variable = EnableNatureBranch },
			new SkillInfo { Id = "NatureWisdom", Cost = 2, Variable = EnableNatureBranch,
				OnAchieve = (p) => { p.AttributeBonuses[PlayerAttribute.Knowledge]++; } },
			new SkillInfo { Id = "NatureLife", DependsOn = "NatureWisdom", Cost = 5,
				Variable = EnableNatureBranch,
				OnAchieve = (p) => { p.AddSpell(Spell.Find("Wizard.NatureResurrection")); } },

			new SkillInfo { Id = "MightTactics", Cost = 2,
				OnAchieve = (p) => { p.AttributeBonuses[PlayerAttribute.Attack]++; } },
			new SkillInfo { Id = "MightAthletics", DependsOn = "MightTactics", Cost = 5 },
			new SkillInfo { Id = "MightShield", DependsOn = "MightTactics", Cost = 4 },
			new SkillInfo { Id = "MightArrows", DependsOn = "MightTactics", Cost = 3 },

			new SkillInfo { Id = "WisdomAdvanced", Cost = 2,
				OnAchieve = (p) => { p.AttributeBonuses[PlayerAttribute.Wisdom]++; } },
			new SkillInfo { Id = "WisdomConcentration", DependsOn = "WisdomAdvanced", Cost = 4 },
			new SkillInfo { Id = "WisdomMaster", DependsOn = "WisdomConcentration", Cost = 5 },
			new SkillInfo { Id = "WisdomEconomy", DependsOn = "WisdomAdvanced", Cost = 5 },
		};

		/// <summary>
		/// ResolveSpellUpgrade scans these in order and stops at the first match.
		/// Wizard.FireInfernal is granted by the FireInfernal skill and upgraded by FireInfernal2.
		/// </summary>
		public static readonly SpellUpgradeInfo[] SpellUpgrades = new SpellUpgradeInfo[]
		{
			new SpellUpgradeInfo
			{
				// The spell names are full class names, the same ones CheckSpellModification
				// matches by prefix.
				Skill = "IceCold", Spell = "Wizard.IceArrow", Upgrade = "Wizard.IceArrow.Up"
			},
			new SpellUpgradeInfo
			{
				Skill = "IceArmor", Spell = "Wizard.IceShield", Upgrade = "Wizard.IceShield.Up"
			},
			new SpellUpgradeInfo
			{
				Skill = "NatureInstinct", Spell = "Wizard.NatureConcentration", Upgrade = "Wizard.NatureConcentration.Up"
			},
			new SpellUpgradeInfo
			{
				Skill = "FireInfernal2", Spell = "Wizard.FireInfernal", Upgrade = "Wizard.FireInfernal.Up"
			},
			new SpellUpgradeInfo
			{
				Skill = "FireSquall", Spell = "Wizard.FireRain", Upgrade = "Wizard.FireRain.Up"
			},
		};

		///////////////////////////////////////////////////////////////////
		public static readonly DungeonInfo[] Dungeons = new DungeonInfo[]
		{
			// Beginning
			new DungeonInfo()
			{
				// The first dungeon, starting at level 1. Its level entries grow from two to four
				// units per row.
				BaseLevel = 1,
				Levels = new DungeonLevelInfo[]
				{
					new DungeonLevelInfo()
					{
						// Three rows per level, each naming creatures that CreatureMetadata.Find
						// must be able to resolve.
						Units = new string[][]
						{
							new string[] { "Peon", "ArcherVagabond" },
							new string[] { "Wulf", "Peon" },
							new string[] { "ArcherVagabond", "Wulf" },
						},
						MinLeadership = 80, MaxLeadership = 100,
					},
					new DungeonLevelInfo()
					{
						Units = new string[][]
						{
							new string[] { "Peon", "ArcherVagabond", "Peon" },
							new string[] { "Wulf", "ArcherVagabond", "Wulf" },
							new string[] { "ArcherVagabond", "Wulf", "ArcherVagabond" },
						},
						MinLeadership = 80, MaxLeadership = 100,
					},
					new DungeonLevelInfo()
					{
						Units = new string[][]
						{
							new string[] { "ArcherVagabond", "ArcherBandit", "ArcherVagabond" },
							new string[] { "Peon", "ArcherBandit", "Peon" },
							new string[] { "Wulf", "ArcherBandit", "Bandit" },
						},
						MinLeadership = 110, MaxLeadership = 120,
					},
					new DungeonLevelInfo()
					{
						Units = new string[][]
						{
							new string[] { "Peon", "ArcherVagabond", "ArcherVagabond", "Peon" },
							new string[] { "Wulf", "ArcherVagabond", "Peon", "Wulf" },
							new string[] { "Peon", "Bandit", "ArcherBandit", "Peon" },
						},
						MinLeadership = 120, MaxLeadership = 130,
					},
				}
			},
			// Goblins
			new DungeonInfo()
			{
				BaseLevel = 3,
				Levels = new DungeonLevelInfo[]
				{
					new DungeonLevelInfo()
					{
						// The last two Goblins levels share the same rows and differ only in their
						// leadership range.
						Units = new string[][]
						{
							new string[] { "GoblinYoung", "Wulf", "GoblinYoung" },
							new string[] { "Wulf", "GoblinBeer", "Wulf" },
							new string[] { "Ghost", "GhostShooter", "Ghost" },
						},
						MinLeadership = 160, MaxLeadership = 180,
					},
					new DungeonLevelInfo()
					{
						Units = new string[][]
						{
							new string[] { "GoblinYoung", "GhostShooter", "GhostShooter", "GoblinYoung" },
							new string[] { "Ghost", "WulfDire", "WulfDire", "Ghost" },
							new string[] { "WulfDire", "GoblinYoung", "WulfDire", "GoblinYoung" },
						},
						MinLeadership = 180, MaxLeadership = 200,
					},
					new DungeonLevelInfo()
					{
						Units = new string[][]
						{
							new string[] { "GoblinYoung", "GoblinSling", "GoblinBeer", "GoblinSling", "GoblinYoung" },
							new string[] { "Wulf", "GhostShooter", "WulfLeader", "GhostShooter", "Wulf" },
							new string[] { "GoblinSling", "Wulf", "WulfDire", "Wulf", "GoblinSling" },
						},
						MinLeadership = 220, MaxLeadership = 240,
					},
					new DungeonLevelInfo()
					{
						Units = new string[][]
						{
							new string[] { "GoblinYoung", "GoblinSling", "GoblinBeer", "GoblinSling", "GoblinYoung" },
							new string[] { "Wulf", "GhostShooter", "WulfLeader", "GhostShooter", "Wulf" },
							new string[] { "GoblinSling", "Wulf", "WulfDire", "Wulf", "GoblinSling" },
						},
						MinLeadership = 310, MaxLeadership = 330,
					},
				}
			},
			// Vagabond swordsmen and accursed mages
			new DungeonInfo()
			{
				BaseLevel = 6,
				Levels = new DungeonLevelInfo[]
				{
					new DungeonLevelInfo()
					{
						// This dungeon starts at level 6, and each of its rows holds five units.
						Units = new string[][]
						{
							new string[] { "Scout", "ArcherVagabond", "Mercenary", "ArcherVagabond", "Scout" },
							new string[] { "Ghost", "Bandit", "ArcherBandit", "Bandit", "Ghost" },
							new string[] { "Scout", "ArcherVagabond", "Footman", "ArcherVagabond", "Scout" },
						},
						MinLeadership = 400, MaxLeadership = 420,
					},
					new DungeonLevelInfo()
					{
						Units = new string[][]
						{
							new string[] { "Student", "Golem", "Student", "Pyromancer", "Student" },
							new string[] { "ArcherVagabond", "Mercenary", "ArcherVagabond", "Mercenary", "ArcherVagabond" },
							new string[] { "GhostShooter", "Ghost", "GhostShooter", "Ghost", "GhostShooter" },
						},
						MinLeadership = 480, MaxLeadership = 500,
					},
					new DungeonLevelInfo()
					{
						Units = new string[][]
						{
							new string[] { "Scout", "GhostShooter", "Scout", "GhostShooter", "Scout" },
							new string[] { "GhostShooter", "Guardian", "GhostShooter", "Guardian", "GhostShooter" },
							new string[] { "Pyromancer", "Guardian", "Student", "Mercenary", "Pyromancer" },
						},
						MinLeadership = 580, MaxLeadership = 600,
					},
					new DungeonLevelInfo()
					{
						Units = new string[][]
						{
							new string[] { "Golem", "Pyromancer", "Pyromancer", "Pyromancer", "Golem" },
							new string[] { "ArcherBandit", "Scout", "Bandit", "Scout", "ArcherBandit" },
							new string[] { "GhostShooter", "Footman", "ArcherVagabond", "Guardian", "GhostShooter" },
						},
						MinLeadership = 680, MaxLeadership = 700,
					},
				}
			},
		};

		#endregion
	}
}
