using System.Collections.Generic;
using UnityEngine;

using Braveland.GameData;

/// <summary>
/// One row of the items popup: the item's image and buttons.
/// </summary>
public class HeroItemView : MonoBehaviour
{

	public PPButtonBase iconButton;
	public PPButtonBase itemButton;
	public PPButtonBase sellButton;
	public PPSprite itemImage;
	public bool isNew;
	public PlayerItem item;

}

/// <summary>
/// A row for each of the hero's items of one slot; tapping a row puts its item on.
/// </summary>
public class HeroItemsPopup : Popup
{

	public PPButtonBase okButton;
	public HeroItemView itemPrototype;
	public PlayerItemSlot slot;

	protected List<HeroItemView> _items = new List<HeroItemView> ();
	/// <summary>
	/// The row of the item worn in the slot.
	/// </summary>
	protected HeroItemView _acceptedItem;

	protected override void OnConfigure ()
	{
		Player player = Save.Current.Player;
		foreach (PlayerItem item in player.Items) {
			if (item.Item.slot != slot)
				continue;

			HeroItemView view = Instantiate (itemPrototype) as HeroItemView;
			view.name = item.Item.name;
			view.transform.parent = transform;
			view.transform.localPosition = new Vector3 (0, 100 - 60 * _items.Count, -1);
			view.gameObject.SetActive (true);
			view.item = item;
			view.isNew = item.IsNew;
			view.itemImage.bundle = item.Item.iconBundle;
			view.itemImage.Play (item.Item.iconSprite);
			if (item.Item == player.GetEquippedItem (slot))
				_acceptedItem = view;
			_items.Add (view);
		}
	}

	protected override void OnOpen ()
	{
		okButton.Tap = Close;
		foreach (HeroItemView view in _items)
			view.itemButton.Tap = view.iconButton.Tap = OnItemTap;
	}

	void OnItemTap (PPButtonBase button)
	{
		_acceptedItem = _items.Find (x => x.itemButton == button || x.iconButton == button);
		_acceptedItem.item.IsNew = false;
		Save.Current.Player.EquipItem (_acceptedItem.item.Item);
		Save.Current.Store ();
	}

}
