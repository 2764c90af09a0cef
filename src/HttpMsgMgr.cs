/*
 * Sends HTTP requests by type through Unity's WWW in coroutines, keeping one pending callback per
 * URL. HttpUrl builds the URL and the optional form fields: a non-null field dictionary means
 * POST, otherwise GET. When there is no internet or the login is invalid, the callback gets an
 * empty string at once and nothing is sent. A transport error also gives the callback an empty
 * string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// http请求消息管理器
/// </summary>
public class HttpMsgMgr : MonoBehaviour
{
    public enum RequestType
    {
        None = 0,
        GetSignData = 1,
        UpdateSignData = 2,
        GetRankData = 3,
        UpdateRankData = 4,
        GetMailData = 5,
        UpdateMailData = 6,
        GetRecordData = 7,
        UpdateRecordData = 8,
        CheckPVPServerStatus = 9,
        QueryPVPPlayerInfo = 10,
        GetPVPRankData = 11,
        GetComputerInfo = 12,
    }

    public delegate void OnResponseDelgetage(string data);
    /// <summary>
    /// Keyed by the full URL, so the same request type with different data can be pending at the
    /// same time.
    /// </summary>
    private Dictionary<string, OnResponseDelgetage> mDelgetageDict = new Dictionary<string, OnResponseDelgetage>();

    static HttpMsgMgr instance;
    public static HttpMsgMgr Instance
    {
        get
        {
            if(instance == null)
            {
                // Created lazily as a child of the "GameManager" object. That object must exist at
                // first access, or GameObject.Find returns null and reading its transform throws.
                instance = new GameObject()
                {
                    transform = {parent = GameObject.Find("GameManager").transform}
                }.AddComponent<HttpMsgMgr>();
            }
            return instance;
        }
    }

    IEnumerator SendGetRequest(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        Log.Error("Http err={0}, resp={1}", www.error, www.text);
        string strResponse = www.error != null ? string.Empty : www.text;
        // A null callback is allowed. The entry is removed either way, so the URL can be requested
        // again.
        if (mDelgetageDict[url] != null)
        {
            mDelgetageDict[url](strResponse);
        }
        // The entry is removed after the callback runs, so a callback that sends the same URL
        // again is rejected as a duplicate.
        mDelgetageDict.Remove(url);
    }

    IEnumerator SendPostRequest(string url, Dictionary<string, string> dict)
    {
        WWWForm form = new WWWForm();
        foreach (var _arg in dict)
        {
            form.AddField(_arg.Key, _arg.Value);
        }
        WWW www = new WWW(url, form);
        yield return www;
        Log.Error("Http err={0}, resp={1}", www.error, www.text);
        string strResponse = www.error != null ? string.Empty : www.text;
        if (mDelgetageDict[url] != null)
        {
            mDelgetageDict[url](strResponse);
        }
        mDelgetageDict.Remove(url);
    }

    public void SendRequest(RequestType rtype, object data = null, OnResponseDelgetage call = null)
    {
        if(PaymentSDK.Instance.IsHaveInternet == false || GameCenterSDK.Instance.IsInvalidLogin())
        {
            if (call != null)
                call(string.Empty);
            return;
        }
        string url = HttpUrl.URL_MAKE(rtype, data);
        // A duplicate is dropped without calling call.
        if (mDelgetageDict.ContainsKey(url))
        {
            Log.Error("RequestType = {0} exist already, please wait for response", rtype);
            return;
        }

        mDelgetageDict[url] = call;
        Dictionary<string, string> dict = HttpUrl.POST_DICT(rtype, data);
        if (dict != null)
        {
            StartCoroutine(SendPostRequest(url, dict));
        }
        else
        {
            StartCoroutine(SendGetRequest(url));
        }
    }
}
