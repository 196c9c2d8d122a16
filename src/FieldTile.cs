using System.Collections.Generic;
using UnityEngine;

using Braveland.GameData;

public enum FieldTileAccent
{
	None,
	Selected,
	Move,
	MoveLast,
	Enemy,
	EnemyHalf,
	Ally,
	Neutral,
	Obstacle,
	TargetTile,
	InfernalPoint
}

public enum FieldTileBorder
{
	None,
	Hover
}

public struct BattleTile {

	public bool marked;
	
	public int value;
	
	public BattleTileType type;
	
	public bool hint;

}

public enum BattleTileType {

	None,
	
	Self,
	
	Move,
	
	MoveLast,
	
	Action,
	
	Activate,
	
	MoveActivate
	
}

/// <summary>
/// One hex of the field: its creature, the objects placed on it and the corpses left there.
/// </summary>
public class FieldTile : MonoBehaviour
{
    public int column;
    public int row;

    public readonly List<FieldObject> placeables = new List<FieldObject>();
    public readonly List<CreatureStack> deadCreatures = new List<CreatureStack>();

    public CreatureStack creature { get; set; }

    /// <summary>
    /// Axial coordinates, so each neighbour is a fixed step away (Utilities.Directions); a row is
    /// one wider than the field, so a step past its end lands on no tile.
    /// </summary>
    public int index
    {
        get { return row * Utilities.IndexStride + column; }
    }

    public void DetachPlaceable(FieldObject placeable)
    {
        placeables.Remove(placeable);
    }

    public bool IsFreeFor(FieldObject obj)
    {
        return !creature && placeables.Count == 0;
    }

    /// <summary>
    /// A creature may stand on passable objects such as traps.
    /// </summary>
    public bool IsFreeForCreature(Creature creature)
    {
        return !this.creature && placeables.TrueForAll(p => p.isPassable);
    }

    public void AddDeadCreature(CreatureStack stack)
    {
        deadCreatures.Add(stack);
    }
}
