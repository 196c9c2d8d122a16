/*
 * Places a trap on a free tile, with leadership added to its damage and wisdom stored as a
 * multiplier, then acts as its own animation. When the trap has an opacity controller, the spell
 * queues itself in the animation sequence and fades the trap in. The animation counts as finished
 * once the fade clears _opacityController, so Apply must run before Play.
 */
using UnityEngine;
using Braveland.Book2.GameData;
using Braveland.GameData;

namespace Braveland.Book2
{
    public class SpawnTrapSpell : TargetedSpell, IAnimation
    {
        public Trap trapPrototype;
        public float minDamageFactor;
        public float maxDamageFactor;
        public float wisdomBonus;
        
        private PPOpacityController _opacityController;

        /// <summary>
        /// True once the fade is done, or when the trap had no opacity controller.
        /// </summary>
        bool IAnimation.isFinished
        {
            get { return !_opacityController; }
        }

        string IAnimation.currentEvent
        {
            get { return null; }
        }

        void IAnimation.SetAnimationSequence(AnimationSequence animationSequence)
        {
            // nothing
        }

        void IAnimation.SetOwner(CreatureStack owner)
        {
            // nothing
        }

        void IAnimation.SetTarget(FieldTile tile)
        {
            // nothing
        }

        void IAnimation.ReleaseAnimationSequence(AnimationSequence animationSequence)
        {
            // nothing
        }

        void IAnimation.Play()
        {
            StartCoroutine(AnimateOpacity());
        }

        void IAnimation.Stop()
        {
            // nothing
        }
        
        public override void Apply(FieldTile target)
        {
            if (!target.IsFreeFor(trapPrototype)) return;

            Book2.GameData.Player player = Book2.GameData.Player.Current;
            int leadership = player.GetAttributeValue(PlayerAttribute.Leadership);

            Trap trap = (Trap)Instantiate(trapPrototype);
            // Traps with no damage type default to physical.
            if (trap.damage.type == ActionDamageType.None) trap.damage.type = ActionDamageType.Physical;
            trap.damage.minValue += Mathf.FloorToInt(minDamageFactor*leadership);
            trap.damage.maxValue += Mathf.FloorToInt(maxDamageFactor*leadership);
            // Wisdomless traps get factor 1; wisdomBonus 0.1 with wisdom 5 gives 1.5.
            trap.damageFactor = 1.0f + wisdomBonus*Book2.GameData.Player.Current.GetAttributeValue(PlayerAttribute.Wisdom);
            trap.player = this.player;

            // If the scene refuses placement, the copy is destroyed so no stray trap remains.
            if (!SingletonBehaviour<BattleScene>.current.PlaceObject(trap, target))
            {
                Destroy(trap.gameObject);
                return;
            }

            trap.gameObject.SetActive(true);

            _opacityController = trap.GetComponent<PPOpacityController>();
            if (_opacityController)
            {
                animationSequence.Play(this);
            }
        }

        private System.Collections.IEnumerator AnimateOpacity()
        {
            _opacityController.opacity = 0.0f;
            // Waits at least one frame, and until textures finish loading, before fading.
            do
            {
                yield return null;
            }
            while (PPTextureManager.current.isLoading);

            const float step = 2.0f;
            // Rising 2 per second, the fade lasts about half a second.
            while (_opacityController.opacity < 1.0f)
            {
                yield return null;
                _opacityController.opacity += step*Time.deltaTime;
            }

            _opacityController = null;
        }
    }
}
