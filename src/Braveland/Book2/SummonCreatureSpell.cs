/*
 * Summons a creature stack on a free tile, sized from leadership and wisdom, and can cap how many
 * of its summons stay alive. It fades the new stack in as its own animation, and after that the
 * scene animates tile actions. _opaque and _stack carry state from Apply to the fade coroutine,
 * and isFinished turns true when _opaque is cleared.
 */
using System.Collections.Generic;
using Braveland.Book2.GameData;
using Braveland.GameData;
using PPTech;
using UnityEngine;

namespace Braveland.Book2
{
    public class SummonCreatureSpell : TargetedSpell, IAnimation
    {
        public Creature creature;
        public float minFactor;
        public float maxFactor;
        public float wisdomBonus;

        public int summonLimit;

        private IPPOpaque _opaque;
        private CreatureStack _stack;

        /// <summary>
        /// Summons from this spell instance in creation order, with the oldest leaving first when
        /// the cap is hit.
        /// </summary>
        private Queue<CreatureStack> _summons;

        bool IAnimation.isFinished
        {
            get { return _opaque == null; }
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
            if (!target.IsFreeForCreature(creature)) return;

            Book2.GameData.Player player = Book2.GameData.Player.Current;
            // Points for the summon: floor(random factor × leadership × (1 + wisdomBonus ×
            // wisdom)).
            int leadership = Mathf.FloorToInt(Random.Range(minFactor, maxFactor)*player.GetAttributeValue(PlayerAttribute.Leadership)*(1.0f+wisdomBonus*player.GetAttributeValue(PlayerAttribute.Wisdom)));
            // The stack size is leadership points divided by the creature's leadership cost, at least 1.
            // Example: 45 points at cost 10 gives 4.
            int count = Mathf.Max(1, leadership/creature.metadata.leadership);
            _stack = SingletonBehaviour<BattleScene>.current.InstantiateCreature(creature, this.player, target, count);
            _stack.isSummoned = true;
            _stack.creature.Look(this.player.onRightSide);
            _opaque = _stack.creature.opacityController ? (IPPOpaque)_stack.creature.opacityController : _stack.creature.sprite;

            // A limit of 0 or less turns the cap off, and no queue is kept.
            if (summonLimit > 0)
            {
                if (_summons != null)
                {
                    // Kills the oldest summons until one place is left for the new stack; with
                    // limit 2 and two queued, the first dies.
                    while (_summons.Count > summonLimit-1)
                    {
                        CreatureStack summon = _summons.Dequeue();
                        // Dead or destroyed summons leave the queue without another death.
                        if (summon && !summon.isDead)
                            summon.Die(animationSequence, null, this.player);
                    }
                }

                if (_summons == null)
                    _summons = new Queue<CreatureStack>(summonLimit);
                _summons.Enqueue(_stack);
            }

            // Without an opacity target the fade is skipped and tile actions run at once.
            if (_opaque != null)
                animationSequence.Play(this);
            else
                SingletonBehaviour<BattleScene>.current.AnimateTileActions(_stack, animationSequence);
        }

        private System.Collections.IEnumerator AnimateOpacity()
        {
            _opaque.opacity = 0.0f;
            do
            {
                yield return null;
            }
            while (PPTextureManager.current.isLoading || PPSoundManager.current.isLoading);

            const float step = 2.0f;
            while (_opaque.opacity < 1.0f)
            {
                yield return null;
                _opaque.opacity += step*Time.deltaTime;
            }

            _opaque = null;
            // Tile actions for the new stack start only after it is fully visible.
            SingletonBehaviour<BattleScene>.current.AnimateTileActions(_stack, animationSequence);
        }
    }
}
