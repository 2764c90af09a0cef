/*
 * Broadcast sender. On Start it registers itself as the singleton instance and finds the labels of
 * the message and message-count inputs, which onSendMessge then reads.
 */
using UnityEngine;
using Assets.Scripts.Config;
using Assets.Scripts.Network;
using Assets.Scripts.Character;

using Assets.Scripts.PlayerComponent._Util;

class SendBroatcastPanel : TSingletonM<SendBroatcastPanel>
{
    UILabel message_lab;
    UILabel messageNum_lab;

    void Start()
    {
        TSingletonM<SendBroatcastPanel>.Instance = this;
        message_lab = CoreUtility.findTransform(transform, "message").GetComponent<UIInput>().label;
        messageNum_lab = CoreUtility.findTransform(transform, "messageNum").GetComponent<UIInput>().label;
	}

    public void onSendMessge()
    {
        // int.Parse throws a FormatException if the count field is empty or not a number.
        int num = int.Parse(messageNum_lab.text);
        string message = message_lab.text;
	}
}
