/*
 * Instant animation step that shifts the battle rage button's value by delta, clamped between 0
 * and the user player's mana. It reports itself finished at once under the configured signal
 * event.
 */
using UnityEngine;

namespace Braveland.Book2
{
    public class ManaCounterAnimation : AnimationBase
    {
        public string signalEvent;
        public int delta;

        public override void Play()
        {
            var player = SingletonBehaviour<BattleScene>.current.userPlayer as BattlePlayer;
            // Skipped when the user player is not a BattlePlayer.
            if (player)
                SingletonBehaviour<BattleScene>.current.rageButton.value = Mathf.Clamp(SingletonBehaviour<BattleScene>.current.rageButton.value + delta, 0, player.mana);
        }

        public override string currentEvent
        {
            get { return signalEvent; }
        }

        public override bool isFinished
        {
            get { return true; }
        }
    }
}
