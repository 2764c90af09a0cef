/*
 * Starts the game from a single persistent object. Awake keeps the first instance, sets 60 fps,
 * attaches HandlerManager and keeps the object across scene loads. Start sets landscape
 * orientation and adds the loader, panel, effect, P2P and audio components. It also sets the
 * language, loads all configs before the managers' Init calls, and initialises Android. Update
 * measures the frame rate about once a second.
 */
using UnityEngine;
using System;

internal class Main : MonoBehaviour
{
    public static Main Instance = null;

    [HideInInspector]
    public bool isEditorMode = false;

    [HideInInspector]
    public string passID = string.Empty;
    [HideInInspector]
    public string account = string.Empty;
    [HideInInspector]
    public string token = string.Empty;

    [HideInInspector]
    public string accessToken = string.Empty;
    [HideInInspector]
    public string userIP = string.Empty;
    [HideInInspector]
    public LoginPlatform platform = LoginPlatform.LOGIN_PLATFORM_ANDRIOD;

    [HideInInspector]
    public string loginPlatformReturn = string.Empty;

    private void Awake()
    {
        // A later copy destroys its whole GameObject, so scripts on it do not run twice.
        if(Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        //设置帧数
        Application.targetFrameRate = 60;

        cacheGameObjcet = gameObject;
        cacheGameObjcet.AddComponent<HandlerManager>();
        DontDestroyOnLoad(cacheGameObjcet);

        Instance = this;
        isEditorMode = Application.isEditor ? true : false;
    }

    void Start()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        // The language is fixed to Chinese whatever the device setting is.
        SystemLanguage language = SystemLanguage.Chinese;
        cacheGameObjcet.AddComponent<BackgroundWorker>();

        //加载网络资源
        cacheGameObjcet.AddComponent<ResourceLoader>();

        //界面管理器
        cacheGameObjcet.AddComponent<PanelManager>();
        cacheGameObjcet.AddComponent<EffectPlayDeposit>();
        cacheGameObjcet.AddComponent<P2PMgr>();

        TSingleton<LocalTextController>.Instance.SetLanugage(language);

        TSingleton<DataVerifyController>.Instance.Init();
        Assets.Scripts.Config.ConfigManager.LoadAllConfig();

        TSingleton<TaskManager>.Instance.Init();
        TSingleton<ItemManager>.Instance.Init();
        TSingleton<LevelManager>.Instance.Init();
        TSingleton<TrackBlockManager>.Instance.Init();
        TSingleton<PrefabManager>.Instance.Init();
        TSingleton<EffectManager>.Instance.Init();

        //声音初始化
        SystemSettingsPanel.LoadSystemOperationData();
        cacheGameObjcet.AddComponent<AudioController>();
        AndroidBridge.Init();
    }

    void OnGUI()
    {
    }

    GameObject cacheGameObjcet;
    private float updateInterval = 1.0f;
    private float lastInterval;
    private int frames = 0;
    private float m_fps;
	void Update()
    {
        // The Escape check has an empty body.
        if(Input.GetKeyUp(KeyCode.Escape) && NotifyPanel.Instance != null && !NotifyPanel.Instance.visible)
        {
        }

        FPS();
    }

    //帧率
    private void FPS()
    {
        ++frames;
        float timeNow = Time.realtimeSinceStartup;
        // The rate is frames divided by elapsed real time. For example, 58 frames over 1.02 s
        // gives about 56.9. lastInterval starts at 0, so the first reading comes one second after
        // startup.
        if (timeNow > lastInterval + updateInterval)
        {
            m_fps = frames / (timeNow - lastInterval);
            frames = 0;
            lastInterval = timeNow;
        }
    }

    /// <summary>
    /// 退出
    /// </summary>
    public void OnQuitClicked()
    {
        // Forces a garbage collection before asking the application to quit.
        GC.Collect();
        Application.Quit();
    }

    private void OnDestroy()
    {
    }
}
