/// <summary>
/// Result of a run passed to FightMsg.FightResultNotifyRequest. GAME_RESULT_PODERROR settles a run
/// that ended in death (the camera then runs its death move before the result UI);
/// GAME_RESULT_OK settles a run left by the player, which goes back to the main menu at once.
/// </summary>
public enum GameResultCode
{
    GAME_RESULT_OK = 0,
    GAME_RESULT_PODERROR = 1
}
