using System.Linq;
using UnityEngine;

namespace BattleMap { }
namespace BattleMap.Decor { }

/// <summary>
/// The tiles' parent; its position is the field's top left corner and size the area the tiles
/// cover.
/// </summary>
public class BattleField : MonoBehaviour
{
    public Vector2 size;

    /// <summary>
    /// Maps y from the top down to the bottom onto ObjectsLast down by ObjectsZStep, so lower
    /// objects draw in front.
    /// </summary>
    public float GetZForY(float y)
    {
        float k = (transform.position.y - y) / size.y;
        return Mathf.Lerp(BattleMapLayers.ObjectsLast, BattleMapLayers.ObjectsLast - BattleMapLayers.ObjectsZStep, k);
    }

    public FieldTile GetTile(Vector2 position)
    {
        return GetComponentsInChildren<FieldTile>().OrderBy(t => ((Vector2)t.transform.position - position).sqrMagnitude).First();
    }
}
