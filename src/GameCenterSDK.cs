/*
 * Lazily created singleton that wraps a static Java API class through AndroidJavaClass. initSDK
 * must run first because it creates mJavaClass, which every other call goes through. Most calls
 * skip silently while mJavaClass is null, but UserID calls it without a check. UserID caches the
 * uid string from Java and also copies it into the main player's entity id. ActivityPage gathers
 * payment totals and owned items into one string for the Java side.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Assets.Scripts.PlayerComponent._Util;

public class GameCenterSDK
{
    /// <summary>
    /// Passed to initAPIT, so it must be set before initSDK runs.
    /// </summary>
    public int AppId = 0;
    private static GameCenterSDK mInstance;
    public static GameCenterSDK Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new GameCenterSDK();
            return mInstance;
        }
    }

    private static string TAG = "GameCenterSDK";
    /// <summary>
    /// Stored when Java returns no uid; because it equals this placeholder, the next UserID read
    /// asks Java again.
    /// </summary>
    private static string default_userId = "1";
    private string userid = string.Empty;
    private AndroidJavaClass mJavaClass;
    public AndroidJavaClass JavaClass { get { return mJavaClass; } }
    public bool IsInvalidLogin()
    {
        ulong uid = this.UserID;
        return uid == 0 || 1 == uid;//内网账号是1，外网账号为0，均是错误的userid
    }
    public ulong UserID
    {
        get 
        {
            // Java is queried only while nothing real is cached: if it returns "", userid becomes
            // "1", UserID gives 1 and IsInvalidLogin is true until a later read gets a real uid.
            if (userid == string.Empty || userid == default_userId)
            {
                userid = mJavaClass.CallStatic<string>("getUid");
                if (userid == string.Empty)
                {
                    userid = default_userId;
                }
                else
                {
                    EntityBaseComponent component = EntityManager.Instance.GetMainPlayerComponent<EntityBaseComponent>();
                    if (component != null)
                    {
                        // The entity id keeps the low 32 bits, as MainMenuHandler casts UserID.
                        component.EntityID = (uint)ulong.Parse(userid);
                    }
                }
                // Logged on every re-query, including when the placeholder is kept.
                Log.Error("{0}___userid = {1}", TAG, userid);
            }
            // ulong.Parse throws a FormatException if Java returns text that is not an unsigned
            // number.
            return ulong.Parse(userid);
        }
    }

    public void initSDK()
    {
        mJavaClass = new AndroidJavaClass("com.aldenia.gamecenter.sdk.offline.api.SdkAPI");
        // The current Unity activity is handed to the Java init as its context; the using blocks
        // dispose the Java references once the call returns.
        using (AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject androidJavaObject = jclass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                mJavaClass.CallStatic("initAPIT", androidJavaObject, AppId, string.Empty);
                Log.Error("{0}___InitSDK Successed, appId = {1}", TAG, AppId);
            }
        }
    }

    /// <summary>
    /// Generic pass-through to any static Java method; it does nothing before initSDK.
    /// </summary>
    public void Android_CallStatic(string methodName, params object[] args)
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic(methodName, args);
        }
    }

    public void SendLOG(string context)
    {
        Log.Error("{0}___SendLOG : {1}", TAG, context);
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("addRechargeLogT", context, string.Empty);
        }
    }

    public void openKefu()
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("showKefu");
        }
    }

    public void ActivityPage(string pagename)
    {
        // The values are flattened into one string by Util.CreateLog and sent with the page name.
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("linkType", "normal");
        dictionary.Add("dayCharge", PaymentManager.Instance.DailyPay);
        dictionary.Add("totalPrice", PaymentManager.Instance.TotalPay);
        dictionary.Add("dropCount", GameCenterItemManager.Instance.GetHaveItemsList());
        string list = Util.CreateLog(dictionary);
        Log.Error("{0}___activityPage, list = {1}", TAG, list);
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("activityPage", list, pagename);
        }
    }

    public void GetPuzzlePiecesT()
    {
        if (mJavaClass != null)
        {
            // Passes the name "onGotPuzzlePiecesCB" as the argument and discards the returned
            // string.
            mJavaClass.CallStatic<string>("getPuzzlePiecesT", "onGotPuzzlePiecesCB");
        }
    }

    public string getChannelID()
    {
        // Stays empty when initSDK has not run.
        string value = string.Empty;
        if (mJavaClass != null)
        {
            value = mJavaClass.CallStatic<string>("getChannelId");
        }
        return value;
    }
}
