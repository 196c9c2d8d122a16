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
