/*
 * Sets up ShareSDK and shares a fixed game message to QQ, QZone, WeChat chats and WeChat Moments.
 * Awake names GameManager as the callback object, opens the SDK, registers one config per
 * platform, and writes a PNG share icon into persistent storage. Each Share method builds a
 * Hashtable of content keys for its platform and passes ShareResultHandler as the result callback.
 * The handler acts only on cancellations.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using cn.sharesdk.unity3d;

public class ShareBridge : MonoBehaviour
{
    void Awake()
    {
        // Native replies go to the GameObject named GameManager, so an object with that name must
        // exist in the scene.
        ShareSDK.setCallbackObjectName("GameManager");
        ShareSDK.open("SHARESDK_APP_KEY_PLACEHOLDER");

        Hashtable wechatConfig = new Hashtable();
        wechatConfig.Add("AppId", "WECHAT_APP_ID_PLACEHOLDER");
        wechatConfig.Add("AppSecret", "WECHAT_APP_SECRET_PLACEHOLDER");
        wechatConfig.Add("BypassApproval", false);
        wechatConfig.Add("Enable", true);
        // One table configures both chat and Moments, so the two share the same app credentials.
        ShareSDK.setPlatformConfig(PlatformType.WeChatSession, wechatConfig);
        ShareSDK.setPlatformConfig(PlatformType.WeChatTimeline, wechatConfig);

        Hashtable qqConfig = new Hashtable();
        qqConfig.Add("AppId", "QQ_APP_ID_PLACEHOLDER");
        qqConfig.Add("AppKey", "QQ_APP_KEY_PLACEHOLDER");
        qqConfig.Add("ShareByAppClient", true);
        qqConfig.Add("Enable", true);
        ShareSDK.setPlatformConfig(PlatformType.QQ, qqConfig);

        Hashtable qzoneConfig = new Hashtable();
        // QZone reuses the QQ app credentials.
        qzoneConfig.Add("AppId", "QQ_APP_ID_PLACEHOLDER");
        qzoneConfig.Add("AppKey", "QQ_APP_KEY_PLACEHOLDER");
        qzoneConfig.Add("Enable", true);
        ShareSDK.setPlatformConfig(PlatformType.QZone, qzoneConfig);

        string iconPath = Application.persistentDataPath + "/AdouIcon.png";
        // Any icon left from an earlier run is removed before a fresh PNG is written.
        if (File.Exists(iconPath))
        {
            File.Delete(iconPath);
        }
        // The texture must exist under Resources and be readable, because EncodeToPNG needs pixel
        // access; a missing texture fails at icon.EncodeToPNG.
        Texture2D icon = Resources.Load("Texture/Share/IconforShare") as Texture2D;
        File.WriteAllBytes(iconPath, icon.EncodeToPNG());
    }

    private void ShareQQ()
    {
        string title = "土豆QQ好友分享";
        string url = "http://game.example";
        string content = "游戏以美食搜集为主题，在游戏中玩家不仅可以搜集美食，还可以制作各种菜式。";
        string image = Application.persistentDataPath + "/icon48x48.png";

        // QQ receives both titleUrl and url, set to the same link.
        Hashtable content_ = new Hashtable();
        content_["title"] = title;
        content_["titleUrl"] = url;
        content_["content"] = content;
        content_["image"] = image;
        content_["url"] = url;

        ShareResultEvent handler = new ShareResultEvent(ShareResultHandler);
        ShareSDK.shareContent(PlatformType.QQ, content_, handler);
    }

    private void ShareQZone()
    {
        string title = "土豆QQ空间分享";
        string url = "http://game.example";
        string content = "游戏以美食搜集为主题，在游戏中玩家不仅可以搜集美食，还可以搜集食材制作各种菜式。";
        string image = Application.persistentDataPath + "/icon48x48.png";
        string site = "游戏";
        string siteUrl = "http://game.example";

        // QZone adds site and siteUrl and sets no url key.
        Hashtable content_ = new Hashtable();
        content_["title"] = title;
        content_["titleUrl"] = url;
        content_["content"] = content;
        content_["image"] = image;
        content_["site"] = site;
        content_["siteUrl"] = siteUrl;

        ShareResultEvent handler = new ShareResultEvent(ShareResultHandler);
        ShareSDK.shareContent(PlatformType.QZone, content_, handler);
    }

    private void ShareWechat()
    {
        string title = "土豆微信好友分享";
        string content = "游戏以美食搜集为主题，在游戏中玩家不仅可以搜集美食，还可以搜集食材制作各种菜式。";
        string image = Application.persistentDataPath + "/icon48x48.png";
        string url = "http://game.example";

        Hashtable content_ = new Hashtable();
        // Stored as the string "2" rather than an int; WeChat Moments uses the same type value.
        content_["type"] = Convert.ToString(2);
        content_["title"] = title;
        content_["content"] = content;
        content_["image"] = image;
        content_["url"] = url;

        ShareResultEvent handler = new ShareResultEvent(ShareResultHandler);
        ShareSDK.shareContent(PlatformType.WeChatSession, content_, handler);
    }

    private void ShareWechatMoments()
    {
        string title = "土豆微信朋友圈分享";
        string content = "游戏以美食搜集为主题，在游戏中玩家不仅可以搜集美食，还可以搜集食材制作各种菜式。";
        string image = Application.persistentDataPath + "/icon48x48.png";
        string url = "http://game.example";

        Hashtable content_ = new Hashtable();
        content_["type"] = Convert.ToString(2);
        content_["title"] = title;
        content_["content"] = content;
        // Moments also receives text, holding the same string as content, which the chat share
        // leaves out.
        content_["text"] = content;
        content_["image"] = image;
        content_["url"] = url;

        ShareResultEvent handler = new ShareResultEvent(ShareResultHandler);
        ShareSDK.shareContent(PlatformType.WeChatTimeline, content_, handler);
    }

    private void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
    {
        // Only Cancel is handled, by logging it; success and failure pass without any action.
        if (state == ResponseState.Cancel)
        {
            Debug.LogError("cancel !");
        }
    }
}
