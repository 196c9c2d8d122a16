using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Braveland.GameData;

/// <summary>
/// One item slot of the hero popup: its button and the icon of the item worn there.
/// </summary>
public class HeroSlotView : MonoBehaviour
{

	public PPButtonBase button;
	public PlayerItemSlot slot;
	public PPSprite icon;

}

/// <summary>
/// The items the hero wears; a slot opens the list of its items, the army button the army popup.
/// </summary>
public class HeroPopup : Popup
{

	public PPButtonBase okButton;
	public PPButtonBase armyButton;
	public HeroItemsPopup itemsPopupPrototype;

	protected bool _locked;
	protected List<HeroSlotView> _slots = new List<HeroSlotView> ();

	protected override void OnConfigure ()
	{
		_slots.AddRange (GetComponentsInChildren<HeroSlotView> ());
		UpdateSlots ();
	}

	protected override void OnOpen ()
	{
		StartLogic ();
	}

	/// <summary>
	/// Wires the buttons; taps are ignored while another popup opens from this one.
	/// </summary>
	protected virtual void StartLogic ()
	{
		okButton.Tap = OnOkTap;
		armyButton.Tap = OnArmyTap;
		foreach (HeroSlotView view in _slots)
			view.button.Tap = OnSlotTap;
	}

	void OnOkTap (PPButtonBase button)
	{
		if (!_locked)
			Close ();
	}

	/// <summary>
	/// The army popup takes this one's place once it is visible.
	/// </summary>
	void OnArmyTap (PPButtonBase button)
	{
		if (_locked)
			return;

		_locked = true;
		Popup popup = Instantiate (WorldMap.current.armyPopupPrototype, transform.position, Quaternion.identity) as Popup;
		transform.Translate (0, 0, 5);
		popup.gameObject.SetActive (true);
		StartCoroutine (CloseWhenVisible (popup));
	}

	IEnumerator CloseWhenVisible (Popup popup)
	{
		do {
			yield return null;
		} while (!popup.isVisible);

		Close ();
	}

	void OnSlotTap (PPButtonBase button)
	{
		if (_locked)
			return;

		_locked = true;
		Vector3 pos = transform.position;
		pos.z -= 5;
		HeroItemsPopup popup = Instantiate (itemsPopupPrototype, pos, Quaternion.identity) as HeroItemsPopup;
		popup.slot = _slots.Find (x => x.button == button).slot;
		popup.gameObject.SetActive (true);
		StartCoroutine (WaitForItems (popup));
	}

	/// <summary>
	/// Once the items popup is gone, shows what the hero wears now and takes taps again.
	/// </summary>
	protected IEnumerator WaitForItems (HeroItemsPopup popup)
	{
		while (popup)
			yield return null;

		UpdateSlots ();
		_locked = false;
	}

	void UpdateSlots ()
	{
		foreach (HeroSlotView view in _slots) {
			Item item = Save.Current.Player.GetEquippedItem (view.slot);
			view.icon.bundle = item != null ? item.iconBundle : null;
			view.icon.Play (item != null ? item.iconSprite : null);
		}
	}

}
