/// <summary>
/// Pet effect types of the Pet table's effectTypes that are not EffectEventManager events. The
/// silver bonus is read at settlement (FightMsg), and a pet carrying it shows no remaining uses
/// (PetSelectGrid checks type 27).
/// </summary>
public enum PetEffectType
{
    ADD_SILVER_PERCENT = 27
}
