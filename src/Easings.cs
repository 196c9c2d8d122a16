/// <summary>
/// Easing functions of the EasingFunc shape: value runs from 0 to 1 between start and end.
/// </summary>
public static class Easings
{

	public static float easeInOutCubic (float start, float end, float value)
	{
		value /= .5f;
		end -= start;
		if (value < 1)
			return end / 2 * value * value * value + start;
		value -= 2;
		return end / 2 * (value * value * value + 2) + start;
	}

}
