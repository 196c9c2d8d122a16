/*
 * Marks its stack as summoned, and on any damage reports the stack dead at once without running an
 * animation coroutine.
 */
using UnityEngine;
using System.Collections;

namespace Braveland.Book2
{
	public class JinnFakeCreature : CreatureScript
	{
		public override void Configure(CreatureStack stack)
		{
			stack.isSummoned = true;
		}

		public override IEnumerator OnTakeDamage(ActionBase dealerAction,
			CreatureStack dealer, BattlePlayer dealerPlayer,
			ref int damage, ref bool isAlive)
		{
			isAlive = false;
			return null;
		}
	}
}
