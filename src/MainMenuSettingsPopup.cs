/// <summary>
/// A Popup that adds nothing, so it opens, fades and closes just as the base class does.
/// </summary>
public class MainMenuSettingsPopup : Popup
{
}
