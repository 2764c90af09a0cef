/*
 * Runs the level screens, switching between the zone view, the level-select grid, the detail view
 * for one level and the recipe view, and records the current one in mUIType. ShowLevelSelectUI
 * builds the level grid only the first time it opens. It then starts a coroutine that waits for
 * the end of the frame and scrolls the grid to the last level that has stars. ShowLevelTargetUI
 * fills the detail view from LevelManager's current level. OnClose, OnBackClicked and OnSelectBack
 * go back one step: detail to select, select to the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Config;
using Assets.Scripts.Record;

/// <summary>
/// LevelPanel
/// </summary>
class LevelPanel : PanelBase
{
    /// <summary>
    /// Only ShowLevelSelectUI and ShowLevelTargetUI change mUIType. Select sets LevelSelect when
    /// opening and Zone when closing. Target sets LevelTarget when opening and LevelSelect when
    /// closing. None is the starting value.
    /// </summary>
    public enum LevelUIType
    {
        None = 0,
        Zone = 1,
        LevelSelect = 2,
        LevelTarget = 3,
    }

    public const string CLASS_NAME = "LevelPanel";
    /// <summary>
    /// Set in Awake, so the most recently awakened panel wins. Nothing here clears it.
    /// </summary>
    public static LevelPanel Instance = null;

    //LevelUI的3DModel容器
    public GameObject mLevel3dContent;
    // 关卡选择
    public GameObject mLevelSelect;

    // 区域
    public GameObject mZone;

    // 关卡目标显示
    public GameObject mLevelTarget;

    // 目标信息 10个艺术值
    public UILabel mLevelTargetDescription;

    // 通关奖励///
    public GameObject mLevelAwardContent;

    // 关卡名称 鸡肉卷
    public UILabel mLevelName;

    // 图标
    public UISprite mLevelIcon;

    // 体力信息
    public UILabel mLevelConsume;

    /// <summary>
    /// Shows the level number taken from LocalData.level.
    /// </summary>
    public UILabel curentLevel;
    // 当前UI类型
    public LevelUIType mUIType = LevelUIType.None;
    // 包含所有关卡的区域容器
    public GameObject levelGridContent;
    //美味秘籍按钮
    public GameObject recipeBtn;

    #region 左下角区域增加星级显示
    /// <summary>
    /// Star sprites that SetStarLevel switches between the enabled and disabled images.
    /// </summary>
    public GameObject mStarContent;
    public UISprite mStar1;
    public UISprite mStar2;
    public UISprite mStar3;
    public UISprite mRecipeSprite;
    public GameObject mRecipeContent;

    #endregion

    /// <summary>
    /// Becomes true after the first grid build, so later ShowLevelSelectUI calls skip both the
    /// rebuild and the scroll-to-progress coroutine. No code here sets it back to false.
    /// </summary>
    private bool createLevelGridUI = false;

    #region 秘诀内容
    public GameObject RecipeContent;
    public UITable RecipeTable;
    public UILabel RecipeFoodMaterial;
    public UILabel RecipeAuxiliaryMaterial;
    public UILabel RecipeStep;
    #endregion
    #region Private Member

    // 最小滑动阈值
    private float touchDragThreshold = 10f;

    // 有效的滑动距离
    private float touchDeltaValid = 0.1f;

    private Vector2 touchTotalDeltaVector = Vector2.zero;

    #endregion

    #region MonoBehaviour

    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    void Update()
    {
        ProcessTouch();
    }

    void ProcessMouse()
    {

    }

    void ProcessTouch()
    {
        if (Input.touchCount > 0)
        {
            Touch t = Input.GetTouch(0);
            switch (t.phase)
            {
                case TouchPhase.Began:
                case TouchPhase.Moved:
                    break;
                case TouchPhase.Stationary:
                    break;
                case TouchPhase.Ended:
                    break;
            }
        }
    }
    #endregion

    #region UI相关
    /// <summary>
    /// The log is sent only when the base call succeeds and the panel is being shown. The method
    /// returns true whatever the base result was.
    /// </summary>
    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool result = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        if (result && canVisible)
        {
            GameCenterLogSender.Instance.sendFirstLog(GameLogUIPath.Traditional);
        }
        return true;
    }

    /// <summary>
    /// 根据手机分辨率更新panel的遮罩范围 clipping = 0 遮罩范围有4个参数----
    /// </summary>
    public void UpdatePanelClipRect()
    {
        if (null != this.levelGridContent)
        {
            // Turns the screen's pixel width into UIRoot units by dividing by the height ratio.
            // For example, a 1920x1080 screen with manualHeight 720 gives a ratio of 1.5, a width
            // of 1280 and a clip width of 1290. Only z, the clip width in NGUI's baseClipRegion,
            // changes. This needs a parent with a UIAnchor and an object named "UIRoot(Clone)".
            Rect screenRect = transform.parent.GetComponent<UIAnchor>().uiCamera.camera.pixelRect;
            float sceneWidth = 0f;
            UIRoot root = GameObject.Find("UIRoot(Clone)").GetComponent<UIRoot>();
            //用手机高度除以 根节点的高度  <=图片的高度比 
            float ratio = screenRect.height / root.manualHeight;
            sceneWidth = screenRect.width / (ratio);
            UIPanel levelGridPanel = levelGridContent.GetComponent<UIPanel>();
            Vector4 newClipRect = levelGridPanel.baseClipRegion;
            //增加10个像素的占位
            newClipRect.z = Mathf.RoundToInt(sceneWidth) + 10f;
            levelGridPanel.baseClipRegion = newClipRect;
        }
    }

    /// <summary>
    /// Returns early when the requested type is already current. Otherwise it only shows the panel
    /// and leaves mUIType unchanged.
    /// </summary>
    public void ShowLevelUI(LevelUIType levelUIType, bool canVisible = true)
    {
        if (mUIType == levelUIType)
            return;

        ShowPanel(canVisible);
    }

    /// <summary>
    /// 呈现个关卡的UI详细信息
    /// </summary>
    /// <param name="canVisible"></param>
    public void ShowLevelTargetUI(bool canVisible = true)
    {
        // Acts only when the visibility really changes, so calling again with the same value does
        // not refresh the level details.
        if (null != mLevelTarget && mLevelTarget.activeSelf != canVisible)
        {
            mLevelTarget.SetActive(canVisible);
            if (canVisible)
            {
                ShowPanel();

                Level currentLevelInfo = TSingleton<LevelManager>.Instance.GetCurrentLevel();
                if (currentLevelInfo != null)
                {
                    //设置当前关卡名称
                    if (null != mLevelName)
                    {
                        // An empty key gives empty text instead of a localisation lookup. The
                        // description and recipe labels follow the same rule.
                        mLevelName.text = string.IsNullOrEmpty(currentLevelInfo.LocalData.levelName) ? string.Empty : LocalTextController.GetLocalString(currentLevelInfo.LocalData.levelName);
                    }

                    //设置关卡编号
                    if (null != curentLevel)
                    {
                        // Adding string.Empty turns the level number into text.
                        curentLevel.text = currentLevelInfo.LocalData.level + string.Empty;
                    }

                    // 设置关卡描述
                    if (null != mLevelTargetDescription)
                    {
                        mLevelTargetDescription.text = string.IsNullOrEmpty(currentLevelInfo.LocalData.description) ? string.Empty : LocalTextController.GetLocalString(currentLevelInfo.LocalData.description);
                        // Resets the description scroll view so text from a previously shown level
                        // does not keep its scroll offset.
                        mLevelTargetDescription.transform.parent.GetComponent<UIScrollView>().ResetPosition();
                    }

                    // 设置关卡通关前或通关后图片
                    if (null != mLevelIcon)
                    {
                        // Levels not yet passed show the default dish sprite instead of their own
                        // icon.
                        mLevelIcon.spriteName = currentLevelInfo.Pass ? currentLevelInfo.LocalData.iconName : "dish_default";
                        mLevelIcon.MakePixelPerfect();
                    }

                    // 设置关卡体力消耗
                    if (null != mLevelConsume)
                    {
                        mLevelConsume.text = "[8d3d02]x" + currentLevelInfo.LocalData.consume;
                    }

                    // A level not yet passed shows zero stars, whatever StarLevel holds.
                    SetStarLevel(currentLevelInfo.Pass ? currentLevelInfo.StarLevel : 0);

                    // Only mRecipeSprite is null-checked. Both branches call mRecipeContent, so it
                    // must be assigned.
                    if (currentLevelInfo.LocalData.HaveRecipe() && mRecipeSprite != null)
                    {
                        if (!mRecipeContent.activeSelf)
                        {
                            mRecipeContent.SetActive(true);
                        }

                        mRecipeSprite.spriteName = LevelManager.IsRecipeEnable(currentLevelInfo) ? "common_recipe_enable" : "common_recipe_disable";
                    }
                    else
                    {
                        if (mRecipeContent.activeSelf)
                        {
                            mRecipeContent.SetActive(false);
                        }
                    }

                    // 设置关卡通关奖励
                    if (null != mLevelAwardContent)
                    {
                        // A passed level lists its repeat award and an unpassed one its first-pass
                        // award. The grid is repositioned after the new cells are built.
                        mLevelAwardContent.GetComponent<TaskAwardGridCreator>().CreateGrids(currentLevelInfo.Pass ? currentLevelInfo.LocalData.GetLevelAward() : currentLevelInfo.LocalData.GetFirstPassAward());
                        mLevelAwardContent.GetComponent<UIGrid>().Reposition();
                    }
                }
                else
                {
                    Log.Error("LevelPanel->ShowLevelTargetUI Failed, Get Level Config null!", new object[] { });
                }
            }

            // Select and detail views are mutually exclusive, and mLevelSelect must be assigned.
            mLevelSelect.SetActive(!canVisible);

            if (canVisible)
            {
                mUIType = LevelUIType.LevelTarget;
            }
            else
            {
                mUIType = LevelUIType.LevelSelect;
            }
        }
    }

    /// <summary>
    /// Lights stars 1 to 3 for values of at least 1, 2 and 3. For example, 2 enables the first two
    /// stars and disables the third. Values above 3 light all three, and a negative value leaves
    /// the stars untouched.
    /// </summary>
    public void SetStarLevel(int level = 0)
    {
        string spriteEnable = "mainmenu_star_enable";
        string spriteDisable = "mainmenu_star_disable";
        if (null != mStarContent && level >= 0)
        {
            if (!mStarContent.activeSelf)
            {
                mStarContent.SetActive(true);
            }

            if (null != mStar1)
            {
                mStar1.spriteName = level >= 1 ? spriteEnable : spriteDisable;
                mStar1.MakePixelPerfect();
            }
            if (null != mStar2)
            {
                mStar2.spriteName = level >= 2 ? spriteEnable : spriteDisable;
                mStar2.MakePixelPerfect();
            }
            if (null != mStar3)
            {
                mStar3.spriteName = level >= 3 ? spriteEnable : spriteDisable;
                mStar3.MakePixelPerfect();
            }
        }
    }

    /// <summary>
    /// 显示关卡UI
    /// </summary>
    /// <param name="canVisible"></param>
    public void ShowLevelSelectUI(bool canVisible = true)
    {
        // The panel is shown or hidden first. Opening also brings up the top bar and recomputes
        // the grid clip width for this screen.
        ShowPanel(canVisible);

        if (canVisible)
        {
            PanelManager.Instance.ShowPanel<TopBarPanel>(PanelType.TopBarPanel, false, false, -1, false);
            this.UpdatePanelClipRect();
        }

        if (null != mLevelSelect)
        {
            mLevelSelect.SetActive(canVisible);

            // Builds the grid once. The coroutine delays the reposition and scroll to the end of
            // the frame, after the new cells exist.
            if (canVisible && null != levelGridContent && !createLevelGridUI)
            {
                levelGridContent.GetComponent<LevelGridCreator>().CreateGrids();
                StartCoroutine(ResetLevelGridPosition());
                createLevelGridUI = true;
            }

            // The zone view is the opposite of level select, and the detail view is always closed
            // here.
            if (null != mZone) mZone.SetActive(!canVisible);

            if (null != mLevelTarget) mLevelTarget.SetActive(false);

            if (null != TopBarPanel.Instance) TopBarPanel.Instance.showBackgroud(canVisible, !canVisible);

            if (canVisible)
            {
                mUIType = LevelUIType.LevelSelect;
            }
            else
            {
                mUIType = LevelUIType.Zone;
            }
        }
    }

    public System.Collections.IEnumerator ResetLevelGridPosition()
    {
        // Waits until the frame's layout is done so Reposition and ResetPosition see the grid
        // built this frame.
        yield return new WaitForEndOfFrame();
        if (null != levelGridContent)
        {
            levelGridContent.GetComponent<UIGrid>().Reposition();

            //计算滚动条位置
            UIScrollView scroll = levelGridContent.GetComponent<UIScrollView>();
            scroll.ResetPosition();
            List<int> levelLists = ConfigManager.GetLevelConfigList();
            // Walks back from the last configured level to the newest one with at least one star
            // and scrolls so it is in view. With 20 levels and the last starred at index 4, the
            // horizontal amount is 5/20 = 0.25, and the vertical amount is 1 - 1 = 0.
            // SetDragAmount runs first without and then with the scrollbar update. If no level has
            // stars, the view stays at its reset position.
            for (int i = levelLists.Count - 1; i >= 0; i--)
            {
                int levelId = levelLists[i];
                if (PropRecord.getLevelStar(levelId) > 0)
                {
                    Vector2 pv = new Vector2((1f * (i + 1)) / levelLists.Count, 1f);
                    scroll.SetDragAmount(pv.x, 1f - pv.y, false);
                    scroll.SetDragAmount(pv.x, 1f - pv.y, true);
                    break;
                }
            }
        }
    }

    public void UpdateLevelInfo(Level level)
    {
        // Passes the update to the grid creator, so levelGridContent must be assigned.
        levelGridContent.GetComponent<LevelGridCreator>().UpdateLevelInfo(level);
    }
    #endregion

    #region 事件回调

    public void OnStartGameclicked()
    {
        // The mission mode is set before the fight request, and both happen only when a
        // PropsStorePanel instance exists.
        if (null != PropsStorePanel.Instance)
        {
            SceneManager.GetManager.currentSelectMode = MissionType.TRADITIONAL_TYPE;
            TSingleton<LevelManager>.Instance.SendFightRequest();
            // 通知服务器关卡的开始  
        }

    }

    /// <summary>
    /// Hiding the detail view first sets mUIType to LevelSelect. ShowLevelSelectUI then reopens the
    /// grid without rebuilding it.
    /// </summary>
    public void OnBackClicked()
    {
        ShowLevelTargetUI(false);
        ShowLevelSelectUI();
    }

    public void OnSelectBack()
    {
        ShowPanel(false);
        PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, true, false, 0, false);
    }

    /// <summary>
    /// When both views are active, the detail view is closed first. When neither is, nothing
    /// happens.
    /// </summary>
    public void OnClose()
    {
        if (mLevelTarget.activeSelf)
        {
            OnBackClicked();
        }
        else if (mLevelSelect.activeSelf)
        {
            OnSelectBack();
        }
    }

    //打开美味秘籍
    public void OnRecipeClicked()
    {
        // A locked recipe shows a localised notice and leaves the detail view open. An unlocked
        // one swaps the detail view for the recipe of the level's menuId.
        Level levelInfo = TSingleton<LevelManager>.Instance.GetCurrentLevel();
        //是否解锁了美味秘诀
        if (LevelManager.IsRecipeEnable(levelInfo))
        {
            mLevelTarget.SetActive(false);
            ShowRecipeContent(true, levelInfo.LocalData.menuId);
        }
        else
        {
            string noticeInfo = LocalTextController.GetLocalString("UI_level_recipe_notice");
            NotifyPanel.Instance.ShowDialog(noticeInfo, false, null, null);
        }
    }
    //关闭美味秘籍
    public void OnRecipeBackClicked()
    {
        // Undoes OnRecipeClicked by hiding the recipe and showing the detail view again.
        ShowRecipeContent(false);
        mLevelTarget.SetActive(true);
    }

    /// <summary>
    /// An id of 0 only toggles visibility. The labels refresh only when showing with a non-zero id
    /// whose menu config is found.
    /// </summary>
    public void ShowRecipeContent(bool show, int id = 0)
    {
        if (null != RecipeContent && RecipeContent.activeSelf != show)
        {
            RecipeContent.SetActive(show);
        }
        if (show && id != 0)
        {
            MenuConfig menuInfo = ConfigManager.GetMenuConfig(id);
            if (menuInfo != null)
            {
                if (null != RecipeFoodMaterial)
                {
                    RecipeFoodMaterial.text = string.IsNullOrEmpty(menuInfo.foodMaterial) ? string.Empty : LocalTextController.GetLocalString(menuInfo.foodMaterial);
                }

                if (null != RecipeAuxiliaryMaterial)
                {
                    RecipeAuxiliaryMaterial.text = string.IsNullOrEmpty(menuInfo.auxiliaryMaterial) ? string.Empty : LocalTextController.GetLocalString(menuInfo.auxiliaryMaterial);
                }

                if (null != RecipeStep)
                {
                    RecipeStep.text = string.IsNullOrEmpty(menuInfo.step) ? string.Empty : LocalTextController.GetLocalString(menuInfo.step);
                }
                if (null != RecipeTable)
                {
                    RecipeTable.Reposition();
                    // The table is laid out at once, and the scroll reset waits until the end of
                    // the frame.
                    StartCoroutine(ResetRecipeScorllViewPosition());
                }
            }
        }
    }

    public System.Collections.IEnumerator ResetRecipeScorllViewPosition()
    {
        yield return new WaitForEndOfFrame();//表述需要等待lateUpdate执行完成才去往下执行
        RecipeTable.GetComponent<UIScrollView>().ResetPosition();
    }
    #endregion
}
