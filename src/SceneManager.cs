/*
 * Switches scenes either by queued name or directly by build index. Names are turned into indexes
 * through sceneMap. Update takes a queued name off SceneList, and GotoSceneAsync then shows the
 * loading panel and starts an asynchronous load. Later Update calls copy the load's progress into
 * progress until it finishes and IsLoadingComplete is set. Other code reaches the component
 * through GetManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SceneManager : MonoBehaviour
{
    /// <summary>
    /// Update takes only one name per frame, so names queued together load one after another across
    /// frames.
    /// </summary>
    public Queue<string> SceneList;             //存储所有切换过的场景
    [HideInInspector]
    public MissionType currentSelectMode;       // 当前游戏模式
    public LoginMode currentLoginMode;
    protected GameObject ProgressBarPrefab;
    protected GameObject parent;
    protected GameObject Bar;

    private AsyncOperation async;
    protected bool isAsync = false;
    private AudioController.AudioType currentGameModeAudio;
	/// <summary>
	/// NS_TYPE shares the endless music, and any other mode returns whatever value was last chosen.
	/// </summary>
	public AudioController.AudioType CurrentGameModeAudio
	{
		get
		{
		    if (currentSelectMode == MissionType.ENDLESS_TYPE)
		    {
                currentGameModeAudio = AudioController.AudioType.IngameMusic_Endless;
		    }
            else if (currentSelectMode == MissionType.COOKING_TYPE)
		    {
                currentGameModeAudio = AudioController.AudioType.IngameMusic_Cooking;
		    }
            else if (currentSelectMode == MissionType.NS_TYPE)
		    {
                  currentGameModeAudio = AudioController.AudioType.IngameMusic_Endless;
		    }
            return currentGameModeAudio;
		}
	}


    public SceneManager()
    {
        SceneList = new Queue<string>();
        currentSelectMode = MissionType.ENDLESS_TYPE;
    }
    public LoadingPanel loadingPanel;
    public float progress = 0;
    [HideInInspector]
    public bool IsLoadingComplete = false;
    //场景与id的映射
    protected Dictionary<string, int> sceneMap = new Dictionary<string, int>()
    {
		{"LoginScene",0},
		{"CreateRoleScene",1},
        {"MainScene",2},
        {"RunScene",3}
    };
    protected static SceneManager Instance = null;
    /// <summary>
    /// 获取系统SceneManager管理器句柄
    /// </summary>
    /// 
    public static SceneManager GetManager
    {
        // Awake sets Instance; before that runs, the getter looks the component up on
        // Main.Instance's game object.
        get
        {
            if (null == Instance)
            {
                Instance = Main.Instance.gameObject.GetComponent<SceneManager>();
            }
            return Instance;
        }
    }
    void Awake()
    {
        Instance = this;
    }


    void Update()
    {
        if (SceneList.Count > 0)
        {
            string scenename = SceneList.Dequeue();
            GotoSceneAsync(scenename);
        }
        if (isAsync)
        {
            // async stays null only until the first load is started.
            if (async == null)
                return;
            if (async.isDone)
            {
                isAsync = false;
                IsLoadingComplete = true;
                progress = 1;
                return;
            }
            // While a load runs, progress follows the operation's own progress, and the value 1 is
            // set only once isDone is true.
            progress = async.progress;
        }
    }

    //方法1：异步加载方式
    public void GotoSceneAsync(string sceneName)
    {
        // An unknown name is only logged, and the current loading state is left unchanged.
        if (sceneMap.ContainsKey(sceneName))
        {
            progress = 0;
            parent = GameObject.Find("UI Root/Anchor");
            isAsync = true;
            IsLoadingComplete = false;
            PanelManager.Instance.ShowPanel<LoadingPanel>(PanelType.LoadingPanel, true,false);            
            StartCoroutine(this.LoadSceneSync(sceneMap[sceneName]));
        }
        else
        {
            Debug.Log("Async load scene have not this " + sceneName);
        }
    }
    //方法2：同步加载方式
    public void GotoScene(string sceneName)
    {
        // An unknown name throws KeyNotFoundException from the dictionary indexer.
        int nIndex = sceneMap[sceneName];
        Application.LoadLevel(nIndex);
        Debug.Log("Enter into scene 11 " + sceneName);
    }
    //方法3：按索引同步直接加载，强烈建议采用这种方式
    public void GotoScene(int sceneId)
    {
        Application.LoadLevel(sceneId);
        Debug.Log("Enter into scene " + sceneId);

    }

    /// <summary>
    /// The operation is stored in async so Update can poll it.
    /// </summary>
    IEnumerator LoadSceneSync(int id)
    {
        async = Application.LoadLevelAsync(id);
        yield return async;
    }
}
