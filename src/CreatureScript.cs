using System.Collections;
using UnityEngine;

/// <summary>
/// A creature's special behaviour; a returned routine runs in the animation sequence.
/// </summary>
public class CreatureScript : MonoBehaviour
{
    public virtual void Configure(CreatureStack stack)
    {
    }

    public virtual IEnumerator OnTakeDamage(ActionBase dealerAction, CreatureStack dealer, BattlePlayer dealerPlayer, ref int damage, ref bool isAlive)
    {
        return null;
    }

    public virtual IEnumerator OnDeath(CreatureStack killer, BattlePlayer killerPlayer)
    {
        return null;
    }

    public virtual void OnNewTurn()
    {
    }

    public virtual void OnNextCreatureTurn(CreatureStack stack)
    {
    }
}
