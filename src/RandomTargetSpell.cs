using UnityEngine;

/// <summary>
/// Deals its damage to a random living enemy stack, whatever tile it is cast on.
/// </summary>
public class RandomTargetSpell : Spell
{
    public override void Apply(FieldTile target)
    {
        var scene = BattleScene.current;
        var enemies = (player == scene.userPlayer ? scene.enemyPlayer : scene.userPlayer).aliveArmy;
        if (enemies.Count > 0)
        {
            base.Apply(enemies[Random.Range(0, enemies.Count)].tile);
        }
    }
}
