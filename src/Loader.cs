using UnityEngine;

/// <summary>
/// Level loading; the main load runs from the boot screen until the loader scene finishes it.
/// </summary>
public static class Loader
{

	public static bool isLoadingMain { get; private set; }

	public static void LoadMain (string name)
	{
		isLoadingMain = true;
		Application.LoadLevel (name);
	}

	public static void FinishLoadingMain ()
	{
		isLoadingMain = false;
	}

	public static void LoadLevel (string name)
	{
		Application.LoadLevel (name);
	}

}
