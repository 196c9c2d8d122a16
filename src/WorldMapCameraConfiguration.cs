using UnityEngine;

/// <summary>
/// Configures the world map camera.
/// </summary>
/// <seealso cref="PPGraphicsCore"/>
public class WorldMapCameraConfiguration : MonoBehaviour
{

	/// <summary>
	/// Unused by the shown code; the configured size comes only from PPGraphicsCore.
	/// </summary>
	public float iPhoneZoomSize;

	void OnPPGraphicsCoreConfigured ()
	{
		Camera c = camera;
		PPGraphicsCore gfx = AutoSingletonBehaviour<PPGraphicsCore>.current;

		float orthoSize = gfx.originalCameraSize;
		// Caps the camera at the configured size; a camera already smaller keeps its own size.
		if (c.orthographicSize >= orthoSize) {
			c.orthographicSize = orthoSize;
			return;
		}
	}

}
