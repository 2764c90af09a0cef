/*
 * Sends sign-in HTTP requests through HttpMsgMgr and parses the JSON replies. A fetch reply with
 * status 1 passes its day to SigninRewardManager. An update reply with status 1 shows the reward.
 * Any other update reply closes the panel.
 */
using System;
using UnityEngine;
using LitJson;

public class SigninRewardNetwork : TSingleton<SigninRewardNetwork>
{
	public void GetSigninRewardRequest ()
	{
		HttpMsgMgr.Instance.SendRequest (HttpMsgMgr.RequestType.GetSignData, null, GetSigninRewardResponse);
	}
	
	private void GetSigninRewardResponse(string data)
	{
		// An empty reply is dropped with no panel shown. Parse errors are logged and swallowed.
		if(data.Length == 0) return;
		
		try {
			JsonData jd = LitJson.JsonMapper.ToObject(data);

			if(jd["status"] + "" == "1")
			{
				int day = int.Parse(jd["day"].ToString());
				
				TSingleton<SigninRewardManager>.Instance.GetSignRewardResponse(day);
			}
		} catch (Exception ex) {
			Log.Error(ex.Message);
		}
	}
	
	public void UpdateSignRequest ()
	{
		HttpMsgMgr.Instance.SendRequest (HttpMsgMgr.RequestType.UpdateSignData, null, UpdateSignResponse);
	}
	
	private void UpdateSignResponse(string data) //签到提交回调
	{
		bool isSuccess = false;
		
		if(data.Length != 0) {
			try {
				JsonData jd = LitJson.JsonMapper.ToObject(data);

				if(jd["status"] + "" == "1")
				{
					isSuccess = true;
					SigninRewardPanel.Instance.ShowReward ();
				}
			} catch (Exception ex) {
				Log.Error(ex.Message);
			}
		}
		
		// Reached on an empty reply, a parse error or a status other than 1.
		if (!isSuccess) {
			SigninRewardPanel.Instance.Close ();
		}
	}
}
