/*
 * Keeps the player's list of unclaimed mail and the UI state for claiming a gift.
 * refreshEmailsRequest goes through EmailNetwork, whose parsed reply comes back through
 * refreshEmailResponse. Claiming needs curGetEmail to point at the grid being claimed before
 * EmailNetwork reports success.
 */
using UnityEngine;
using System.Collections.Generic;

class EmailManager : TSingleton<EmailManager>
{
    private List<MailDetail> email_list;
    public int emailCount;
    public EmailGrid curGetEmail = null;

    public EmailManager()
    {
        email_list = new List<MailDetail>();
    }

    private void addEmail(MailDetail email)
    {
        email_list.Add(email);
    }

    public void refreshEmailsRequest()
    {
        EmailNetwork.Instance.LoginCheckMailRequest();
    }
    public void refreshEmailResponse(List<MailDetail> email_list)
    {
        // The caller's list becomes the stored list itself.
        this.email_list = email_list;
        this.emailCount = email_list.Count;
        // Any exception from the panel refresh is swallowed, so the list and count stay updated
        // even when those panels are unavailable.
        try
        {
            if (EmailPanel.Instance.gameObject.activeInHierarchy)
                EmailPanel.Instance.gridParent.GetComponent<EmailGridCreator>().CreateGrids();
            MainMenuPanel.Instance.initEmailNum();
        }
        catch { }
    }
    public List<MailDetail> getEmailInfoList()
    {
        return email_list;
    }

    public void PlayerGetMailGiftResponse()
    {
        // Uses curGetEmail's mail to credit the item count locally, then hides that grid and
        // repositions the remaining ones.
        MailDetail mailDetail = curGetEmail.getMail();
        Assets.Scripts.Record.PropRecord.AddItemCount(mailDetail.itemId, mailDetail.itemCount);
        curGetEmail.hide();
        EmailPanel.Instance.gridParent.GetComponent<EmailGridCreator>().reposition();
    }
}
