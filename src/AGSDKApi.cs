/*
 * Lazily created singleton exposing SDK calls for init, notices, URLs and event reports; every
 * method body is empty, so each call returns at once without doing anything.
 */
using LitJson;
using System.Security.Cryptography;
using UnityEngine;

public class AGSDKApi
{
    private static AGSDKApi mInstance = null;
    public static AGSDKApi Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new AGSDKApi();
            return mInstance;
        }
    }

    private AndroidJavaClass mAGSDKClass = null;
    public void initSDK()
    {
        
    }

    public void showNotice(int type)
    {
    }

    public void closeScrollNotice()
    {
    }

    public void openURL(string url)
    {
    }

    public void reportEvent(string name , string body , bool isRealTime)
    {
    }
}
