using UnityEngine;

/// <summary>
/// A prefab shown on a stack while its effect is the newest one with a visual.
/// </summary>
public class CreatureStackEffectVisual : MonoBehaviour
{
    /// <summary>
    /// The cookie is the copy on the stack.
    /// </summary>
    public object StartVisualization(CreatureStack stack)
    {
        var copy = (GameObject)Instantiate(gameObject, stack.transform.position, Quaternion.identity);
        copy.transform.parent = stack.transform;
        return copy;
    }

    public void StopVisualization(object cookie, CreatureStack stack)
    {
        Destroy((GameObject)cookie);
    }
}
