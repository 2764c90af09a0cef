using UnityEngine;

/// <summary>
/// Plain data holder for one unclaimed mail parsed from the server's mail list.
/// </summary>
class MailDetail
{
    public int mailId;
    public string sender;
    public string title;
    public string leavemessage;
    public string time;
    public int itemId;
    public int itemCount;
}
