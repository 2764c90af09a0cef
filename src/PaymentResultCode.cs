/// <summary>
/// Payment result code.
/// </summary>
public class PaymentResultCode
{
	/// <summary>
	/// The SDK PAYMEN t_ success.返回的支付成功code
	/// </summary>
	public const int PAYMENT_SUCCESS = 1;
	/// <summary>
	/// The SDK PAYMEN t_ FAILED.返回的支付失败code
	/// </summary>
	public const int PAYMENT_FAILED = 2;
	/// <summary>
	/// The PAYMEN t_ NORESULT.未获取返回码code
	/// </summary>
	public const int PAYMENT_NORESULT = -1;
}
