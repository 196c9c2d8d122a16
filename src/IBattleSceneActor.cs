/// <summary>
/// Something that takes part in the round order: a creature stack or a timed effect.
/// </summary>
public interface IBattleSceneActor
{
    int initiative { get; }
    float order { get; }
    int extraOrder { get; }
    BattleSceneActorType type { get; }
    bool expired { get; }
}
