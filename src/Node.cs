using UnityEngine;

/// <summary>
/// A place on the map the hero can stand on.
/// </summary>
public class Node : MonoBehaviour
{

	public bool hasHero { get; private set; }

	public void SetHasHero (bool hasHero)
	{
		this.hasHero = hasHero;
	}

}
