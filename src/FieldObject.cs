using UnityEngine;

/// <summary>
/// Anything that stands on a field tile.
/// </summary>
public class FieldObject : MonoBehaviour
{
    public FieldTile tile { get; set; }

    public virtual bool isPassable
    {
        get { return false; }
    }

    public virtual FieldObjectType type
    {
        get { return FieldObjectType.Placeable; }
    }
}
