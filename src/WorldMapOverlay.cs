/*
 * Marks an object as a world map overlay, with a background flag.
 */
using UnityEngine;

public class WorldMapOverlay : MonoBehaviour
{

	public bool background;

}
