/*
 * Targeted spell that asks the battle scene to remove effects cast on the creature stack on the
 * tile, if that stack is alive.
 */
using UnityEngine;

namespace Braveland.Book2
{
    public class DispellSpell : TargetedSpell
    {
        public override void Apply(FieldTile target)
        {
            CreatureStack stack = target.creature;
            if (!stack || stack.isDead) return;

            SingletonBehaviour<BattleScene>.current.RemoveCastedEffects(stack);
        }
    }
}
