using UnityEngine;

/// <summary>
/// An animation part of an action's object; the action plays its parts in its sequence.
/// </summary>
public class AnimationBase : MonoBehaviour, IAnimation
{
    public virtual bool isFinished
    {
        get { return true; }
    }

    public virtual string currentEvent
    {
        get { return null; }
    }

    public virtual void SetAnimationSequence(AnimationSequence animationSequence)
    {
    }

    public virtual void SetOwner(CreatureStack stack)
    {
    }

    public virtual void SetTarget(FieldTile tile)
    {
    }

    public virtual void ReleaseAnimationSequence(AnimationSequence animationSequence)
    {
    }

    public virtual void Play()
    {
    }

    public virtual void Stop()
    {
    }
}
