/*
 * Runs a guide panel that shows either start-guide or complete-guide content, plus a startGuide
 * object tied to the panel's visibility. Awake publishes the instance through a static field. The
 * two Show methods open the panel and swap the content so the requested one is active. The button
 * handlers hide the panel, then record a skip and open the top bar and main menu, start the
 * endless tutorial, or return to the main menu handler.
 */
using UnityEngine;

internal class GuidePanel : PanelBase
{
    public GameObject startGuideContent;

    public GameObject completeGuideContent;

    public GameObject startGuide;

    /// <summary>
    /// Set in Awake, and null until a GuidePanel wakes.
    /// </summary>
    public static GuidePanel Instance = null;

    public override void Awake()
    {
        base.Awake();
        GuidePanel.Instance = this;
    }

    public override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool flag = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        // startGuide is shown only when the base call succeeds and the panel is made visible, so
        // ShowPanel(false) leaves it inactive.
        if (flag && canVisible)
        {
            this.startGuide.SetActive(true);
        }
        else
        {
            this.startGuide.SetActive(false);
        }
        return flag;
    }

    public void ShowStartGuidePanel()
    {
        this.ShowPanel(true, false, 0);
        // If the start content is unassigned or already active, nothing changes, so a repeat call
        // leaves the complete content as it is.
        if (this.startGuideContent != null && !this.startGuideContent.activeSelf)
        {
            if (this.completeGuideContent != null && this.completeGuideContent.activeSelf)
            {
                this.completeGuideContent.SetActive(false);
            }

            this.startGuideContent.SetActive(true);
        }
    }

    public void ShowCompleteGuidePanel()
    {
        this.ShowPanel(true, false, 0);
        if (this.completeGuideContent != null && !this.completeGuideContent.activeSelf)
        {
            if (this.startGuideContent != null && this.startGuideContent.activeSelf)
            {
                this.startGuideContent.SetActive(false);
            }

            this.completeGuideContent.SetActive(true);
        }
    }

    #region 页面响应
    public void OnSkipGuideClicked()
    {
        // Stores 1 under "Tutorial" and saves at once so the skip outlasts the session.
        PlayerPrefs.SetInt("Tutorial", 1);
        PlayerPrefs.Save();
        ShowPanel(false);

        PanelManager.Instance.ShowPanel<TopBarPanel>(PanelType.TopBarPanel);
        PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel);
    }

    public void OnStartGuideClicked()
    {
        ShowPanel(false);
        // Endless mode is selected before the endless tutorial starts, just as in
        // OnGuideAgainClicked.
        SceneManager.GetManager.currentSelectMode = MissionType.ENDLESS_TYPE;
        GameController.StartTutorial(GameController.TutorialType.Endless);

        HandlerManager.Instance.SetHandlerActive(BaseHandler.HandlerType.IngameHandler);
    }

    public void OnGuideAgainClicked()
    {
        ShowPanel(false);
        SceneManager.GetManager.currentSelectMode = MissionType.ENDLESS_TYPE;
        GameController.StartTutorial(GameController.TutorialType.Endless);

        HandlerManager.Instance.SetHandlerActive(BaseHandler.HandlerType.IngameHandler);
    }

    public void OnGuideCompleteClicked()
    {
        ShowPanel(false);
        HandlerManager.Instance.SetHandlerActive(BaseHandler.HandlerType.MainMenuHandler);
    }

    public void OnClose()
    {

        // Closing takes the same path as finishing the guide.
        OnGuideCompleteClicked();
    }
    #endregion
}
