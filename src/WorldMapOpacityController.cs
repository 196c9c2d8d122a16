/*
 * Opacity controller that, once started and while WorldMap.animateOpacity is on, fades to a new
 * opacity instead of jumping. The setter stores the clamped target in _opacity, and a single
 * Animate coroutine steps the base opacity toward it.
 */
using UnityEngine;
using System.Collections;

public class WorldMapOpacityController : PPOpacityController
{

	bool _animating;
	
	public float animationTime = 1.0F;

	[System.NonSerialized]
	float _opacity = 1.0F;
	
	public override float opacity
	{
		get {
			if (!_started)
				return base.opacity;
				
			return _opacity;
		}
		
		set {
			value = Mathf.Clamp01 (value);
			
			if (!_started || !WorldMap.animateOpacity) {
				_opacity = value;
				base.opacity = value;
				return;
			}
			
			// A repeated target changes nothing. A new target during a fade only moves the goal,
			// and the running coroutine follows it.
			if (value == _opacity)
				return;
				
			_opacity = value;
			
			if (!_animating)
				StartCoroutine (Animate ());
		}
	}
	
	public override void Start ()
	{
		if (_started)
			return;

		base.Start ();
		
		_opacity = base.opacity;
	}
	
	IEnumerator Animate ()
	{
		_animating = true;
		
		while (base.opacity != _opacity) {
			// Each frame steps by deltaTime/animationTime, so a full 0-to-1 fade takes
			// animationTime seconds. With 1 second at 60 fps, that is about 0.0167 per frame. The
			// step stops exactly on the target.
			float dt = Time.deltaTime / animationTime;
			float tmp;

			tmp = base.opacity;
			if (tmp > _opacity) {
				tmp -= dt;
				if (tmp < _opacity)
					tmp = _opacity;
			} else {
				tmp += dt;
				if (tmp > _opacity)
					tmp = _opacity;
			}
			
			base.opacity = tmp;

			yield return null;
		}
	
		_animating = false;
	}

}
