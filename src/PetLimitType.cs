/// <summary>
/// Pet table limitType. Num pets have a number of uses (limitType 1 is read as "limited uses" by
/// PetSelectGrid and FightMsg); Duration pets fire every limit seconds, and Time is the same limit
/// seen as the countdown shown in the in-game pet icon.
/// </summary>
public enum PetLimitType
{
    Num = 1,
    Duration = 2,
    Time = Duration
}
