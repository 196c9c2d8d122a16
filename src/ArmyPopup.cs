using UnityEngine;

using Braveland.GameData;

/// <summary>
/// Lists the hero's army, one text per slot; the button closes it.
/// </summary>
public class ArmyPopup : Popup
{

	public TextMesh[] slots;
	public PPButtonBase okButton;

	protected bool _locked;
	protected bool _tutorial;

	protected override void OnConfigure ()
	{
		for (int i = 0; i < slots.Length; ++i) {
			PlayerArmySlot slot = Save.Current.Player.GetEquippedArmy (i);
			slots [i].text = slot != null ? slot.Creature.className + " " + slot.Count : "";
		}
	}

	protected override void OnOpen ()
	{
		okButton.Tap = Close;
	}

}
