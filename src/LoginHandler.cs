/*
 * Runs the login step, the first state HandlerManager activates. Load starts the asynchronous move
 * to the login scene and the Login panel resource load. OnLoadComplete releases the Login asset
 * bundle, hides the loading panel and starts DelayShowPanel. That coroutine waits 0.2 seconds only
 * when an active object named BeginningContent exists, then hides that object, shows the loading
 * panel, sets the login mode to Player and switches to the main-menu handler.
 */
using UnityEngine;
using System.Collections;

class LoginHandler : BaseHandler
{
    public static LoginHandler Instance = null;
    private void Awake()
    {
        Instance = this;
    }
    public override void Initialize()
    {
        mHanderType = HandlerType.LoginHandler;
    }
    public override void OnEnter()
    {
        base.OnEnter();
        if (!mIsLoadComplete)
        {
            Load();
        }
    }
    public override void OnExist()
    {
        base.OnExist();
        mIsLoadComplete = false;
        PanelManager.Instance.DestroyLoadRes(PanelManager.PanelResourceLoadType.Login);
    }

    public override bool Load()
    {
        SceneManager.GetManager.GotoSceneAsync("LoginScene");
        PanelManager.Instance.StartLoad(PanelManager.PanelResourceLoadType.Login, OnLoadComplete);
        return true;
    }
    public override void OnLoadComplete()
    {
        base.OnLoadComplete();
        PanelManager.Instance.ReleaseAssetbundle(PanelManager.PanelResourceLoadType.Login,false);
        // The coroutine runs on BackgroundWorker's component rather than this one, so its lifetime
        // follows that component.
        BackgroundWorker.Instance.StartCoroutine(DelayShowPanel(0.2f));
        mIsLoadComplete = true;
        PanelManager.Instance.ShowPanel<LoadingPanel>(PanelType.LoadingPanel, false);
    }

    public IEnumerator DelayShowPanel(float delayTime)
    {
        GameObject beginningObj = GameObject.Find("BeginningContent");
        bool isDelay = false;
        if (beginningObj != null && beginningObj.activeSelf)
        {
            isDelay = true;
        }

        // With no active BeginningContent object there is nothing to hide, so the wait drops to
        // zero.
        if (!isDelay)
        {
            delayTime = 0;
        }

        yield return new WaitForSeconds(delayTime);
        if (isDelay)
        {
            beginningObj.SetActive(false);
        }
        PanelManager.Instance.ShowPanel<LoadingPanel>(PanelType.LoadingPanel, true);
        SceneManager.GetManager.currentLoginMode = LoginMode.Player;
        // Switching here calls OnExist on this handler, which clears its load flag and destroys
        // the Login resources.
        HandlerManager.Instance.SetHandlerActive(BaseHandler.HandlerType.MainMenuHandler);
    }
}
