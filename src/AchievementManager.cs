using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Records each achievement once; no platform service is told.
/// </summary>
public static class AchievementManager
{
	public static readonly HashSet<string> reported = new HashSet<string>();

	public static void ReportAchievement(string id)
	{
		if(reported.Add(id))
			Debug.Log("Achievement " + id);
	}
}
