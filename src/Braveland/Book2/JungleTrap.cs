/*
 * Hidden trap placed on a battle tile. Creatures may walk onto it, it stops their movement and it
 * is never shown as a target. Activate detaches it from its tile, rolls whether a trap is really
 * there and fades out the cover. When sprung, it shows the trap, snaps it shut, applies damage and
 * the effect, and fades out. Finally it waits for the particles to end and destroys itself. Sounds
 * are requested in Awake and released in OnDestroy, so each reference is held for the object's
 * lifetime.
 */
using UnityEngine;
using System.Collections;

namespace Braveland.Book2
{
	public class JungleTrap : Activatable
	{
		/// <summary>
		/// Chance that the hidden object is a trap. The cover is removed either way.
		/// </summary>
		[Range(0.0f, 1.0f)]
		public float probability = 0.5f;
		public ActionDamage damage;
		public ActionEffect effect;

		[SerializeField] PPSprite _coverSprite;
		[SerializeField] PPSprite _trapSprite;
		/// <summary>
		/// Animation played on _trapSprite when the trap snaps shut.
		/// </summary>
		[PPSpriteProperty("@_trapSprite")] [SerializeField] string _trapSpriteClosed;
		[SerializeField] ParticleReference _particleEffect;
		[SerializeField] [PPSoundAlias] string _wooshSound;
		[SerializeField] [PPSoundAlias] string _springSound;

		PPSound _wooshSoundRef;
		PPSound _springSoundRef;

		public override bool isPassable
		{
			get { return true; }
		}

		protected override bool canBePassedThrough
		{
			get { return true; }
		}

		public override bool stopMovement
		{
			get
			{
				return true;
			}
		}

		public override bool markAsTarget
		{
			get { return false; }
		}

		void Awake()
		{
			_wooshSoundRef = GlobalSingletonBehaviour<PPSoundManager>.current.RequestSound(_wooshSound);
			_springSoundRef = GlobalSingletonBehaviour<PPSoundManager>.current.RequestSound(_springSound);
		}

		void OnDestroy()
		{
			GlobalSingletonBehaviour<PPSoundManager>.current.ReleaseSound(_wooshSoundRef);
			_wooshSoundRef = null;
			GlobalSingletonBehaviour<PPSoundManager>.current.ReleaseSound(_springSoundRef);
			_springSoundRef = null;
		}

		public override IEnumerator Activate(AnimationSequence animationSequence, CreatureStack activator)
		{
			// Detached before any animation, so the tile no longer holds the trap while the
			// coroutine is running.
			tile.DetachPlaceable(this);

			// 0 never springs and 1 or more always springs, which covers Random.value being able
			// to return exactly 1. Example: 0.5 springs when the roll is below 0.5.
			bool isTrap = (probability > 0.0f && (probability >= 1.0f || Random.value < probability));

			GlobalSingletonBehaviour<PPSoundManager>.current.PlaySound(_wooshSoundRef);

			// Move the cover effect
			_particleEffect.Play();

			float time = 0;
			while(time < 0.5f)
			{
				// Cross-fades over half a second. At 0.25 seconds the cover is at half opacity,
				// and so is the trap if it is present.
				float t = time/0.5f;
				_coverSprite.opacity = 1.0f-t;
				if(isTrap)
					_trapSprite.opacity = t;
				yield return null;
				time += Time.deltaTime;
			}

			// Sets the final values, since the loop ends before t reaches exactly 1.
			_coverSprite.opacity = 0.0f;
			if(isTrap)
				_trapSprite.opacity = 1.0f;

			// Check if trap won
			if(isTrap)
			{
				yield return new WaitForSeconds(0.5f);

				GlobalSingletonBehaviour<PPSoundManager>.current.PlaySound(_springSoundRef);

				// Animate animal trap snap-in
				_trapSprite.Play(_trapSpriteClosed);

				// This creature is done for
				Apply(animationSequence, activator);

				yield return new WaitForSeconds(0.5f);

				// Fade out
				time = 0;
				while(time < 0.5f)
				{
					_trapSprite.opacity = 1.0f-time/0.5f;
					yield return null;
					time += Time.deltaTime;
				}
			}

			// Destroys the object only once the particle effect is no longer alive.
			while(_particleEffect.IsAlive())
				yield return null;

			Destroy(gameObject);
		}

		void Apply(AnimationSequence animationSequence, CreatureStack activator)
		{
			if(damage.maxValue > 0)
			{
				// Damage comes with no dealer action or stack and a factor of 1, and is skipped
				// when maxValue is not positive.
				activator.TakeActionDamage(null, null, damage, 1.0f, animationSequence);
			}

			// Add ambush effect to this creature
			if(effect.effect != null && effect.successPercent > 0)
			{
				// Random.Range(0,100) gives 0 to 99, so a successPercent of 30 succeeds on 30 of
				// the 100 values, and 100 or more always succeeds.
				if(effect.successPercent >= 100 || effect.successPercent > Random.Range(0,100))
				{
					BattleScene.current.AddEffect(effect.effect, null, activator, 1);
				}
			}
		}
	}
}
