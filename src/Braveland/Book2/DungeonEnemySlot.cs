/*
 * Places one enemy creature stack in a dungeon battle, driven by DungeonSession's enemy army and
 * leadership range. Configure runs first: it picks this slot's creature and rolls a stack size, or
 * destroys the slot object and returns false when the slot stays empty. ConfigureStack then
 * depends on the creature data that Configure stored. It spawns a copy of that creature's object
 * and hands back its Creature component.
 */
using UnityEngine;

namespace Braveland.Book2
{
	using GameData;

	public class DungeonEnemySlot : CreatureStackBuilderBase
	{
		/// <summary>
		/// Number of creatures in the stack, set by Configure from the rolled leadership.
		/// </summary>
		int _creatureCount;
		CreatureMetadata _creatureData;
		public int slotNumber;

		/////////////////////////////////////////////////////////////////////////
		public override bool Configure()
		{
			CreatureMetadata[] army = DungeonSession.enemyArmy;
			if(army == null)
			{
				// No army, no problem
				Destroy(gameObject);
				return false;
			}

			// When the army size has no row in UnitPlacement, slotNumber is used directly as the
			// army index.
			int slot = slotNumber;

			// Find the creature for this slot
			if(army.Length > 0 && army.Length <= Braveland.GameData.Tables.UnitPlacement.Length)
			{
				slot = -1;
				// UnitPlacement has one row per army size, so row Length-1 lists the placement
				// order. Example: for a 3-unit army, if order[1] equals slotNumber, this slot
				// shows army[1]. If no entry matches, slot stays -1 and the slot is removed.
				int[] order = Braveland.GameData.Tables.UnitPlacement[army.Length - 1];
				for(int i=0;i<order.Length;i++)
					if(order[i] == slotNumber)
					{
						slot = i;
						break;
					}
			}

			if(slot < 0 || slot >= army.Length)
			{
				// No creature for the slot
				Destroy(gameObject);
				return false;
			}

			CreatureMetadata meta = army[slot];
			if(meta == null)
			{
				Destroy(gameObject);
				return false;
			}

			// Random.Range with int arguments excludes its upper bound, so the +1 makes
			// maxLeadership a possible roll.
			int leadership = UnityEngine.Random.Range(DungeonSession.minLeadership, DungeonSession.maxLeadership+1);
			if(leadership < meta.leadership)
			{
				Destroy(gameObject);
				return false;
			}

			_creatureData = meta;
			// Integer division gives whole creatures. Example: a roll of 110 with a creature
			// leadership of 25 gives 4. A roll below one creature's leadership was already
			// rejected, so the count is at least 1.
			_creatureCount = leadership / meta.leadership;
			return true;
		}

		/////////////////////////////////////////////////////////////////////////
		public override Creature ConfigureStack(CreatureStack stack)
		{
			// Valid only after Configure returned true, because _creatureData is unset otherwise.
			GameObject source = _creatureData.gameObject;
			GameObject go = (GameObject)(Instantiate(source));
			go.name = _creatureData.className;
			CreatureStackBuilderBase builder = go.GetComponent<CreatureStackBuilderBase>();
			// The copy's own stack builder is removed so the spawned creature carries no builder
			// of its own; the slot object is then destroyed.
			if(builder != null)
				Destroy(builder);
			Destroy(gameObject);

			stack.count = _creatureCount;
			return go.GetComponent<Creature>();
		}

		///////////////////////////////////////////////////////////
		void OnDrawGizmos()
		{
			// Draws a red 50-unit cube in the slot's local space so the slot can be seen in the
			// editor.
			Gizmos.matrix = transform.localToWorldMatrix;
			Gizmos.color = Color.red;
			Gizmos.DrawCube(Vector3.zero, 50 * Vector3.one);
		}
	}
}
