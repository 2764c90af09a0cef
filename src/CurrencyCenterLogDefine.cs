/// <summary>
/// Map ids of the currencies in the GameCenter item list (items_letang), passed as map_id of
/// GameCenterLogSender.sendCurrencyCostLog with their tag.
/// </summary>
public class CurrencyCenterLogDefine
{
    public enum CurrencyType
    {
        Energy = 1  // tag "hp"
    }
}
