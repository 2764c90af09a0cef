/*
 * Calls native iOS WeChat functions. The login and player-info requests first show a delayed
 * waiting panel and then call native code, while CheckWXInstalled returns the native int result
 * unchanged.
 */
using UnityEngine;
using System.Runtime.InteropServices;


public class WeiXinIOSBridge  {
    [DllImport("__Internal")]
    private static extern void _LoginWeiXin();

    public static void LoginWeiXin()
    {
        PanelManager.Instance.ShowPanel<WaitingPanel> (PanelType.WaitingPanel, isDelay: true);
        _LoginWeiXin();
    }
	
	[DllImport("__Internal")]
    private static extern void _GetWeiXinPlayerInfo(string token, string oppenid);

    public static void GetPlayerInfo()
    {
        PanelManager.Instance.ShowPanel<WaitingPanel> (PanelType.WaitingPanel, isDelay: true);
        // Reads accessToken and passID from Main at call time, so both must already be filled in.
        _GetWeiXinPlayerInfo(Main.Instance.accessToken, Main.Instance.passID);
    }
	
	[DllImport("__Internal")]
    private static extern int _IsWXInstalled();

    public static int CheckWXInstalled()
    {
        return _IsWXInstalled();
    }
}
