using System.Collections;

/// <summary>
/// A field object that acts on a stack that comes onto its tile.
/// </summary>
public abstract class Activatable : FieldObject
{
    protected virtual bool canBePassedThrough
    {
        get { return false; }
    }

    public virtual bool stopMovement
    {
        get { return false; }
    }

    public virtual bool markAsTarget
    {
        get { return true; }
    }

    public abstract IEnumerator Activate(AnimationSequence animationSequence, CreatureStack activator);
}
