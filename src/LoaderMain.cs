using System.Collections;
using UnityEngine;

/// <summary>
/// The loader scene: fits its background to the camera, finishes the main load and goes on to the main menu.
/// </summary>
public class LoaderMain : MonoBehaviour
{

	public BackgroundSprite background;

	protected virtual void ConfigureBackground (float newSize)
	{
	}

	IEnumerator Start ()
	{
		ConfigureBackground (camera.orthographicSize);
		Loader.FinishLoadingMain ();
		yield return null;
		Braveland.GameData.ProductsManager.LoadLevel ("mainmenu");
	}

}
