/*
 * Battle constants shared across code: the default creature move speed and a critical factor of
 * 1.5.
 */
using UnityEngine;

public static class Global
{
	#region Battle Behavior
		
	public const float DefaultCreatureMoveSpeed = 150.0F;
	
	public const float CriticalFactor = 1.5f;

	#endregion
}
