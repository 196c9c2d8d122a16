/*
 * Single-target magical damage spell. Its base damage range is fixed from leadership in Awake,
 * while wisdom is applied as a multiplier each time the spell hits. An optional effect is added to
 * the struck stack.
 */
using UnityEngine;
using Braveland.GameData;

namespace Braveland.Book2
{
    public class IceArrowSpell : LegacySpell
    {
        public float minDamageFactor;
        public float maxDamageFactor;
        public float wisdomBonus;
        public CreatureStackEffectBuilder effect;

        private ActionDamage _cachedDamage;

        protected override void Awake()
        {
            base.Awake();
            int leadership = Book2.GameData.Player.Current.GetAttributeValue(PlayerAttribute.Leadership);
            _cachedDamage = new ActionDamage
            {
                type = ActionDamageType.Magical,
                minValue = Mathf.FloorToInt(minDamageFactor*leadership),
                maxValue = Mathf.FloorToInt(maxDamageFactor*leadership)
            };
        }

        public override void Apply(FieldTile target)
        {
            CreatureStack stack = targetTile.creature;
            if (stack == null) return;

            // The 1 + wisdomBonus × wisdom multiplier is read at hit time, so wisdom changes after
            // Awake still count; leadership changes do not.
            stack.TakeActionDamage(null, this, _cachedDamage, 1.0f+wisdomBonus*Book2.GameData.Player.Current.GetAttributeValue(PlayerAttribute.Wisdom), animationSequence);
            if (effect)
                SingletonBehaviour<BattleScene>.current.AddEffect(effect, player, stack, 1);
        }
        
        /// <summary>
        /// The damage preview uses factor 1, so it leaves out the wisdom multiplier.
        /// </summary>
        public override DamageInput GetDamageInput(FieldTile target)
        {
            return _cachedDamage.CreateDamageInput(1.0f);
        }
    }
}
