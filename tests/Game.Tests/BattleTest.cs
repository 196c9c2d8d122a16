using UnityEngine;

/// <summary>
/// Loads the example's battle; a test runs the first frame (the set-up) itself.
/// </summary>
public abstract class BattleTest : SceneTest
{
    protected BattleTest()
    {
        Load("battle");
    }

    protected static BattleScene Scene
    {
        get { return BattleScene.current; }
    }

    protected static FieldTile Tile(int index)
    {
        return Find<FieldTile>("tile" + index);
    }

    protected static CreatureStack At(int index)
    {
        return Tile(index).creature;
    }

    protected static CreatureStack Add(string creature, BattlePlayer player, int tile, int count)
    {
        return Scene.InstantiateCreature(Resources.Load<Creature>(creature), player, Tile(tile), count);
    }

    protected static CreatureStackEffectBuilder Effect(CreatureStackEffectIndication indication, CreatureStackEffectType type)
    {
        var effect = new GameObject("effect").AddComponent<CreatureStackEffectBuilder>();
        effect.indication = indication;
        effect.type = type;
        return effect;
    }
}
