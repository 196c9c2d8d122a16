/*
 * Sets a stack's count from this component's inspector value and hands back the Creature on the
 * same object. Configure reports whether that Creature exists, and the editor gizmo labels the
 * count.
 */
using UnityEngine;

public class CreatureStackBuilder : CreatureStackBuilderBase
{
    public int count;

    public override bool Configure()
    {
        return GetComponent<Creature>() != null;
    }

    public override Creature ConfigureStack(CreatureStack stack)
    {
        stack.count = count;

        // Unity defers Destroy until after the current update, so the GetComponent below still
        // runs normally.
        Destroy(this);
        return GetComponent<Creature>();
    }

    private void OnDrawGizmos()
    {
        TextGizmo.Draw(transform.position, count.ToString());
    }
}
