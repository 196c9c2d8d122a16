using UnityEngine;

public static class Chat
{

	/// <summary>
	/// Kept in PlayerPrefs under "SkipChats".
	/// </summary>
	public static bool skipChats = PlayerPrefs.GetInt ("SkipChats") == 1;

}
