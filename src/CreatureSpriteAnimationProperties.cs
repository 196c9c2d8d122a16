/*
 * Serializable sprite animation name, chosen through PPSpriteProperty, with the frame rate to play
 * it at.
 */
using UnityEngine;

[System.Serializable]
public struct CreatureSpriteAnimationProperties
{
	[PPSpriteProperty]
	public string name;
	
	public float fps;

}
