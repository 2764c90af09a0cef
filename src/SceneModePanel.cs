/*
 * Switches the scene from this menu panel to the prop and rank UI for the menu, market or fight
 * mode, and records which mode was chosen in runMode. Awake caches the two panels that ChangeUI
 * toggles, so it must run before any mode handler.
 */
using Assets.Scripts.Config;
using Assets.Scripts.Globel;
using UnityEngine;

public class SceneModePanel : PanelBase
{
    [UnityEngine.HideInInspector]
    public static SceneModePanel Instance = null;

    GameObject PropPanel;
    GameObject BackgroundPanel;

    [HideInInspector]
    public RunMode runMode = RunMode.DefaultMode;

    public override void Awake()
    {
        base.Awake();

        Instance = this;

        // Looks two levels up the hierarchy for a child named PropAndRankPanel; if the layout
        // lacks it, FindChild returns null and Awake throws.
        PropPanel = transform.parent.parent.FindChild("PropAndRankPanel").gameObject; ;
        BackgroundPanel = GameObject.Find("Background3D");
    }



    public override void OnDestroy()
    {
        // Clearing the static reference lets other code see null once this panel is destroyed.
        Instance = null;
    }

    void OnShowRolePanel()
    {

    }

    void OnShowTask()
    {

    }

    void OnShowGift()
    {

    }

    void OnShowRank()
    {

    }

    void OnShowSetting()
    {

    }

    void OnMenuMode()
    {
        ChangeUI();
        // ChangeUI runs first, so runMode is set only after the UI has already switched.
        runMode = RunMode.MenuMode;
        UnityEngine.Debug.Log("on menu mode");
    }

    void OnMarketMode()
    {
        ChangeUI();
        runMode = RunMode.MarketMode;
        UnityEngine.Debug.Log("on market mode");
    }

    void OnFightMode()
    {
        ChangeUI();
        runMode = RunMode.FightMode;
        UnityEngine.Debug.Log("on fight mode");
    }

    private void ChangeUI()
    {
        PropPanel.SetActive(true);
        // Deactivating the parent also hides this panel, because this panel is one of its
        // children.
        transform.parent.gameObject.SetActive(false);
        BackgroundPanel.transform.FindChild("PlayerPanel").gameObject.SetActive(false);
        BackgroundPanel.transform.FindChild("SelectPlayerPanel").gameObject.SetActive(true);
    }

    void Register()
    {

    }
}
