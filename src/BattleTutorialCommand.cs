/*
 * Command values start at 1, so a zero value names no command.
 */
#region using
#endregion

public enum BattleTutorialCommand {
	Move			= 1,
	Action			= 2,
	Defense			= 3,
	SelectSpecial	= 4,
	EndTurn			= 5
}
