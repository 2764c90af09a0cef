/*
 * Drives the in-game run. On entering with nothing loaded, it hides the top bar, starts the
 * asynchronous move to the run scene and requests the Ingame panel resources. When loading
 * completes, OnLoadComplete releases the Ingame asset bundle, swaps the loading panel for the
 * in-game and floating-mark panels, plays the environment manager's current audio type and starts
 * the player's enter-scene animation. Exiting stops audio of that same type and destroys the
 * loaded resources.
 */
using UnityEngine;

class IngameHandler : BaseHandler
{
    public static IngameHandler Instance = null;
    private void Awake()
    {
        Instance = this;
    }
    public override void Initialize()
    {
        mHanderType = HandlerType.IngameHandler;
        base.Initialize();
    }
    public override void OnEnter()
    {
        if (!mIsLoadComplete)
        {
            PanelManager.Instance.ShowPanel<TopBarPanel>(PanelType.TopBarPanel, false);
            SceneManager.GetManager.GotoSceneAsync("RunScene");
            Load();
        }
        // In this handler the base log runs after the load has been requested, whereas the other
        // handlers log first.
        base.OnEnter();
    }

    public override void OnExist()
    {
        mIsLoadComplete = false;
        base.OnExist();
        // Stops whatever audio type EnvironmentManager reports at exit time, which is the value
        // OnLoadComplete read when it started playback.
        AudioController.Instance.Stop(TSingleton<EnvironmentManager>.Instance.CurrentAudioType);
        PanelManager.Instance.DestroyLoadRes(PanelManager.PanelResourceLoadType.Ingame);
    }

    public override bool Load()
    {
        PanelManager.Instance.StartLoad(PanelManager.PanelResourceLoadType.Ingame, OnLoadComplete);
        return true;
    }

    public override void Release()
    {
        base.Release();
    }
    public override void OnLoadComplete()
    {
        base.OnLoadComplete();
        mIsLoadComplete = true;
        PanelManager.Instance.ReleaseAssetbundle(PanelManager.PanelResourceLoadType.Ingame, false);
        PanelManager.Instance.ShowPanel<LoadingPanel>(PanelType.LoadingPanel, false);
        PanelManager.Instance.ShowPanel<InGamePanel>(PanelType.InGamePanel, true);
        PanelManager.Instance.ShowPanel<FloatMarkPanel>(PanelType.FloatMarkPanel, true);

        if (AudioController.Instance != null)
        {
            AudioController.Instance.Play(TSingleton<EnvironmentManager>.Instance.CurrentAudioType, false);
        }

        if (GamePlayer.Instance != null)
        {
            GamePlayer.Instance.PlayEnterSceneAnimtion();
        }
    }
}
