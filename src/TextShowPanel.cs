/*
 * Shows the player's user ID, with asterisks in place of an empty one, and reveals a goto button
 * 0.4 seconds after opening, but only while the rank list panel is active; the button opens the
 * SDK's reward activity page.
 */
using UnityEngine;

public class TextShowPanel : PanelBase
{
    public GameObject GotoBtn;
    public UILabel Uid;

    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool result = base.ShowPanel(canVisible, isPlayTween, tweengroup);

		if (visible)
		{
            Uid.text = "" + GameCenterSDK.Instance.UserID;
            if (Uid.text.Length == 0)
            {
                Uid.text = "*******";
            }
			
            if(RankListPanel.Instance != null && RankListPanel.Instance.gameObject.activeSelf)
            {
                // Invoke finds ShowBtns by name, so renaming that method silently stops the
                // delayed reveal.
                Invoke("ShowBtns", 0.4f);
            }
            else 
            {
                // Hidden here so the button does not stay visible from an earlier showing over the
                // rank list.
                GotoBtn.SetActive(false);
            }
		}

        return result;
    }

    public void ShowBtns() 
    {
        GotoBtn.SetActive(true);
    }

    public void OnGoto()
    {
        GameCenterSDK.Instance.ActivityPage("reward");
    }
    public void OnClose()
    {
        ShowPanel(false);
    }
}
