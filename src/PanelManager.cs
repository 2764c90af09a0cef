/*
 * Loads NGUI panel prefabs from asset bundles in stage groups, keeps one instance per layout name
 * under a shared UI root, and routes show, hide and layering requests to them. StartLoad picks a
 * stage's layout list and starts the Doload coroutine. Doload runs DoloadCommon once to build the
 * root and the common panels, then instantiates each stage layout, updating Progress, and finally
 * calls the supplied callback. Each instantiated panel is registered in m_panelDic under its
 * layout name, which GetPanel, ShowPanel and the other lookups read. DestroyLoadRes only
 * deactivates a stage's panels, while ReleaseAssetbundle unloads their bundles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal class PanelManager : MonoBehaviour
{
    /// <summary>
    /// Stage groups that StartLoad, DestroyLoadRes and ReleaseAssetbundle use to pick a layout
    /// list; Invalid matches no case in those switches and is the starting value of PreLoadType.
    /// </summary>
    public enum PanelResourceLoadType : int
    {
        Invalid = -1,
        Login,            //=0
        Comomon,           //=1
        CreateRole,	 //=2
        MainMenu,         //=3
        Ingame,//=4
    }
    
    public delegate void OnLoadedDelgetage();
    /// <summary>
    /// Set in Awake, so Instance stays null until this component has awoken, and a later
    /// PanelManager's Awake replaces it.
    /// </summary>
    static PanelManager instance = null;
    public static PanelManager Instance
    {
        get
        {
            return instance;
        }
    }
    bool commonResLoaded = false;//The common layout resource will load only once
    public bool CommResLoaded
    {
        get
        {
            return commonResLoaded;
        }
        set
        {
            commonResLoaded = value;
        }
    }
    float progress = 0f;
    /// <summary>
    /// Runs from 0 to 1: StartLoad sets 0, Doload sets 0.3 once the common panels are ready, adds a
    /// share per stage layout, and sets 1.0 just before the callback.
    /// </summary>
    public float Progress
    {
        get
        {
            return progress;
        }
    }
    GameObject m_uiroot = null;
    public GameObject UIRoot
    {
        get
        {
            return m_uiroot;
        }
    }
    PanelResourceLoadType PreLoadType = PanelResourceLoadType.Invalid;
    /// <summary>
    /// Each string in these lists is used as the asset bundle name, as the prefab name passed to
    /// the resource loader, and as the key under which the panel is stored in m_panelDic.
    /// </summary>
    string[] m_common_layout_list = { "NotifyPanel", "LoadingPanel", "WaitingPanel" };
    string[] m_login_layout_list = { "CreatRolePanel" };
    string[] m_createrole_layout_list = { string.Empty };
    string[] m_mainmenu_layout_list = { "MainMenuPanel", "LevelPanel", "TaskPanel", "EnergyShopPanel", "TopBarPanel",
                                        "CharacterSelectPanel", "CharacterLevelUpPanel", "PropPanel", "RankListPanel", "RankPlayerDetailPanel",
                                        "CoinShopPanel", "RankRewardPanel", "SystemSettingsPanel", "GuidePanel", "ChaPetNotifyPanel",
                                        "HelpPanel", "AboutPanel", "TextShowPanel", "EmailPanel", "BroadcastPanel", "DiamondShopPanel" , 
                                        "PvPPanel" , "PetSelectPanel" , "PetLevelupPanel" ,"SigninRewardPanel" ,"PetAndChaGetSharePanel" ,
                                        "ConslePanel" ,"PvpRoomPanel", "ExchangePanel"
    };
    string[] m_ingame_layout_list = { "InGamePanel", "InGameNoticePanel", "PropUsePanel", "MissileNotifyPanel", "FloatMarkPanel", 
        "CountDownPanel","PvPRewardPanel", "FarmSharePanel", "HighScoreRewardPanel"
    };


    /// <summary>
    /// Maps layout name to panel instance; because GetPanel looks up PanelType.ToString(), a panel
    /// is reachable by type only when its layout name equals a PanelType member name.
    /// </summary>
    Dictionary<string, PanelBase> m_panelDic = new Dictionary<string, PanelBase>();
    Dictionary<string, GameObject> m_resDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Read by PetSelectPanel to decide where its back button returns; this class itself only reads
    /// it.
    /// </summary>
    public PanelType currenMainPanel = PanelType.MainMenuPanel;
    public PanelType GetCurrentMainPanel
    {
        get
        {
            return currenMainPanel;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public PanelBase GetPanel(PanelType pType)
    {
        PanelBase obj = null;
        m_panelDic.TryGetValue(pType.ToString(), out obj);

        return obj;

    }

    public bool IsPanelActive(PanelType pType)
    {
        PanelBase obj = GetPanel(pType);
        // Unity's bool conversion treats a missing or destroyed panel as false; activeSelf checks
        // only the panel's own flag, not whether its parents are active.
        return obj?obj.gameObject.activeSelf : false;
    }
    /// <summary>
    /// Searches all loaded panels by reference, then turns the matching layout name back into a
    /// PanelType with Enum.Parse, which throws if the name is not a PanelType member; an
    /// unregistered panel gives Invalid.
    /// </summary>
    public PanelType GetPanelType(PanelBase panelbase)
    {
        foreach (var item in m_panelDic)
        {
            if (item.Value == panelbase)
            {
                return (PanelType)System.Enum.Parse(typeof(PanelType) , item.Key);
            }
        }

        return PanelType.Invalid;
    }

    //把panel具体的类型
    public bool ShowPanel<T>(PanelType pType, bool visbible = true , bool isPlayTween = false , int tweengroup = -1 , bool isCloseOtherUI = false, bool isDelay = false) where T : PanelBase
    {
        // Returns false when the panel is not loaded and true at once for a delayed show;
        // otherwise, with isCloseOtherUI, it first hides the other visible panels except the
        // exempt types and T, and returns the panel's own ShowPanel result.
        PanelBase panel = GetPanel(pType);

        if (panel == null)
            return false;
        
        //延迟显示:等待一会儿再显示,期间对同一界面的其它调用会取消它
        m_delayPanel = isDelay && visbible ? pType : (m_delayPanel == pType ? PanelType.Invalid : m_delayPanel);
        // m_delayPanel now equals pType only for a new delayed show: a delayed visible call stores
        // pType, any other call for the same pType cancels a pending one, and calls for other
        // types leave it alone. E.g. a delayed show of A stores A; a plain call for A within half
        // a second resets it to Invalid, so the waiting coroutine does nothing.
        if (m_delayPanel == pType)
        {
            StartCoroutine(DelayShowPanel<T>(pType, isPlayTween, tweengroup, isCloseOtherUI));
            return true;
        }

        // Showing a NotifyPanel never closes other panels, and a hide request skips this pass.
        if (visbible && !(panel is NotifyPanel))
        {
            foreach (PanelBase p in m_panelDic.Values)
            {
                // Panels of these types and of type T stay visible; every other visible panel is
                // hidden without a tween when isCloseOtherUI is set.
                if (p is LoginPanel || p is TopBarPanel || p is InGamePanel || p is InGameNoticePanel || 
                    p is NotifyPanel || p is MissileNotifyPanel || p is T)
                {
                    continue;
                }
                else
                {
                    if (p.visible && isCloseOtherUI)
                    {
                        p.ShowPanel(false, false, -1);
                    }
                }
            }
        }

       // The cast throws InvalidCastException if the stored panel is not a T, so T must match the
       // panel registered for pType.
       return ((T)panel).ShowPanel(visbible, isPlayTween, tweengroup);
     
    }

    /// <summary>
    /// Only one delayed show can be pending; a delayed request for another type replaces it, and
    /// the older coroutine then finds a mismatch and exits.
    /// </summary>
    PanelType m_delayPanel = PanelType.Invalid;
    IEnumerator DelayShowPanel<T>(PanelType pType, bool isPlayTween, int tweengroup, bool isCloseOtherUI) where T : PanelBase
    {
        yield return new WaitForSeconds(0.5f);
        // Shows only if no later call changed or cancelled the pending type during the wait;
        // clearing it first, and calling with isDelay left false, makes the nested ShowPanel show
        // at once instead of delaying again.
        if (m_delayPanel == pType)
        {
            m_delayPanel = PanelType.Invalid;
            ShowPanel<T>(pType, true, isPlayTween, tweengroup, isCloseOtherUI);
        }
    }

    //获取界面的层级
    public int GetPanelDepth(PanelBase panelBase)
    {
        // Checks run in order and the first matching type wins: NotifyPanel 8, ChaPetNotify and
        // SigninReward 7, Waiting and Consle 5, RankReward, Web, Broadcast and TextShow 4,
        // InGameNotice, Help and About 3, PropUse, CharacterLevelUp and PetAndChaGetShare 2. For
        // example a HelpPanel gets 3, and a MainMenuPanel falls through to 1.
        int depth = 0;

        if (panelBase is TopBarPanel)//不参与层级的，会被下个面板隐藏，放在最低层级
        {
             depth = 0;
        }
        else if (panelBase is ChaPetNotifyPanel || panelBase is SigninRewardPanel)
        {
            depth = 7;
        }
        else if (panelBase is NotifyPanel)
        {
            depth = 8;
        }
        else if (panelBase is InGameNoticePanel || panelBase is HelpPanel || panelBase is AboutPanel)
        {
            depth = 3;
        }
        else if (panelBase is PropUsePanel || panelBase is CharacterLevelUpPanel || panelBase is PetAndChaGetSharePanel)
        {
            depth = 2;
        }
        else if (panelBase is RankRewardPanel || panelBase is WebPanel || panelBase is BroadcastPanel || panelBase is TextShowPanel)
        {
            depth = 4;
        }
        else if (panelBase is NotifyPanel || panelBase is WaitingPanel || panelBase is ConslePanel)
        { 
            depth = 5;
        }
        else
        {
            depth = 1;
        }
        return depth;
    }
    //创建即将显示的panel
    public void createNextPanel(PanelType panelType = PanelType.Invalid, bool isPlayTween = false, int tweengroup = 0)
    {
        // Stores the panel in the static PanelBase.NexPanel along with its tween settings, or
        // stores null for Invalid; the panel must already be loaded, since the lookup result is
        // used without a null check.
        if (panelType != PanelType.Invalid)
        {
            PanelBase.NexPanel = GetPanel(panelType);
            PanelBase.NexPanel.setPlayTween(isPlayTween, tweengroup);
        }
        else
        {
            PanelBase.NexPanel = null;
        }
    }

    /// <summary>
    /// Hides a stage's panels but keeps them in m_panelDic and under the root, so a later Doload
    /// sees the existing child and does not instantiate it again; a stage value is required,
    /// because Invalid selects no list.
    /// </summary>
    public void DestroyLoadRes(PanelResourceLoadType type)
    {
        string[] load_list = null;
        switch (type)
        {
            case PanelResourceLoadType.Login:
                load_list = m_login_layout_list;
                break;

            case PanelResourceLoadType.CreateRole:
                load_list = m_createrole_layout_list;
                break;

            case PanelResourceLoadType.MainMenu:
                load_list = m_mainmenu_layout_list;
                break;

            case PanelResourceLoadType.Ingame:
                load_list = m_ingame_layout_list;
                break;

            case PanelResourceLoadType.Comomon:
                load_list = m_common_layout_list;
                break;

        }
        //Defalut set the UI Panel in the m_panelDic to hide
        foreach (string layout in load_list)
        {
            PanelBase panel = null;
            m_panelDic.TryGetValue(layout, out panel);
            if (panel != null)
            {
                panel.gameObject.SetActive(false);
            }
        }

        // Clears the static PanelBase.PrePanel, then asks Unity to unload unreferenced assets and
        // forces a garbage collection.
        PanelBase.PrePanel = null;

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// Unloads the common layout bundles on every call, plus those of the chosen stage, passing
    /// LoadType through to ResourceManagerEx unchanged, then frees unused assets and collects
    /// garbage.
    /// </summary>
    public void ReleaseAssetbundle(PanelResourceLoadType type , bool LoadType)
    {
        string[] load_list = null;
        switch (type)
        {
            case PanelResourceLoadType.Login:
                load_list = m_login_layout_list;
                break;

            case PanelResourceLoadType.CreateRole:
                load_list = m_createrole_layout_list;
                break;

            case PanelResourceLoadType.MainMenu:
                load_list = m_mainmenu_layout_list;
                break;

            case PanelResourceLoadType.Ingame:
                load_list = m_ingame_layout_list;
                break;

            case PanelResourceLoadType.Comomon:
                load_list = m_common_layout_list;
                break;
        }


        foreach (string item in m_common_layout_list)
        {
            ResourceManagerEx.Singleton().UnloadAssetBundle(item, LoadType);
        }

        foreach (string item in load_list)
        {
            ResourceManagerEx.Singleton().UnloadAssetBundle(item, LoadType);
        }

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// Runs Doload as a coroutine on this component, so the load stops if this object is
    /// deactivated or destroyed; OnLoaded runs once all layouts are in place.
    /// </summary>
    public void StartLoad(PanelResourceLoadType pType, OnLoadedDelgetage OnLoaded)
    {
        progress = 0;
        string[] common_list = null;
        string[] load_list = null;
        switch (pType)
        {
            case PanelResourceLoadType.Login:
                load_list = m_login_layout_list;
                break;

            case PanelResourceLoadType.CreateRole:
                load_list = m_createrole_layout_list;
                break;

            // Comomon has no stage layouts of its own; Doload loads the common layouts.
            case PanelResourceLoadType.Comomon:
                load_list = new string[0];
                break;

            case PanelResourceLoadType.MainMenu:
                load_list = m_mainmenu_layout_list;
                break;

            case PanelResourceLoadType.Ingame:
                load_list = m_ingame_layout_list;
                break;

        }
        PreLoadType = pType;
        StartCoroutine(Doload(common_list, load_list, OnLoaded));
    }

    IEnumerator DoloadCommon()
    {
        // Cleared for the whole load and set only after every common layout has been processed, so
        // a failed root load leaves it false and the next Doload tries again.
        commonResLoaded = false;
        //IF the main layout is null, Instantiate it from resources folder
        if (m_uiroot == null)
        {
            // The root is created once from Resources and marked DontDestroyOnLoad, so it and the
            // panels under it survive scene changes.
            m_uiroot = Instantiate(Resources.Load("Prefab/UI/UIRoot")) as GameObject;
        }

        if (m_uiroot != null)
        {
            GameObject.DontDestroyOnLoad(m_uiroot);
            // Panels are parented under the first UIAnchor among the root's children; a root
            // without one throws here.
            Transform uiroot = m_uiroot.GetComponentInChildren<UIAnchor>().transform;

            foreach (string layout in m_common_layout_list)
            {
                yield return ResourceManagerEx.Singleton().IEAsynLoadAssetBundle(layout);

                Coroutine cor = ResourceLoader.Instance.RequestLoadResourceEx(ResType.Prefab_UI, layout);
                yield return cor;

                //Instantiated Layout
                GameObject ui_panel = TSingleton<ResourceDatabase>.Instance.InstantiatePrefab(ResType.Prefab_UI, layout);
                if (ui_panel)
                {
                    ui_panel.transform.parent = uiroot;
                    ui_panel.transform.localScale = Vector3.one;
                    PanelBase panel = ui_panel.GetComponent<PanelBase>();
                    if (panel)
                    {
                        UIPanel nguiPanel = ui_panel.GetComponent<UIPanel>();
                        if (nguiPanel == null)
                        {
                            ui_panel.AddComponent<UIPanel>();
                        }

                        // Only the notify panel is moved to local z -300; its x and y are kept.
                        if (panel is NotifyPanel)
                        {
                            panel.gameObject.transform.localPosition = new Vector3(panel.gameObject.transform.localPosition.x, panel.gameObject.transform.localPosition.y, -300);
                        }

                        panel.visible = false;
                        // Add throws if the layout name is already registered, so this loop must
                        // not run twice for the same set of panels.
                        m_panelDic.Add(layout, panel);
                    }
                }
                ResourceManagerEx.Singleton().UnloadAssetBundle(layout);
            }
            commonResLoaded = true;
        }
        else
        {
            Log.Error("Load Common Layout Failed!");
        }
    }

    IEnumerator Doload(string[] resList, string[] layoutList, OnLoadedDelgetage onLoaded)
    {
        // The CommonAltasFont bundle is loaded before any layout, held while every stage layout is
        // instantiated, and unloaded afterwards.
        yield return(ResourceManagerEx.Singleton().IEAsynLoadAssetBundle("CommonAltasFont"));

        // Common panels are built only on the first load or after a failed one; yielding on
        // StartCoroutine waits for DoloadCommon to finish.
        if (!commonResLoaded)
        {
            yield return StartCoroutine(DoloadCommon());
        }
        progress = 0.3f;
        // Without a UI root the stage layouts are not loaded, progress stays at 0.3 and onLoaded
        // is never called.
        if (m_uiroot != null)
        {
            Transform uiroot = m_uiroot.GetComponentInChildren<UIAnchor>().transform;

            // Spreads the remaining 0.7 evenly: each of the nine Ingame layouts adds about 0.078,
            // and each of the 29 MainMenu layouts adds about 0.024. For Comomon the list is empty,
            // so the loop never runs and progress jumps from 0.3 to 1.0.
            float framProgress = (1 - progress) / layoutList.Length;
            foreach (string layoutName in layoutList)
            {
                yield return ResourceManagerEx.Singleton().IEAsynLoadAssetBundle(layoutName);

               Coroutine cor = ResourceLoader.Instance.RequestLoadResourceEx(ResType.Prefab_UI, layoutName);
               // A null request skips the layout: no progress share is added, it is not
               // registered, and its bundle is not unloaded here.
               if (cor == null)
               {
                   continue;
               }
               yield return cor;
               progress += framProgress;

                // Instantiated objects carry a (Clone) suffix, so a child with that name means the
                // panel already exists, for example after DestroyLoadRes only hid it, and no
                // second copy is made or added to m_panelDic.
                if (uiroot.FindChild(layoutName + "(Clone)") == null)
                {
                    yield return new WaitForSeconds(0.2f);
                    GameObject ui_panel = TSingleton<ResourceDatabase>.Instance.InstantiatePrefab(ResType.Prefab_UI, layoutName);
                    if (ui_panel != null)
                    {
                        ui_panel.transform.parent = uiroot;
                        ui_panel.transform.localScale = Vector3.one;
                        PanelBase panelBase = ui_panel.GetComponent<PanelBase>();
                        if (panelBase)
                        {
                            UIPanel nguiPanel = ui_panel.GetComponent<UIPanel>();
                            if (nguiPanel == null)
                            {
                                ui_panel.AddComponent<UIPanel>();
                            }
                            panelBase.visible = false;
                            m_panelDic.Add(layoutName, panelBase);
                        }
                    }
                }
                ResourceManagerEx.Singleton().UnloadAssetBundle(layoutName);
            }
            ResourceManagerEx.Singleton().UnloadAssetBundle("CommonAltasFont");
            yield return new WaitForSeconds(0.5f);
            progress = 1.0f;
            if (onLoaded != null)
            {
               onLoaded();
            }
        }
    }
}
