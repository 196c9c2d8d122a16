/*
 * Targeted heal on a living stack, using the resurrect healing mode. The amount is a random factor
 * between the two heal factors, times leadership, scaled by wisdom.
 */
using UnityEngine;
using Braveland.Book2.GameData;
using Braveland.GameData;

namespace Braveland.Book2
{
    public class HealSpell : TargetedSpell
    {
        public float minHealFactor;
        public float maxHealFactor;
        public float wisdomBonus;

        public override void Apply(FieldTile target)
        {
            CreatureStack stack = target.creature;
            if (!stack || stack.isDead) return;

            Book2.GameData.Player player = Book2.GameData.Player.Current;
            int leadership = player.GetAttributeValue(PlayerAttribute.Leadership);
            int wisdom = player.GetAttributeValue(PlayerAttribute.Wisdom);

            // Factor 1.5, leadership 10, wisdom 2 and wisdomBonus 0.25 give floor(15 × 1.5) = 22.
            int healValue = Mathf.FloorToInt(Random.Range(minHealFactor, maxHealFactor)*leadership*(1.0f+wisdom*wisdomBonus));
            stack.TakeHealing(null, this, healValue, CreatureStackHealing.Resurrect, animationSequence);
        }
    }
}
