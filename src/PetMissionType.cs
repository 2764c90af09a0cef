/// <summary>
/// Pet table missionType: the game mode a pet serves. 3 is every mode (PetManager admits those in
/// mode 0 and endless), 0 the normal mission mode.
/// </summary>
public enum PetMissionType
{
    NORMALMISSION = 0,
    EVERY = 3
}
