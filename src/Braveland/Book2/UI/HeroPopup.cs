/*
 * Hero popup with a skills tab and an items tutorial step. The skills tab works like the army
 * popup's: it spawns the referenced popup, pushes this one back, and closes this one once the new
 * one is visible. With the items tutorial on, StartLogic instead finds a new, unequipped item and
 * locks every control except that item's slot button. It points an arrow at the button and, after
 * the tap, opens the items popup on that slot, then restores the controls and runs the base logic.
 */
using System.Collections;
using Braveland.Book2.GameData;
using Braveland.GameData;
using UnityEngine;

namespace Braveland.Book2.UI
{
    public class HeroPopup : global::HeroPopup
    {
        public const string TutorialId = "items";

        public PPButtonBase skillsButton;

        protected override void OnOpen()
        {
            skillsButton.Tap = OnHeaderTabTap;
            base.OnOpen();
        }

        protected override void OnClose()
        {
            skillsButton.Tap = null;
            base.OnClose();
        }

        private void OnHeaderTabTap(PPButtonBase button)
        {
            if (_locked) return;

            _locked = true;

            var popup = ((GameObject)Instantiate(button.ObjectReference, transform.position, Quaternion.identity)).GetComponent<Popup>();
            transform.Translate(0.0f, 0.0f, 5.0f);
            popup.gameObject.SetActive(true);
            StartCoroutine(WaitForPopup(popup));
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

        protected override void StartLogic()
        {
            if (WorldMap.current.itemsTutorial)
                StartCoroutine(ItemsTutorialCoroutine());
            else
                base.StartLogic();
        }

        private IEnumerator ItemsTutorialCoroutine()
        {
            Book2.GameData.Player player = Book2.GameData.Player.Current;
            Save save = Save.Current;

            // An item is pending if it is new and not already equipped in its own slot.
            PlayerItem itemInfo = player.Items.Find(x => x.IsNew && player.GetEquippedItem(x.Item.slot) != x.Item);
            // With no such item, the tutorial is marked done and normal logic runs; the save is
            // not stored here.
            if (itemInfo == null)
            {
                WorldMap.current.itemsTutorial = false;
                save.Progress.completedTutorials.Add(TutorialId);
                base.StartLogic();
                yield break;
            }

            Book2.GameData.Item item = itemInfo.Item;

            okButton.ShouldReceiveInput = false;
            armyButton.ShouldReceiveInput = false;
            skillsButton.ShouldReceiveInput = false;
            
            for (int i = 0; i < _slots.Count; ++i)
                _slots[i].button.ShouldReceiveInput = false;

            // Locks the tab so a skills tap cannot start while the tutorial runs.
            _locked = true;

            for (int i = 0; i < _slots.Count; ++i)
            {
                // Only the slot matching the item's slot is used, and the loop breaks after it.
                if (_slots[i].slot != item.slot) continue;

                var button = _slots[i].button;
                button.ShouldReceiveInput = true;

                var pos = button.transform.position;
                pos.z -= 5.0f;
                var msg = (BattleTutorialMessageArrow)Instantiate(WorldMap.current.tutorialMessageArrowPrototype, pos, UnityEngine.Quaternion.identity);
                msg.right = pos.x > 0.0f;
                msg.text = BattleTutorialLogic.GetMessage("Tutorial2.Items.2");
                while (!button.fireAction)
                    yield return null;
                msg.Close();

                pos = transform.position;
                pos.z -= 5.0f;
                // Placed at this popup's position, shifted 5 toward negative z.
                var popup = (HeroItemsPopup)Instantiate(itemsPopupPrototype, pos, UnityEngine.Quaternion.identity);
                popup.slot = item.slot;
                popup.gameObject.SetActive(true);
                StartCoroutine(WaitForItems(popup));

                button.ShouldReceiveInput = false;
                break;
            }

            // Controls return right after the items popup opens, and that popup runs its own
            // tutorial part since the flag is still set.
            okButton.ShouldReceiveInput = true;
            armyButton.ShouldReceiveInput = true;
            skillsButton.ShouldReceiveInput = true;

            for (int i = 0; i < _slots.Count; ++i)
                _slots[i].button.ShouldReceiveInput = true;

            _locked = false;

            base.StartLogic();
        }
    }
}
