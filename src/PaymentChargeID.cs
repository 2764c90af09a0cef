/// <summary>
/// Charge ids sent to the payment SDK. 1-5 are the diamond packs priced in PayConfig
/// (2, 6, 12, 20, 30); None means no charge in progress.
/// </summary>
public enum PaymentChargeID
{
    None = 0,
    Diamond_20 = 1,
    Diamond_66 = 2,
    Diamond_150 = 3,
    Diamond_300 = 4,
    Diamond_540 = 5,
    Coin = 6
}
