/*
 * Static bridge from Unity to the current Android activity. Init caches the UnityPlayer class and
 * its currentActivity object, and every other method calls a Java method by name on that cached
 * object. Init must run first, because the call methods use jo without a null check.
 */
using UnityEngine;

public class AndroidBridge : MonoBehaviour
{
    public static AndroidJavaObject jo;

    public static AndroidJavaClass jc = null;

    public static void Init()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // jc is recreated on every call, but the activity is fetched only while jo is still null,
        // so a failed lookup can be retried by calling Init again.
        if (jo != null)
        {
            return;
        }
        try
        {
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        catch (System.Exception e)
        {
            Debug.LogError("Android - Exception - currentActivity \n" + e.Message);
        }
    }

    public static void OnAutoLogin()
    {
        jo.Call("OnAutoLogin");
    }

    public static void OnLoginQQ()
    {
        jo.Call("OnLoginQQ");
    }

    public static void OnLoginWeiXin()
    {
        jo.Call("OnLoginWeiXin");
    }

    public static void OnPayCoin(int value)
    {
        jo.Call("OnBuyGameCoinWithCount", value);
    }

    public static void OnGetMyInfo()
    {
        Main.Instance.loginPlatformReturn = "OnGetMyInfo";
        jo.Call("GetSelfInformation");
    }
}
