/*
 * Plays a sprite's "_rare" variant now and then. After a random wait between the builder's minimum
 * and maximum times, the rare animation plays at the builder's speed. On its "@finished" event the
 * start sprite resumes and a new wait is drawn. The component is disabled when the sprite lacks a
 * start sprite or a rare variant, and while its opacity controller reports zero.
 */
using UnityEngine;

public class WorldMapUnitRare : MonoBehaviour, IPPOpacityControllable
{
	
	PPSprite _sprite;

	string _rareAnimation;
	float _waitTime;
	float _playSpeed = 1;
	
	void Awake ()
	{
		_sprite = GetComponent<PPSprite> ();
		if (!_sprite || string.IsNullOrEmpty (_sprite.startSprite)) {
			enabled = false;
			return;
		}
		
		// The rare animation's name is the start sprite's name with "_rare" appended.
		_rareAnimation = _sprite.startSprite + "_rare";
		if (!_sprite.HasSprite (_rareAnimation)) {
			_rareAnimation = null;
			enabled = false;
		}
	}

	void Start ()
	{
		_sprite.opacityController.Register (this);

		WorldMapSceneBuilder builder = WorldMap.current.builder;

		_waitTime = Random.Range (builder.minRareTime, builder.maxRareTime);
		_playSpeed = builder.rarePlaySpeed;
	}

	void Update ()
	{
		if (_waitTime > 0) {
			_waitTime -= Time.deltaTime;

			// _waitTime is held at 0 while the rare animation plays, so Update does nothing until
			// ResetRare draws a new wait.
			if (_waitTime <= 0) {
				_waitTime = 0;
				_sprite.Play (_rareAnimation);
				_sprite.Speed (_playSpeed);
				_sprite.Event ("@finished", ResetRare);
			}
		}
	}

	void OnDestroy ()
	{
		if (_sprite && _sprite.opacityController) {
			_sprite.opacityController.Unregister (this);
		}
	}

	void ResetRare (string name, PPSprite sprite)
	{
		_sprite.Play (_sprite.startSprite);

		WorldMapSceneBuilder builder = WorldMap.current.builder;

		_waitTime = Random.Range (builder.minRareTime, builder.maxRareTime);
	}

	#region IPPOpacityControllable implementation

	public  void ControllerOpacityChanged (float value)
	{
		// A disabled component gets no Update, so the countdown pauses while the sprite is
		// invisible.
		enabled = value > 0;
	}

	#endregion
}
