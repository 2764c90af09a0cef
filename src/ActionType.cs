/// <summary>
/// Lists four action kinds numbered 1 to 4, leaving the default 0 unnamed.
/// </summary>
internal enum ActionType
{
	JumpAction = 1,
	SecondJumpAction,
	RollAction,
	FlyAction
}
