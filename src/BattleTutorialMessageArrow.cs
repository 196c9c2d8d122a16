using UnityEngine;

/// <summary>
/// A tutorial message placed at its target, the arrow pointing at it; the message stands right of
/// and below the target, or left of it when right, above it when down.
/// </summary>
public class BattleTutorialMessageArrow : MonoBehaviour
{

	public PPSprite arrow;
	public PPTextMesh message;
	public bool right;
	public bool down;
	public string text;

	void Start ()
	{
		Vector2 flip = new Vector2 (right ? -1 : 1, down ? -1 : 1);
		arrow.scale = Vector2.Scale (arrow.scale, flip);
		arrow.offset = Vector2.Scale (arrow.offset, flip);
		message.transform.localPosition = Vector3.Scale (message.transform.localPosition, new Vector3 (flip.x, flip.y, 1));
		message.text = text;
	}

	public void Close ()
	{
		Destroy (gameObject);
	}

}
