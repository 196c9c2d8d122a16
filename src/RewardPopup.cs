using UnityEngine;

/// <summary>
/// Shows what the hero got; the button closes it.
/// </summary>
public class RewardPopup : Popup
{

	public PPTextMesh message;
	public PPTextMesh reward;
	public PPSprite icon;
	public PPButtonBase okButton;

	protected override void OnOpen ()
	{
		okButton.Tap = Close;
	}

}
