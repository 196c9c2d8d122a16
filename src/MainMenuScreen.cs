/*
 * A component whose Start only calls the virtual ConfigureSpecial, which does nothing here.
 */
using UnityEngine;

public class MainMenuScreen : MonoBehaviour
{

	public BackgroundSprite background;
	public PPButtonBase settingsButton;

	protected virtual void ConfigureSpecial ()
	{
	}

	void Start ()
	{
		ConfigureSpecial ();
	}

}
