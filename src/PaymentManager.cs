/*
 * Runs one payment at a time. StartPayment saves the time scale, sets it to zero, records the
 * charge id and calls PaymentSDK. onPaymentResult restores the time scale and runs the success or
 * failure handler. On success it also adds to the stored spending totals, and both paths send a
 * payment log. In the Windows editor a payment succeeds at once without the SDK.
 */
using System;
using UnityEngine;
using Assets.Scripts.Record;

public class PaymentManager
{
	private static PaymentManager instance = null;
	public static PaymentManager Instance {
		get {
			if (instance == null) {
				instance = new PaymentManager();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Set by StartPayment and cleared only in onPaymentResult. Further StartPayment calls are
	/// ignored while it is set.
	/// </summary>
	private bool isWaitingForResult = false;
	/// <summary>
	/// Time scale saved before pausing, restored when the result comes in.
	/// </summary>
	private float timeScale;
	private PaymentChargeID curChargeindex = PaymentChargeID.None;
	public PaymentChargeID CurChargeID {
		get { return curChargeindex; }
	}
	
	#region data methods
	
	public int TotalPay {
		get { return PropRecord.getPropCount("TotalPay"); }
		set { PropRecord.setPropCount("TotalPay", value); }
	}
	
	public int DailyPay {
		get { return PropRecord.getPropCount("DailyPay"); }
		set { PropRecord.setPropCount("DailyPay", value); }
	}
	
	private void savePayCost (PaymentChargeID id) {
		// Price looks up the charge id's numeric value. It runs after OnPaymentSuccess, so a
		// charge id that is not in PayConfig throws only after the success handler has run.
		int payCost = PayConfig.Instance.Price ((int)id);
		TotalPay += payCost;
		int payTime = PropRecord.getPropCount ("PayTime");
		int curTime = System.DateTime.Now.Year * 10000 + System.DateTime.Now.Month * 100 + System.DateTime.Now.Day;
		// DailyPay is reset to this cost on the first payment of a new calendar day. Otherwise it
		// accumulates.
		if (payTime != curTime) {
			PropRecord.setPropCount("PayTime", curTime);
			DailyPay = payCost;
		} else {
			DailyPay += payCost;
		}
	}

	#endregion
	
	/// <summary>
	/// 启动充值操作
	/// </summary>
	///充值id
	public void StartPayment(PaymentChargeID chargeId)
	{
		if (isWaitingForResult) return;
		isWaitingForResult = true;
		timeScale = Time.timeScale;
		Time.timeScale = 0.0f;
		curChargeindex = chargeId;
		if (Application.platform == RuntimePlatform.WindowsEditor) {
			onPaymentResult(PaymentResultCode.PAYMENT_SUCCESS);
			return;
		}
		
		PaymentSDK.Instance.startPayment((int)chargeId);
	}
	
	/// <summary>
	/// 充值结果处理
	/// </summary>
	/// <param name="result">Result.</param>
	public void onPaymentResult(int result) {
		Log.Error("pay index : {0}, result : {1}", (int)curChargeindex, result);
		Time.timeScale = timeScale;
		isWaitingForResult = false;
		// Any code other than PAYMENT_SUCCESS, including PAYMENT_NORESULT, takes the failure path.
		if (result == PaymentResultCode.PAYMENT_SUCCESS)
		{//充值成功
			PaymentHandle.OnPaymentSuccess(curChargeindex);
			savePayCost (curChargeindex);
			//发送充值成功LOG
			GameCenterLogSender.Instance.sendPaymentLog((int)curChargeindex, true);
		}
		else
		{
			PaymentHandle.OnPaymentFailed(curChargeindex);
			//发送充值失败LOG
			GameCenterLogSender.Instance.sendPaymentLog((int)curChargeindex, false);
		}
	}
}
