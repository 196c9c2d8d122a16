using UnityEngine;

/// <summary>
/// A background image of the given size; the area uvArea of it fills backgroundSize in world space.
/// </summary>
public class BackgroundSprite : MonoBehaviour
{

	public Vector2 size;
	public Rect uvArea;
	public Vector2 backgroundSize;

}
