using UnityEngine;

/// <summary>
/// What a creature kind is worth: found by class name among the creature prefabs.
/// </summary>
public class CreatureMetadata : MonoBehaviour
{
    public string className;
    public int leadership;
    public float coolness = 1f;

    public static CreatureMetadata Find(string className)
    {
        return Resources.Load<CreatureMetadata>(className);
    }
}
