/*
 * Hands the scene's script, node container and itself to the map in Awake. It also holds the
 * rare-animation timing that WorldMapUnitRare reads.
 */
using UnityEngine;

public class WorldMapSceneBuilder : MonoBehaviour
{
	
	public WorldMap map;
	public WorldMapScript script;
	public Transform nodes;

	public float minRareTime;
	public float maxRareTime;
	public float rarePlaySpeed = 1;

	void Awake ()
	{
		map.builder = this;
		map.script = script;
		map.nodesContainer = nodes;
	}

}
