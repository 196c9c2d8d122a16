/*
 * Level-up popup. On configure it shows the next level and the attribute gain, applies the level
 * up with its skill points and stores the save. It plays a sound on open and releases it on
 * destroy. Its button closes the popup when more level ups are pending, and otherwise opens the
 * skill popup and closes this one once that is visible.
 */
using PPTech;
using PPTech.Components;
using UnityEngine;
using System.Collections;
using Braveland.GameData;

namespace Braveland.Book2.UI
{
    public class LevelUpPopup : Popup
    {
        public TextMesh level;
        public TextMesh leadership;
        [PPSoundAlias]
        public string sound;
        public PPButtonBase button;
        public TextMesh rewardText;
        public Popup skillPopupPrototype;

        private PPSound _sound;
        private bool _locked;

        protected override void OnConfigure()
        {
            base.OnConfigure();

            Braveland.Book2.GameData.Player player = Braveland.Book2.GameData.Player.Current;

            // Shown before LevelUp runs, hence the + 1.
            level.text = (player.Level+1).ToString();
            // Gain is the difference between the next and current level rows, so 30 and 24 give
            // +6.
            leadership.text = Tables.Attributes[0].GetLocalizedTitle() + " +" + (player.LevelTable[player.Level+1].Leadership - player.LevelTable[player.Level].Leadership).ToString();
            // Read for the current level before LevelUp changes it.
            int pointsCount = player.GetSkillPointsToLevelUp(player.Level);
            rewardText.text = PPText.Wrap(Localization.GetMessageFormat("LevelUp.NewSkillPoints", pointsCount.ToString()), 20);

            player.LevelUp(pointsCount);
            Save.Current.Store();

            _sound = PPSoundManager.current.RequestSound(sound);
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            PPSoundManager.current.PlaySound(_sound);

            button.Tap = OnButtonTap;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            PPSoundManager.current.ReleaseSound(_sound);
        }

        private void OnButtonTap(PPButtonBase button)
        {
            // Guards against double taps; it is never reset, so the button acts once.
            if (_locked) return;

            _locked = true;

            if (Braveland.Book2.GameData.Player.Current.ShouldLevelUp() > 0)
            {
                Close(button);
            }
            else
            {
                var popup = (Popup)Instantiate(skillPopupPrototype, transform.position, Quaternion.identity);
                transform.Translate(0.0f, 0.0f, 5.0f);
                popup.gameObject.SetActive(true);
                StartCoroutine(WaitForPopup(popup));
            }
        }

        private IEnumerator WaitForPopup(Popup popup)
        {
            do
            {
                yield return null;
            }
            while (!popup.isVisible);

            Close();
        }
    }
}
