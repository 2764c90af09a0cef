/*
 * Drives the role-creation step. On entering with nothing loaded, it hides the login panel, starts
 * the asynchronous move to the role-creation scene and asks PanelManager to load the CreateRole
 * panel resources, with OnLoadComplete as the callback. That callback marks the handler loaded,
 * hides the loading panel and shows the role-creation panel.
 */
using UnityEngine;

class CreateRoleHandler :BaseHandler
{
    public static CreateRoleHandler Instance = null;

    private void Awake()
    {
        Instance = this;
    }
    public override void Initialize()
    {
        mHanderType = HandlerType.CreateRoleHandler;
        base.Initialize();
    }


    public override void OnEnter()
    {
        base.OnEnter();
        if (!mIsLoadComplete)
        {
            PanelManager.Instance.ShowPanel<LoginPanel>(PanelType.LoginPanel, false);
            SceneManager.GetManager.GotoSceneAsync("CreateRoleScene");
            Load();
        }
    }
    public override void OnExist()
    {
        // Exiting clears the flag so that the next OnEnter reloads the scene and the panel
        // resources, which are destroyed on the next line.
        mIsLoadComplete = false;
        base.OnExist();
        PanelManager.Instance.DestroyLoadRes(PanelManager.PanelResourceLoadType.CreateRole);
    }

    public override bool Load()
    {
        PanelManager.Instance.StartLoad(PanelManager.PanelResourceLoadType.CreateRole, OnLoadComplete);
        return base.Load();
    }

    public override void Release()
    {
        base.Release();
    }
    public override void OnLoadComplete()
    {
        base.OnLoadComplete();
        mIsLoadComplete = true;
        PanelManager.Instance.ShowPanel<LoadingPanel>(PanelType.LoadingPanel, false);
        PanelManager.Instance.ShowPanel<CreateRolePanel>(PanelType.CreatRolePanel, true);
    }
}
