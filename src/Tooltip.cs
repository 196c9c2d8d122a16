using UnityEngine;

/// <summary>
/// Text shown at a point, opening toward the screen centre: mirrored horizontally in the right half
/// and vertically in the upper half.
/// </summary>
public class Tooltip : MonoBehaviour
{

	public PPTextMesh textMesh;
	public string text;

	public void Show (Vector3 position)
	{
		transform.position = position;
		Configure ();
		Invert (position.x > 0, position.y > 0);
	}

	public void Close ()
	{
		Cleanup ();
		Destroy (gameObject);
	}

	protected virtual void Configure ()
	{
		textMesh.text = text;
	}

	protected virtual void Cleanup ()
	{
	}

	/// <summary>
	/// Mirrors the background sprite, then the content.
	/// </summary>
	protected virtual void Invert (bool invertX, bool invertY)
	{
		PPSprite sprite = GetComponent<PPSprite> ();
		Vector2 flip = new Vector2 (invertX ? -1 : 1, invertY ? -1 : 1);
		sprite.scale = Vector2.Scale (sprite.scale, flip);
		sprite.offset = Vector2.Scale (sprite.offset, flip);
		InvertContent (invertX, invertY);
	}

	protected virtual void InvertContent (bool invertX, bool invertY)
	{
		textMesh.transform.localPosition = Vector3.Scale (textMesh.transform.localPosition, new Vector3 (invertX ? -1 : 1, invertY ? -1 : 1, 1));
	}

}
