// Stand-in for the ShareSDK Unity plug-in, namespace cn.sharesdk.unity3d (the share service and
// its phone SDK are not available here): it keeps the app key, the callback object and each
// platform's configuration, and answers a share request through the handler on the next frame.
// There is no share service to reach, so a share to an enabled platform ends in Fail with an
// error saying so; a platform never configured, or configured with Enable false, also fails.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        QZone = 6,
        WeChatSession = 22, WeChatTimeline = 23, QQ = 24
    }

    public enum ResponseState { Fail = 2, Cancel = 3 }

    public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

    public class ShareSDK
    {
        static string appKey;
        static string callbackObjectName = "Main Camera";
        static readonly Dictionary<PlatformType, Hashtable> platformConfigs = new Dictionary<PlatformType, Hashtable>();

        /// <summary>Starts the service with the app key.</summary>
        public static void open(string key)
        {
            appKey = key;
        }

        public static void setCallbackObjectName(string objectName)
        {
            if (objectName != null) callbackObjectName = objectName;
        }

        public static void setPlatformConfig(PlatformType type, Hashtable configInfo)
        {
            platformConfigs[type] = configInfo == null ? new Hashtable() : (Hashtable)configInfo.Clone();
        }

        /// <summary>Shares content to the platform; the handler hears the result on the next frame.</summary>
        public static void shareContent(PlatformType type, Hashtable content, ShareResultEvent resultHandler)
        {
            Hashtable error = new Hashtable();
            Hashtable config;
            if (appKey == null)
            {
                error["error_code"] = -1;
                error["error_msg"] = "ShareSDK is not open";
            }
            else if (!platformConfigs.TryGetValue(type, out config) || (config.Contains("Enable") && !(config["Enable"] is bool && (bool)config["Enable"])))
            {
                error["error_code"] = -2;
                error["error_msg"] = "platform " + type + " is not configured";
            }
            else
            {
                error["error_code"] = -3;
                error["error_msg"] = "no share service is reachable";
            }
            Answer(resultHandler, ResponseState.Fail, type, null, error);
        }

        static void Answer(ShareResultEvent handler, ResponseState state, PlatformType type, Hashtable info, Hashtable error)
        {
            if (handler == null) return;
            GameObject go = new GameObject("ShareSDKAnswer");
            ShareAnswer answer = go.AddComponent<ShareAnswer>();
            answer.Set(() =>
            {
                handler(state, type, info, error, true);
            });
        }
    }

    /// <summary>Delivers one share result on the frame after the request, then goes.</summary>
    class ShareAnswer : MonoBehaviour
    {
        System.Action mAnswer;

        public void Set(System.Action answer) { mAnswer = answer; }

        void Update()
        {
            System.Action a = mAnswer;
            mAnswer = null;
            Destroy(gameObject);
            if (a != null) a();
        }
    }
}
