/*
 * Shows one mail with an attached item gift. `Awake` finds the child widgets by name before
 * `base.Awake`. `SetGridData` keeps the `MailDetail` and fills the sender, message, item icon and
 * count, plus a relative age computed from the mail's timestamp. `onGet` registers this row as
 * `EmailManager.curGetEmail` and requests the gift by mail id. `hide` and `getMail` let other code
 * remove the row and read its mail.
 */
using System;
using System.Globalization;
using Assets.Scripts.Config;
using UnityEngine;

internal class EmailGrid : BaseGrid
{
	UILabel time_lab;
    UILabel sender_lab;
    UILabel message_lab;
    UILabel num_lab;
    UISprite protrait;
    UISprite itemIcon;

    private MailDetail mail;

    private TimeSpan ts;

    private int timeLoop = 0;
    private string[] timeUnit = new string[] { "分", "小时", "天" };

    public override void Awake()
    {
        timeLoop = 0;
        ts = new TimeSpan();
        // Each lookup assumes the named child exists; a missing child fails here at
        // `GetComponent`.
        time_lab = CoreUtility.findTransform(transform, "time").GetComponent<UILabel>();
        sender_lab = CoreUtility.findTransform(transform, "sendername").GetComponent<UILabel>();
        message_lab = CoreUtility.findTransform(transform, "Mgessage").GetComponent<UILabel>();
        num_lab = CoreUtility.findTransform(transform, "num").GetComponent<UILabel>();
        protrait = CoreUtility.findTransform(transform, "protraitIcon").GetComponent<UISprite>();
        itemIcon = CoreUtility.findTransform(transform, "itemIcon").GetComponent<UISprite>();
        base.Awake();
    }

    public override void SetGridData(object gridData)
    {
        base.SetGridData(gridData);
        mail = (MailDetail)gridData;
        sender_lab.text = mail.sender;

        message_lab.text = mail.leavemessage;
        ItemConfig itemcfg = ConfigManager.GetItemConfig(mail.itemId);
        // The icon sprite name is "common_icon_" followed by the item config's icon name in lower
        // case.
        itemIcon.spriteName = "common_icon_" + itemcfg.iconName.ToLower();
        num_lab.text = "x " + mail.itemCount.ToString();
        // `mail.time` must match "yyyy-MM-dd HH:mm:ss" exactly or `ParseExact` throws; the age is
        // measured against the local clock.
        DateTime mailtime = DateTime.ParseExact(mail.time, "yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture);
        ts = DateTime.Now - mailtime;
        time_lab.text = caculateTime((uint)ts.TotalSeconds);
    }

    /// <summary>
    /// Uses only the largest non-zero unit. 90061 s (1 day 1 h 1 min 1 s) shows days, 5400 s shows
    /// 1 hour, and 59 s shows 0 minutes.
    /// </summary>
    static string caculateTime(uint passTime)
    {
        TimeSpan ts = new TimeSpan(0, 0, (int)passTime);
        if (ts.Days > 0)
            return ts.Days + LocalTextController.GetLocalString("Day") + LocalTextController.GetLocalString("Ago");
        else if (ts.Hours > 0)
        {
            return ts.Hours + LocalTextController.GetLocalString("Hour") + LocalTextController.GetLocalString("Ago");
        }
        else
            return ts.Minutes + LocalTextController.GetLocalString("Min") + LocalTextController.GetLocalString("Ago");
    }

    public void onGet()
    {
        // The manager is told which row is being claimed before the request is sent.
        EmailManager.Instance.curGetEmail = this;
        EmailNetwork.Instance.PlayerGetMailGiftRequest(mail.mailId);
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }

    public MailDetail getMail()
    {
        return mail;
    }
}
