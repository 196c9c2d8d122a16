// SKELETON: signatures only; the battle issue replaces this file with real classes in their own files.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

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
