using UnityEngine;
using System;

public enum BattleSceneActorType
{
	Creature,
	Effect
}

public enum BattleScenePlayerAction
{
	None, // Nothing while waiting for player action
		
	// extended actions for battle invoke
	Exit,
	
	Move,
	Wait,
	Defend,
	
	Action,
	SelectSpecialAction,
	SelectDefaultAction,
	
	SelectSpell,
	Activate,

	HintMode,
	
	// cheat actions
	Skip,
	KillAll
}
