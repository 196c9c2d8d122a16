// SKELETON: signatures only; the battle issue replaces this file with real classes in their own files.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace BattleMap { }
namespace BattleMap.Decor { }

public interface IBattleSceneActor
{
    int initiative { get; }
    float order { get; }
    int extraOrder { get; }
    BattleSceneActorType type { get; }
    bool expired { get; }
}

public static class Utilities
{
    public static readonly int[] Directions = new int[0];
}

public class FieldObject : MonoBehaviour
{
    public FieldTile tile { get; set; }
    public virtual bool isPassable { get { return false; } }
    public virtual FieldObjectType type { get { return FieldObjectType.Placeable; } }
}

public abstract class Activatable : FieldObject
{
    protected virtual bool canBePassedThrough { get { return false; } }
    public virtual bool stopMovement { get { return false; } }
    public virtual bool markAsTarget { get { return true; } }
    public abstract IEnumerator Activate(AnimationSequence animationSequence, CreatureStack activator);
}

public class Trap : Activatable
{
    public ActionDamage damage;
    public float damageFactor = 1f;
    public BattlePlayer player;
    public override IEnumerator Activate(AnimationSequence animationSequence, CreatureStack activator) { return null; }
}

public class FieldTile : MonoBehaviour
{
    public CreatureStack creature { get; set; }
    public int index { get; set; }
    public void DetachPlaceable(FieldObject placeable) { }
    public bool IsFreeFor(FieldObject obj) { return false; }
    public bool IsFreeForCreature(Creature creature) { return false; }
    public void AddDeadCreature(CreatureStack stack) { }
}

public class BattleField : MonoBehaviour
{
    public float GetZForY(float y) { return 0f; }
}

public class BattlePlayer : MonoBehaviour
{
    public int maxMana;
    public int mana;
    public int spellsPerTurn = 1;
    public Spell[] availableSpells;
    public bool onRightSide;
    public List<CreatureStack> totalArmy = new List<CreatureStack>();
    public List<CreatureStack> aliveArmy = new List<CreatureStack>();
}

public class RageButton : MonoBehaviour
{
    public int value { get; set; }
}

public class BattleScene : SingletonBehaviour<BattleScene>
{
    public GameObject creatureStackIndicationPrototype;
    public BattleField field;
    public RageButton rageButton;
    public Camera uiCamera;
    public Camera worldCamera;
    public BattlePlayer userPlayer { get; private set; }
    public int currentRound { get; private set; }
    public int actionNumber { get; private set; }
    public void RemoveCastedEffects(CreatureStack stack) { }
    public void AddEffect(CreatureStackEffectBuilder effect, BattlePlayer player, CreatureStack target, int count) { }
    public bool PlaceObject(FieldObject obj, FieldTile tile) { return false; }
    public CreatureStack InstantiateCreature(Creature creature, BattlePlayer player, FieldTile tile, int count) { return null; }
    public void AnimateTileActions(CreatureStack stack, AnimationSequence animationSequence) { }
    public void ShowHealingStack(CreatureStack stack, int oldCount, int newCount, int value, AnimationSequence animationSequence) { }
    public void ShowHealing(CreatureStack stack, int oldHitPoints, int newHitPoints, AnimationSequence animationSequence) { }
    public void ShowDamageNumber(CreatureStack stack, int value, bool critical) { }
    public void OnCreatureDamageTaken(CreatureStack stack, ActionBase action, AnimationSequence animationSequence) { }
    public void ShowDamageAndDead(CreatureStack stack, int oldHitPoints, int newHitPoints, int oldCount, int newCount, bool critical, AnimationSequence animationSequence) { }
    public void ShowDamage(CreatureStack stack, int oldHitPoints, int newHitPoints, bool critical, AnimationSequence animationSequence) { }
    public void SetCreatureDead(CreatureStack stack) { }
}

[Serializable]
public class CreatureAttributes
{
    public int initiative;
    public int maxHitPoints;
    public int effectiveSpeed;
    public int physicalDefense;
    public int magicalDefense;
    public float defenseFactor;
    public float damageFactor = 1f;
    public JObject custom;
    public void Assign(CreatureAttributes other) { }
}

public class CreatureMetadata : MonoBehaviour
{
    public string className;
    public int leadership;
    public float coolness = 1f;
    public static CreatureMetadata Find(string className) { return Resources.Load<CreatureMetadata>(className); }
}

public class Creature : MonoBehaviour
{
    public CreatureMetadata metadata;
    public CreatureAttributes attributes;
    public PPSprite sprite;
    public PPOpacityController opacityController;
    public void Initialize(CreatureStack stack) { }
    public void Look(bool right) { }
    public void LookDefault() { }
    public void SetIdle() { }
    public void SetZ(float z) { }
    public ActionBase GetDefaultAction() { return null; }
    public void RunTakeDamageScripts(AnimationSequence animationSequence, CreatureStack dealer, ActionBase dealerAction, BattlePlayer dealerPlayer, ref int damage, ref bool isAlive) { }
    public IAnimation SetDamaged() { return null; }
    public IAnimation SetDead() { return null; }
    public void RunDeathScripts(AnimationSequence animationSequence, CreatureStack killer, BattlePlayer killerPlayer) { }
    public void StartNewTurn() { }
    public void RunNextCreatureTurnScripts(CreatureStack stack) { }
}

public class CreatureScript : MonoBehaviour
{
    public virtual void Configure(CreatureStack stack) { }
    public virtual IEnumerator OnTakeDamage(ActionBase dealerAction, CreatureStack dealer, BattlePlayer dealerPlayer, ref int damage, ref bool isAlive) { return null; }
}

public class CreatureStackEffectBuilder : MonoBehaviour
{
}

public class CreatureStackEffectVisual : MonoBehaviour
{
    public object StartVisualization(CreatureStack stack) { return null; }
    public void StopVisualization(object cookie, CreatureStack stack) { }
}

public class CreatureStackEffect
{
    public CreatureStack target;
    public CreatureStackEffectType type;
    public void Affect(CreatureAttributes attributes) { }
    public CreatureStackEffectIndication GetIndication() { return CreatureStackEffectIndication.None; }
    public CreatureStackEffectVisual GetVisualization() { return null; }
    public void AffectDealtDamage(ActionBase action, CreatureStack target, ref DamageInput input) { }
    public void AffectTakenDamage(CreatureStack attacker, ActionBase action, ref DamageInput input) { }
    public void AffectDealtDamageValue(ActionBase action, CreatureStack target, bool critical, ref int value) { }
    public void AffectTakenDamageValue(CreatureStack attacker, ActionBase action, bool critical, ref int value) { }
    public void OnDamageDealt(ActionBase action, CreatureStack target, int value, bool critical, AnimationSequence animationSequence) { }
    public void OnDamageTaken(CreatureStack attacker, ActionBase action, int value, bool critical, AnimationSequence animationSequence) { }
}

public class AnimationSequence
{
    public void Play(IAnimation animation) { }
    public void Monitor(IAnimation animation) { }
    public void Finished(IAnimation animation, Action<AnimationSequence, IAnimation> callback) { }
}

public class AnimationBase : MonoBehaviour, IAnimation
{
    public virtual bool isFinished { get { return true; } }
    public virtual string currentEvent { get { return null; } }
    public virtual void SetAnimationSequence(AnimationSequence animationSequence) { }
    public virtual void SetOwner(CreatureStack stack) { }
    public virtual void SetTarget(FieldTile tile) { }
    public virtual void ReleaseAnimationSequence(AnimationSequence animationSequence) { }
    public virtual void Play() { }
    public virtual void Stop() { }
}

[Serializable]
public class ActionDamage
{
    public ActionDamageType type = ActionDamageType.None;
    public int minValue;
    public int maxValue;
    public DamageInput CreateDamageInput(float factor) { return new DamageInput(); }
}

[Serializable]
public class ActionEffect
{
    public CreatureStackEffectBuilder effect;
    public int successPercent;
}

public class ActionBase : MonoBehaviour
{
    public ActionDamage damage;
    public BattlePlayer player { get; protected set; }
    public FieldTile targetTile { get; protected set; }
    public AnimationSequence animationSequence { get; protected set; }
    public virtual void UpdateState() { }
    public virtual float GetAverageDamage() { return 0f; }
    public virtual bool CanRetaliate() { return false; }
    public virtual bool IsAvailable() { return false; }
    public virtual bool CanTarget(FieldTile tile) { return false; }
    public virtual void Apply(FieldTile target) { }
    public virtual DamageInput GetDamageInput(FieldTile target) { return new DamageInput(); }
}

public class Spell : ActionBase
{
    public string className;
    public int rageCost;
    protected virtual void Awake() { }
    public static Spell Find(string className) { return Resources.Load<Spell>(className); }
}

public class TargetedSpell : Spell { }
public class LegacySpell : Spell { }
public class RandomTargetSpell : Spell { }
