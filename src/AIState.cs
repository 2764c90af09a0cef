/// <summary>
/// Lists three AI states numbered 1 to 3, so the default 0 names none.
/// </summary>
internal enum AIState
{
	Run = 1,
	Roll,
	Jump
}
