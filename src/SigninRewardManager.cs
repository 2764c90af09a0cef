/*
 * Holds the current sign-in day. A request goes through SigninRewardNetwork, and the response
 * stores the day and opens the sign-in panel.
 */
using UnityEngine;

public class SigninRewardManager : TSingleton<SigninRewardManager>
{
	public int curSigninDay;
	
	public void GetSigninRewardRequest()
	{
		TSingleton<SigninRewardNetwork>.Instance.GetSigninRewardRequest ();
	}
	
	public void GetSignRewardResponse(int day)
	{
		curSigninDay = day;
		
		PanelManager.Instance.ShowPanel<SigninRewardPanel> (PanelType.SigninRewardPanel, true, false, -1, false);
	}
}
