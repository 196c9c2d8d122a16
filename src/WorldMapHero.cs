/*
 * Hero figure on the world map. It keeps its depth tied to its height through the map's GetZForY,
 * and remembers the node it stands on and the previous one. It also switches its sprite between
 * idle and walking and flips it to face the travel direction.
 */
using UnityEngine;

public class WorldMapHero : MonoBehaviour
{

	[PPSpriteProperty]
	public string idleAnimation;
	[PPSpriteProperty]
	public string walkAnimation;
	public WorldMapView map;

	public float speed;

	PPSprite _sprite;
	Transform _transform;
	Vector3 _position;

	public Node node { get; private set; }
	public Node prevNode { get; private set; }
	/// <summary>
	/// Setting the position writes x and y and recomputes z from y, so a hero lower on the map gets
	/// a smaller z.
	/// </summary>
	public Vector2 position 
	{
		get {	return _position; }
		set {
			_position.x = value.x;		
			_position.y = value.y;		
			_position.z = map.GetZForY (value.y);		
			_transform.position = _position;		
		}
	}

	void Awake ()
	{
		_sprite = GetComponent<PPSprite> ();
		_transform = transform;
		_position = _transform.position;
		// The depth is fixed at wake-up too, so the hero is layered right before its position is
		// first set.
		_position.z = map.GetZForY (_position.y);
		_transform.position = _position;
	}

	public void SetNode (Node current, Node prev, bool setHero)
	{
		// The node being left loses its hero flag before the new node is taken.
		if (node != null)
			node.SetHasHero (false);
		node = current;
		// With no previous node, the current one stands in for it, so prevNode is null only when
		// current is.
		prevNode = prev != null ? prev : current;
		if (setHero && node != null)
			node.SetHasHero (true);
	}
	
	public void SetDirection (Vector2 direction)
	{
		// Mirrors the sprite for a negative x. Zero or positive x keeps the sprite facing its
		// default way.
		_sprite.scale = direction.x < 0 ? new Vector2 (-1, 1) : new Vector2 (1, 1);
	}

	public void SetWalking (float animationSpeed)
	{
		_sprite.Play (walkAnimation);
		if (animationSpeed != 1)
			_sprite.Speed (animationSpeed);
	}

	public void SetIdle ()
	{
		_sprite.Play (idleAnimation);
	}

}
