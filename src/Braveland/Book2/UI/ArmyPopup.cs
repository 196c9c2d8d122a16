/*
 * Army popup with a skills tab. A tap on the tab is ignored while locked or in tutorial. Otherwise
 * it spawns the popup the button references, pushes this one back on z, and closes this one once
 * the new popup reports visible.
 */
using System.Collections;
using UnityEngine;

namespace Braveland.Book2.UI
{
    public class ArmyPopup : global::ArmyPopup
    {
        public PPButtonBase skillsButton;

        protected override void OnOpen()
        {
            skillsButton.Tap = OnHeaderTabTap;
            base.OnOpen();
        }

        protected override void OnClose()
        {
            // Cleared on close so taps no longer reach this popup.
            skillsButton.Tap = null;
            base.OnClose();
        }

        private void OnHeaderTabTap(PPButtonBase button)
        {
            if (_locked || _tutorial) return;

            _locked = true;

            Popup popup = ((GameObject) Instantiate(button.ObjectReference, transform.position, Quaternion.identity)).GetComponent<Popup>();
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
    }
}
