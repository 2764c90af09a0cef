/*
 * Shows help text from PaymentSDK: Start sets the static self and fills the message, and OnEnable
 * refills it only if the SDK exists and the text is still empty.
 */
using UnityEngine;
 
public class HelpPanel : PanelBase {
	

    public UILabel message;
    public static HelpPanel self;
    void Start()
    {
        self = this;
        message.text = PaymentSDK.Instance.getHelpStr();
    }

    void OnEnable()
    {
        if (PaymentSDK.Instance != null)
        {
            if (message.text.Length <= 0)
                message.text = PaymentSDK.Instance.getHelpStr();
        }
    }

    public void OnClose()
    {
        ShowPanel(false);
    }

}
