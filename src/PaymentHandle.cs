/// <summary>
/// Payment handle.
/// </summary>
public class PaymentHandle
{	
	/// <summary>
	/// 充值失败执行此方法
	/// </summary>
	/// <param name="chargeId">Charge identifier.</param>
	public static void OnPaymentFailed (PaymentChargeID chargeId) {
		// No failure needs per-charge handling; every id falls through to default.
		switch (chargeId)
		{
		default:
			break;
		}
	}
	
	/// <summary>
	/// 充值成功执行此方法
	/// </summary>
	/// <param name="chargeId">Charge identifier.</param>
	public static void OnPaymentSuccess (PaymentChargeID chargeId) {
		// Coin needs nothing here. Diamond packs refresh the shop only when DiamondShopPanel is
		// open.
		switch (chargeId)
		{
		case PaymentChargeID.Coin:
			break;
		case PaymentChargeID.Diamond_20:
		case PaymentChargeID.Diamond_66:
		case PaymentChargeID.Diamond_150:
		case PaymentChargeID.Diamond_300:
		case PaymentChargeID.Diamond_540:
			if (DiamondShopPanel.Instance != null)
			{
				DiamondShopPanel.Instance.BuyDiamondResponse();
			}
			break;
		default:
			break;
		}
	}
}
