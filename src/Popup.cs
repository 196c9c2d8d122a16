/*
 * The popup's life runs through two coroutines: Unity's Start fades it in before its hooks run,
 * and Close starts a second one that fades out and then destroys the object. isVisible is true
 * only from the end of the fade-in until closing begins, and HeroPopup polls it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Opens as configure, fade in, appear, open; closes as close, fade out, destroy.
/// </summary>
public class Popup : MonoBehaviour
{

	const float FadeTime = 0.25f;

	public PPOpacityController opacityController;

	/// <summary>
	/// Makes any Close after the first a no-op, so repeated taps start only one fade-out and one
	/// Destroy.
	/// </summary>
	bool _closing;

	public bool isVisible { get; private set; }

	protected virtual void OnConfigure ()
	{
	}

	protected virtual void OnAppear ()
	{
	}

	protected virtual void OnOpen ()
	{
	}

	protected virtual void OnClose ()
	{
	}

	/// <summary>
	/// Unity calls this when the object is destroyed, which here follows the fade-out in
	/// CloseLogic.
	/// </summary>
	protected virtual void OnDestroy ()
	{
	}

	IEnumerator Start ()
	{
		OnConfigure ();
		// Because Start is a coroutine, OnAppear and OnOpen wait for the fade-in, so handlers
		// wired in OnOpen cannot fire while it runs.
		yield return StartCoroutine (Fade (0, 1));
		isVisible = true;
		OnAppear ();
		OnOpen ();
	}

	public void Close ()
	{
		if (_closing)
			return;

		_closing = true;
		StartCoroutine (CloseLogic ());
	}

	public void Close (PPButtonBase button)
	{
		Close ();
	}

	IEnumerator CloseLogic ()
	{
		OnClose ();
		isVisible = false;
		yield return StartCoroutine (Fade (1, 0));
		Destroy (gameObject);
	}

	IEnumerator Fade (float from, float to)
	{
		// With no opacity controller there is no fade, and the popup shows or goes at once.
		if (!opacityController)
			yield break;

		// t / FadeTime may stop short of 1 inside the loop, so the end value is set after it.
		for (float t = 0; t < FadeTime; t += Time.deltaTime) {
			opacityController.opacity = Mathf.Lerp (from, to, t / FadeTime);
			yield return null;
		}

		opacityController.opacity = to;
	}

}
