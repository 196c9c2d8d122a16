/*
 * Battle event whose power is the player's army power and which does not prompt on difficulty. On
 * a win it reports the trickster achievement if any army slot is empty, then hands the
 * notification to the base handling.
 */
using Braveland.Book2.GameData;
using Braveland.GameData;
using PPTech;
using LitJson;
using System.Collections;

namespace Braveland.Book2
{
    public class MirrorBattleEvent : BattleEvent
    {
        public MirrorBattleEvent()
        {
            _promptIfDifficult = false;
        }

        protected override float GetBattlePower()
        {
            return Save.Current.Player.ArmyPower;
        }

        public override IEnumerator ProcessNotification(JValue notification)
        {
            if (notification.Bool("win"))
            {
                var player = GameData.Player.Current;
                // Stops at the first empty slot, so the achievement is reported only once per win.
                for (int i = 0, count = player.SlotCount; i < count; ++i)
                {
                    if (player.GetEquippedArmy(i) == null)
                    {
                        AchievementManager.ReportAchievement("trickster");
                        break;
                    }
                }
            }
            return base.ProcessNotification(notification);
        }
    }
}
