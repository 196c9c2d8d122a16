/*
 * Abstract contract for components that validate and fill in a stack.
 */
using UnityEngine;

public abstract class CreatureStackBuilderBase : MonoBehaviour
{
    public abstract bool Configure();
    public abstract Creature ConfigureStack(CreatureStack stack);
}
