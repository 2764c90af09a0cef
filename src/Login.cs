/*
 * Runs the login screen during resource checking. On start it either registers itself as the
 * listener for the resource check or, when the bundle-mode flag is off, goes straight to the game
 * objects. Each Begin callback stores the state it receives, and Update copies that state's
 * progress and task into the bar and label every frame. When the check ends it hides itself,
 * releases the listener and activates the game manager.
 */
using UnityEngine;

public class Login : MonoBehaviour, ICheckResourceListening, ILoadResourceListening {

    public UIProgressBar progressBar;
    public UILabel progressInfo;
    public GameObject PlatformBtn;
    public GameObject GameManager;
    /// <summary>
    /// Stays null until the first Begin callback, so Update shows nothing before then; each later
    /// phase replaces it.
    /// </summary>
    private AssetBundleOperateState m_AssetBundleOperateState;//状态数据

	void Start () {
        if (ResourceManagerEx.Singleton().isAseetBundleMode)
        {
            PlatformBtn.SetActive(false);
            ResourceManagerEx.Singleton().StartDetection(this);//开始检查资源,主要是热更新
        }
        else
        {
            PlatformBtn.SetActive(true);
            // With bundle mode off, this object deactivates itself at once, so Update never runs.
            this.gameObject.SetActive(false);
            GameManager.SetActive(true);
        }
	}
	

	void Update () {
        if (m_AssetBundleOperateState != null)
        {
            // Progress is polled every frame rather than pushed, because the state object reads
            // live values from its tracker.
            progressBar.value = m_AssetBundleOperateState._progress;
            progressInfo.text = m_AssetBundleOperateState._task;
        }
	}

    //检查资源
    public void BeginCheck()
    {
        Debug.Log("开始检");
    }

    //正在下载资源配置文件
    public void BeginDownloadAssetConfigFile(AssetBundleOperateState state)
    {
        Debug.Log("开始下在资源配置文件");
        m_AssetBundleOperateState = state;
    }

    
    public void EndDownloadAssetConfigFile()
    {
        Debug.Log("结束下载资源配置文件");
    }

    //准备资源比如移动游戏底包到数据存储目录,可能会涉及资源解压
    public void BeginPrepareResource(AssetBundleOperateState state)
    {
        Debug.Log("开始准备资源");
        m_AssetBundleOperateState = state;
    }

    public void EndPrepareResource()
    {
        Debug.Log("资源准备结束");
    }

    //更新资源正在下载资源
    public void BeginUpdateResource(AssetBundleOperateState state)
    {
        Debug.Log("开始更新资源");
        m_AssetBundleOperateState = state;
    }

    public void EndUpdateResource()
    {
        Debug.Log("资源更新结束");
    }

    //检查资源错误
    public bool OnError(string messg)
    {
        Debug.Log("检查资源错误");
        return true;
    }

    //检查资源结束
    public void EndCheck()
    {
        Debug.Log("检测结束");
        PlatformBtn.SetActive(true);
        this.gameObject.SetActive(false);
        ResourceManagerEx.Singleton().releaseCurListening();
        GameManager.SetActive(true);//手动加载游戏
    }

    //加载资源接听方法////////////////////////////////
    public void BeginLoadResource(AssetBundleOperateState state)
    {
        Debug.Log("开始加载资源");
    }


    public bool OnLoadError(string messg)
    {
        Debug.Log("加载错误");
        return true;
    }

    public void EndLoadResource()
    {
        Debug.Log("资源加载结束");
    }


    //功能/////////////////
    public void LoadPasicAssets()
    {
        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
        list.Clear();
        list.Add("UI");

        // Requests the bundle group named UI asynchronously, with this object receiving the load
        // events.
        ResourceManagerEx.Singleton().AsynLoadAssetBundleGroup(list, this);
    }
}
