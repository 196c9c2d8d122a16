/*
 * Phases are numbered 1 to 13 from battle start to battle end; zero names none of them.
 */
#region using
using UnityEngine;
#endregion

public enum BattleTutorialPhase {
	BattleStart		= 1,
	RoundStart		= 2,
	TurnStart		= 3,
	Decide			= 4,
	SelectStart		= 5,
	SpecialPopupStart = 6,
	SpecialPopupEnd	= 7,
	SelectEnd		= 8,
	ActionStart		= 9,
	ActionEnd		= 10,
	TurnEnd			= 11,
	RoundEnd		= 12,
	BattleEnd		= 13
}
