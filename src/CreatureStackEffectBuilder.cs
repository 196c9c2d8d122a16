using UnityEngine;

/// <summary>
/// An effect's settings, kept on a prefab; BattleScene.AddEffect builds the effect from them.
/// </summary>
public class CreatureStackEffectBuilder : MonoBehaviour
{
    public CreatureStackEffectType type = CreatureStackEffectType.Casted;
    public CreatureStackEffectIndication indication;
    public CreatureStackEffectVisual visual;

    /// <summary>
    /// Added to the stack's attributes.
    /// </summary>
    public int initiative;
    public int speed;
    public int physicalDefense;
    public int magicalDefense;

    /// <summary>
    /// Multiplies the damage the stack deals.
    /// </summary>
    public float damageFactor = 1f;
}
