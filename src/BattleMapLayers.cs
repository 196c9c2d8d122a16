#region using


#endregion

/// <summary>
/// Larger z is further back; a lower value draws on top.
/// </summary>
public static class BattleMapLayers
{
	/// <summary>
	/// Background object layer that is back, stands even behind background objects
	/// </summary>
	public const float Background = 150;

	public const float BackgroundDecorations = 149;

	public const float Tiles = 145;
		
	public const float Objects = 120;
	/// <summary>
	/// World map objects use z from ObjectsLast down by ObjectsZStep, i.e. 50 to 40.
	/// </summary>
	public const float ObjectsZStep = 10;
	public const float ObjectsLast = 50;
	
	/// <summary>
	/// Same value as ObjectsLast and Middle.
	/// </summary>
	public const float Foreground = 50;
	
	public const float Stacks = 45;
	public const float Indicators = 40;
	
	public const float Middle = 50;
	public const float UI = 30;

	public const float Popup = 20;

	public const float Tutorial = 10;

	/// <summary>
	/// The fader layer which covers all the layers.
	/// </summary>
	public const float Fader = 5;
}
