/*
 * Contract for animations a sequence can hold. Each is given an owner stack and a target tile, can
 * be played and stopped, and reports when it has finished. ActionBase.Perform sets owner and
 * target before passing each one to a sequence.
 */
using UnityEngine;

public interface IAnimation {

	bool isFinished { get; }

	string currentEvent { get; }

	void SetAnimationSequence (AnimationSequence animationSequence);

	void SetOwner (CreatureStack stack);

	void SetTarget (FieldTile tile);

	void ReleaseAnimationSequence (AnimationSequence animationSequence);

	void Play ();

	void Stop ();
		
}
