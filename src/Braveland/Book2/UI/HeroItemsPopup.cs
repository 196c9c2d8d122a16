/*
 * Runs when the items tutorial is active at open. The coroutine turns off every button and points
 * an arrow at the first new item that is not the accepted one, then waits for the player to tap
 * it. Afterwards it turns all buttons back on and records the tutorial as completed in the save.
 */
using System.Collections;
using Braveland.Book2.GameData;
using Braveland.GameData;

namespace Braveland.Book2.UI
{
    public class HeroItemsPopup : global::HeroItemsPopup
    {
        protected override void OnOpen()
        {
            base.OnOpen();
            if (WorldMap.current.itemsTutorial)
                StartCoroutine(ItemsTutorialCoroutine());
        }
        
        private IEnumerator ItemsTutorialCoroutine()
        {
            Save save = Save.Current;

            okButton.ShouldReceiveInput = false;
            for (int i = 0; i < _items.Count; ++i)
            {
                var it = _items[i];
                it.iconButton.ShouldReceiveInput = false;
                it.itemButton.ShouldReceiveInput = false;
                it.sellButton.ShouldReceiveInput = false;
            }

            for (int i = 0; i < _items.Count; ++i)
            {
                var it = _items[i];
                // Only the first matching item gets the arrow; if none match, the tutorial ends at
                // once.
                if (it.isNew && _acceptedItem != it)
                {
                    it.itemButton.ShouldReceiveInput = true;
                    it.iconButton.ShouldReceiveInput = true;
                    var pos = it.itemImage.transform.position;
                    pos.z -= 5.0f;
                    var msg = (BattleTutorialMessageArrow)Instantiate(WorldMap.current.tutorialMessageArrowPrototype, pos, UnityEngine.Quaternion.identity);
                    // The arrow's direction follows which quadrant of the screen the item is in.
                    msg.right = pos.x > 0.0f;
                    msg.down = pos.y < 0.0f;
                    msg.text = BattleTutorialLogic.GetMessage("Tutorial2.Items.3");
                    // Polls each frame until either of the item's two buttons fires.
                    while (!it.itemButton.fireAction && !it.iconButton.fireAction)
                        yield return null;
                    msg.Close();
                    it.itemButton.ShouldReceiveInput = false;
                    it.iconButton.ShouldReceiveInput = false;
                    break;
                }
            }
            
            okButton.ShouldReceiveInput = true;
            for (int i = 0; i < _items.Count; ++i)
            {
                var it = _items[i];
                it.iconButton.ShouldReceiveInput = true;
                it.itemButton.ShouldReceiveInput = true;
                it.sellButton.ShouldReceiveInput = true;
            }

            // Completion is stored even when no item was highlighted.
            WorldMap.current.itemsTutorial = false;
            save.Progress.completedTutorials.Add("items");
            save.Store();
        }
    }
}
