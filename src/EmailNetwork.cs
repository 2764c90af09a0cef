/*
 * Talks to the mail server through HttpMsgMgr and turns its JSON replies into calls on
 * EmailManager. A fetch reply goes on to EmailManager only when its status reads "1" and its
 * "data" array is non-empty. From that array, only entries whose "receive" is false become
 * MailDetail objects. A gift-claim reply is reduced to a success flag. Success completes the claim
 * in EmailManager, while failure re-fetches the whole mail list.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class EmailNetwork:TSingleton<EmailNetwork>
{
    public void LoginCheckMailRequest()
    {
        HttpMsgMgr.Instance.SendRequest(HttpMsgMgr.RequestType.GetMailData,null,LoginCheckMailResponse);
    }


    private void LoginCheckMailResponse(string data)
    {
        // An empty reply, a status other than "1" or an empty data array all return without
        // calling EmailManager, so the previous list stays shown.
        if (data.Length == 0) 
        {
            return;
        }

        try
        {
            LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(data);

            // Concatenating with "" turns the JSON value into text, so the status is compared as a
            // string.
            string status = jsonData["status"] + "";

            if (status != "1") 
            {
                return;
            }

            LitJson.JsonData mailListData = jsonData["data"];

            int dataCount = mailListData.Count;

            if (dataCount <= 0) 
            {
                return;
            }

            List<MailDetail> email_list = new List<MailDetail>();

            for (int i = 0; i < dataCount; i++)
            {
                LitJson.JsonData detailData = mailListData[i];

                if (detailData == null) 
                {
                    continue;
                }

                // A field that fails to parse throws, and the catch below logs it and drops the
                // whole reply, not just this entry.
                bool receive = bool.Parse(detailData["receive"].ToString());

                if (receive == false)
                {
                    MailDetail mail = new MailDetail();

                    mail.mailId = int.Parse(detailData["id"].ToString());

                    mail.sender = detailData["name"].ToString();

                    mail.title = detailData["title"].ToString();

                    mail.leavemessage = detailData["text"].ToString();

                    mail.time = detailData["time"].ToString();

                    mail.itemId = int.Parse(detailData["itemid"].ToString());

                    mail.itemCount = int.Parse(detailData["itemcount"].ToString());

                    email_list.Add(mail);
                }
            }

            // If every entry was already received, an empty list still replaces the old one and
            // the count becomes 0.
            EmailManager.Instance.refreshEmailResponse(email_list);
        }

        catch (Exception e)
        {
            Log.Exception(e);
        }
    }


    public void PlayerGetMailGiftRequest(int mailId)
    {
        // The mail id is sent as the request payload.
        HttpMsgMgr.Instance.SendRequest(HttpMsgMgr.RequestType.UpdateMailData,mailId,PlayerGetMailGiftResponse);
    }

    private void PlayerGetMailGiftResponse(string data)
    {
        bool result = false;

        // An empty reply, a non-"1" status or a parse error all leave result false.
        if (data.Length != 0)
        {
            try
            {
                LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(data);

                string status = jsonData["status"] + "";

                if (status == "1")
                {
                    result = true;
                }
            }

            catch (Exception e)
            {
                Log.Exception(e);
            }
        }

        EmailNetwork.Instance.PlayerGetMailGiftResponse(result);
    }


    public void PlayerGetMailGiftResponse(bool isSuccess)
    {
        if (isSuccess)
        {
            EmailManager.Instance.PlayerGetMailGiftResponse();
        }
        else
        {
            // On failure the list is fetched again, so the panel is rebuilt from the server's view
            // of which mails are still unclaimed.
            LoginCheckMailRequest();
        }
    }
}
