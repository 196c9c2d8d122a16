/// <summary>
/// Easing function signature taking start, end and a progress value, next to an enum naming one
/// curve each. WorldMapView calls Easings.easeInOutCubic this way, with progress running from 0 to
/// 1.
/// </summary>
public delegate float EasingFunc (float start, float end, float value);

public enum EasingType
{
	linear,
	clerp,
	spring,
	easeInQuad,
	easeOutQuad,
	easeInOutQuad,
	easeInCubic,
	easeOutCubic,
	easeInOutCubic,
	easeInQuart,
	easeOutQuart,
	easeInOutQuart,
	easeInQuint,
	easeOutQuint,
	easeInOutQuint,
	easeInSine,
	easeOutSine,
	easeInOutSine,
	easeInExpo,
	easeOutExpo,
	easeInOutExpo,
	easeInCirc,
	easeOutCirc,
	easeInOutCirc,
	easeInBounce,
	easeOutBounce,
	easeInOutBounce,
	easeInBack,
	easeOutBack,
	easeInOutBack,
	easePunchSinus,
	easeInElastic,
	easeOutElastic,
	easeInOutElastic
}
