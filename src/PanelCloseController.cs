/*
 * Handles the Escape key for the UI and shows floating alert tips. Awake stores the shared
 * instance and raises the UIRoot manual height to 780 on tall screens. On Escape, Update behaves
 * differently depending on whether a GamePlayer exists. Without one, it sends OnClose to the last
 * panel unless that panel is a loading or waiting panel. During play, it closes the first active
 * panel in this order: high-score reward, character level-up, in-game notice, and finally the
 * in-game panel, which it closes only while the time scale is not zero.
 */
using UnityEngine;

public class PanelCloseController : MonoBehaviour
{
    public static PanelCloseController self;
    public GameObject AlertTipPanel;
    public GameObject AlertTip;

    private void Awake() {
        self = this;
        // Multiplying by 1f makes the division floating point. A 1536 by 2048 screen passes (1536
        // > 720, ratio 0.75), while 1080 by 1920 gives 0.5625 and keeps the default height.
        if (Screen.height > 720 && Screen.height * 1f / Screen.width > 0.7) {
            UIRoot root = this.gameObject.GetComponent<UIRoot>();
            root.manualHeight = 780;
        }
    }

    public void showAlertTip(string tip) {
        GameObject newTip = Instantiate(AlertTip) as GameObject;
        newTip.SetActive(true);
        newTip.GetComponent<AlertItem>().showTip(tip);
        // Each copy is parented to AlertTipPanel, then given the template's local position and a
        // 1.5 scale, so each new tip starts at the template's place.
        newTip.transform.parent = AlertTipPanel.transform;
        newTip.transform.localPosition = AlertTip.transform.localPosition;
        newTip.transform.localScale = Vector3.one * 1.5f;
        
    }

    // Update is called once per frame
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape) == true)
        {
            PanelBase panel = PanelBase.GetTheLastPanel();
            if (GamePlayer.Instance == null)
            {
                if (panel is LoadingPanel || panel is WaitingPanel)
                    return;

                if (panel != null)
                    panel.SendMessage("OnClose");
            }
            else if (PanelManager.Instance.IsPanelActive(PanelType.HighScoreRewardPanel))
            {
                panel = PanelManager.Instance.GetPanel(PanelType.HighScoreRewardPanel);
                panel.SendMessage("OnClose");
            }
            else if (PanelManager.Instance.IsPanelActive(PanelType.CharacterLevelUpPanel))
            {
                panel = PanelManager.Instance.GetPanel(PanelType.CharacterLevelUpPanel);
                panel.SendMessage("OnClose");
            }
            else if (PanelManager.Instance.IsPanelActive(PanelType.InGameNoticePanel))
            {
                panel = PanelManager.Instance.GetPanel(PanelType.InGameNoticePanel);
                panel.SendMessage("OnClose");
                // Closing the notice also closes the in-game panel when time is not paused, so one
                // key press handles both.
                if (PanelManager.Instance.IsPanelActive(PanelType.InGamePanel) && Time.timeScale != 0)
                {
                    panel = PanelManager.Instance.GetPanel(PanelType.InGamePanel);
                    panel.SendMessage("OnClose");
                }
            }
            else if (PanelManager.Instance.IsPanelActive(PanelType.InGamePanel) && Time.timeScale != 0)
            {
                panel = PanelManager.Instance.GetPanel(PanelType.InGamePanel);
                panel.SendMessage("OnClose");
            }
        }
    }
}
