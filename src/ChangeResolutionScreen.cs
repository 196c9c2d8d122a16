using UnityEngine;

/// <summary>
/// The resolution that the player chose, kept in PlayerPrefs.
/// </summary>
public static class ChangeResolutionScreen
{

	public static void ConfigureResolution ()
	{
		if (PlayerPrefs.HasKey ("ResolutionWidth"))
			Screen.SetResolution (PlayerPrefs.GetInt ("ResolutionWidth"), PlayerPrefs.GetInt ("ResolutionHeight"), true);
	}

}
