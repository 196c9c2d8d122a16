/*
 * Random-target damage spell whose damage range grows with the player's leadership, scaled by
 * wisdom, computed once in Awake.
 */
using UnityEngine;
using Braveland.GameData;

namespace Braveland.Book2
{
    public class FireRainSpell : RandomTargetSpell
    {
        public float minDamageFactor;
        public float maxDamageFactor;
        public float wisdomBonus;

        protected override void Awake()
        {
            base.Awake();
            int leadership = Save.Current.Player.GetAttributeValue(PlayerAttribute.Leadership);
            int wisdom = Save.Current.Player.GetAttributeValue(PlayerAttribute.Wisdom);
            if (damage.type == ActionDamageType.None) damage.type = ActionDamageType.Magical;
            // Bonus = floor(factor × leadership × (1 + wisdomBonus × wisdom)); factor 0.5,
            // leadership 20, wisdomBonus 0.1 and wisdom 3 give floor(10 × 1.3) = 13 added to the
            // base.
            damage.minValue += Mathf.FloorToInt(minDamageFactor*leadership*(1.0f+wisdomBonus*wisdom));
            damage.maxValue += Mathf.FloorToInt(maxDamageFactor*leadership*(1.0f+wisdomBonus*wisdom));
        }
    }
}
