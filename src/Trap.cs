using System.Collections;

/// <summary>
/// A player's trap: the first enemy stack that comes onto it takes its damage, then it is gone.
/// </summary>
public class Trap : Activatable
{
    public ActionDamage damage;
    public float damageFactor = 1f;
    public BattlePlayer player;

    public override bool isPassable
    {
        get { return true; }
    }

    public override IEnumerator Activate(AnimationSequence animationSequence, CreatureStack activator)
    {
        if (activator.player != player)
        {
            tile.DetachPlaceable(this);
            activator.TakeActionDamage(null, null, damage, damageFactor, animationSequence);
            Destroy(gameObject);
        }

        yield break;
    }
}
