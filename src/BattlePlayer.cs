using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One side of the battle: its mana, spells and stacks.
/// </summary>
public class BattlePlayer : MonoBehaviour
{
    public int maxMana;
    public int mana;
    public int spellsPerTurn = 1;
    public int spellsCast;
    public Spell[] availableSpells;
    public bool onRightSide;
    public List<CreatureStack> totalArmy = new List<CreatureStack>();
    public List<CreatureStack> aliveArmy = new List<CreatureStack>();
}
