/// <summary>
/// An effect on one stack for a number of rounds, made from its builder's settings. The damage
/// hooks are for effects that change damage or react to it.
/// </summary>
public class CreatureStackEffect
{
    public CreatureStack target;
    public CreatureStackEffectBuilder builder;
    public BattlePlayer player;
    public int rounds;

    /// <summary>
    /// Read from builder on every access, as are Affect and the getters below, so builder must be
    /// set first or a NullReferenceException is thrown.
    /// </summary>
    public CreatureStackEffectType type
    {
        get { return builder.type; }
    }

    /// <summary>
    /// Changes the attributes passed in, not target. The offsets are added and damageFactor is
    /// multiplied, so effects combine in any order: factors of 1.5 and 0.5 give 1 × 1.5 × 0.5 =
    /// 0.75. maxHitPoints, defenseFactor and custom are left unchanged.
    /// </summary>
    public virtual void Affect(CreatureAttributes attributes)
    {
        attributes.initiative += builder.initiative;
        attributes.effectiveSpeed += builder.speed;
        attributes.physicalDefense += builder.physicalDefense;
        attributes.magicalDefense += builder.magicalDefense;
        attributes.damageFactor *= builder.damageFactor;
    }

    public CreatureStackEffectIndication GetIndication()
    {
        return builder.indication;
    }

    public CreatureStackEffectVisual GetVisualization()
    {
        return builder.visual;
    }

    /// <summary>
    /// The hooks are empty here for subclasses to override. The DamageInput and value hooks take
    /// ref parameters, so any change they make is what the caller goes on with.
    /// </summary>
    public virtual void AffectDealtDamage(ActionBase action, CreatureStack target, ref DamageInput input)
    {
    }

    public virtual void AffectTakenDamage(CreatureStack attacker, ActionBase action, ref DamageInput input)
    {
    }

    public virtual void AffectDealtDamageValue(ActionBase action, CreatureStack target, bool critical, ref int value)
    {
    }

    public virtual void AffectTakenDamageValue(CreatureStack attacker, ActionBase action, bool critical, ref int value)
    {
    }

    /// <summary>
    /// These get the final value by copy, so they can react to the damage but not change it.
    /// </summary>
    public virtual void OnDamageDealt(ActionBase action, CreatureStack target, int value, bool critical, AnimationSequence animationSequence)
    {
    }

    public virtual void OnDamageTaken(CreatureStack attacker, ActionBase action, int value, bool critical, AnimationSequence animationSequence)
    {
    }
}
