using UnityEngine;

/// <summary>
/// Loads the example's battle; each test runs the first frame (the set-up) itself.
/// </summary>
public abstract class BattleTest : SceneTest
{
    protected BattleTest()
    {
        Load("battle");
    }

    protected static BattleScene Scene => BattleScene.current;

    protected static FieldTile Tile(int index) => Find<FieldTile>("tile" + index);

    protected static CreatureStack At(int index) => Tile(index).creature;

    protected static CreatureStack Add(string creature, BattlePlayer player, int tile, int count)
        => Scene.InstantiateCreature(Resources.Load<Creature>(creature), player, Tile(tile), count);
}
