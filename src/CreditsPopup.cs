/// <summary>
/// The credits; the button closes them.
/// </summary>
public class CreditsPopup : Popup
{

	public PPButtonBase okButton;

	protected override void OnOpen ()
	{
		okButton.Tap = Close;
	}

}
