/// <summary>
/// Looks up tutorial text by key through Localization.GetMessage and returns the result.
/// </summary>
public static class BattleTutorialLogic
{

	public static string GetMessage (string key)
	{
		return Localization.GetMessage (key);
	}

}
