/*
 * Keeps a single MonoBehaviour alive across scenes. On Awake it sets 60 fps and initializes the
 * payment SDK. On Android it forwards the Home key to PaymentSDK.onPause. It passes string payment
 * results to PaymentManager as ints.
 */
using UnityEngine;

public class JavaInterface : MonoBehaviour
{

	public static JavaInterface Instance = null;

	void Awake () {
		// Later copies destroy themselves, so the SDK is initialized only once.
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(gameObject);
		//游戏帧数设置

		Application.targetFrameRate = 60;
		PaymentSDK.Instance.initSDK ();
	}

	void Update () {
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Home)) {
			PaymentSDK.Instance.onPause();
		}
	}
	
	/// <summary>
	/// 支付结果处理
	/// </summary>
	/// <param name="result">Result.</param>
	public void handleResult(string result) {
		// int.Parse throws on non-numeric text. The codes are in PaymentResultCode.
		int r = int.Parse (result);
		PaymentManager.Instance.onPaymentResult (r);
	}
}
