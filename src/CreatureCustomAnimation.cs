/*
 * Serializable pairing of a name with an animation component.
 */
using UnityEngine;

[System.Serializable]
public struct CreatureCustomAnimation
{
	
	public string name;
	
	public AnimationBase animation;

}
