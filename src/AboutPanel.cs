/*
 * Shows the about text from PaymentSDK in the panel's label when it starts, if the SDK instance
 * exists, and hides the panel on OnClose.
 */
using UnityEngine;

public class AboutPanel : PanelBase 
{
    public UILabel message;

    public static AboutPanel self;


    void Start()
    {
        self = this;
        if (PaymentSDK.Instance != null)
        {
            message.text = PaymentSDK.Instance.getAboutStr();
        }
	}

    void OnEnabel()
    {
        message.text = PaymentSDK.Instance.getAboutStr();
    }

    public void OnClose()
    {
        ShowPanel(false);
    }
}
