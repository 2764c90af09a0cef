using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Config;
using Assets.Scripts.Record;

/// <summary>
/// Per-frame state lives in paired fields: a flag saying an animation is running, plus the source,
/// target and progress it lerps with. Start methods set these fields and Update consumes them, so a
/// new Start call simply overwrites an animation already in flight.
/// </summary>
class InGamePanel : PanelBase
{
    public delegate void IngameFadeOutDelegate();
    public delegate void CenterNoticeDelegate();
    
    /// <summary>
    /// Assigned in Awake and set back to null in OnDestroy. Callers reaching the panel through it
    /// see null before Awake and after destruction.
    /// </summary>
    public static InGamePanel Instance = null;
    public GameObject FarmTopContent;
    public GameObject AdventureTopContent;
    public UILabel AdventureScore;

    public GameObject GoalTargetList;

    /// <summary>
    /// isShow and duration drive the plain combo pop-up. Update counts duration down while isShow
    /// is true and reverses the combo tween once it reaches zero. ResetCombo puts it back to 0.6
    /// and sets isShow again, so every new combo restarts the full display time.
    /// </summary>
    public bool isShow = false;
    public float duration = 0.6f;
    public Transform combo;

    /// <summary>
    /// Same countdown scheme as duration/isShow, but for the speed combo pop-up, reset by
    /// ResetSpeedCombo.
    /// </summary>
    public float durationSpeedCombo = 0.6f;
    public bool isShowSpeedCombo = false;
    public Transform speedCombo;
    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public override void Start()
    {
        base.Start();
    }
    public GameObject inGameUI;                 // 页面转场根节点
    public GameObject jumpBtn;                  // 跳
    public GameObject rollBtn;                  // 滚动
    public GameObject pauseBtn;                 // 暂停
    public GameObject guideUI;                  // 引导界面
    public UISprite btnJumpSprite;              // 跳按钮
    public UISprite btnRollSprite;              // 滚动按钮
    public UILabel guideNoticeLabel;            // 引导提示文字
    public GameObject tutorialArrow;            // 提示箭头
    public GameObject guideUIContent;           // 引导界面根结点
    public GameObject ingameContent;            // 游戏内容
    public UISprite fadeOutSprite;              // 用于游戏界面黑屏结束
    public UILabel distanceLab;                 // 距离文本
    public UILabel markLab;                     // 距离分值文本
    /// <summary>
    /// ShowPanel sets this back to 0. setMarkLab adds to it, and the label shows the truncated
    /// integer, so 12.7 displays as "12".
    /// </summary>
    public float allMark = 0;                   // 总分值
    public UISprite timeCountDown;              // 开始倒计时
    public TweenScale timeCountDownTweenScale;  // 开始倒计时动画
    public UISprite warnningContent;            // 即将carry空场报警
    
    // 体重目标界面
    private float slideFactor;                          // 动画系数(体重框动画)
    /// <summary>
    /// targetValue, sourceValue and slideFactor form one lerp: Update advances slideFactor from 0
    /// to 1 and sets weightLevelSlide.value to Lerp(sourceValue, targetValue, slideFactor).
    /// </summary>
    private float targetValue;                          // 目标值(体重条滑动动画)
    private float sourceValue;                          // 源值(体重条滑动动画)
    private bool slideAniming = false;                  // 是否标记体重条滑动动画进行中
    private IngameFadeOutDelegate OnSlideAnimingOver;   // 体重条滑动动画完成回调
    private IngameFadeOutDelegate OnWeightTargetSlideAnimingOver;   // 体重目标条滑动动画完成回调
    public GameObject weightUIContent;          // 体重条界面根结点
    public UISlider weightLevelSlide;           // 体重滑动条
    public UISlider weightTargetSlide;          // 体重目标滑动条
    public GameObject weightControllTarget;     // 体重控制目标
    public UILabel tragetLabel;                 // 体重目标文本
    public UISprite overWeightWarning;          // 体重临近超重警告
    public GameObject weightGoalEffect;         // 体重超过目标警告效果
    public GameObject pet_Target;               //宠物的使用(栏目上显示的icon)
    public UISprite  pet_limit;                 //宠物的使用(icon上的蒙板)

    /// <summary>
    /// Same lerp scheme as the weight level bar, applied to weightTargetSlide and started by
    /// StartWeightTargetSlideAnim.
    /// </summary>
    private float targetSlideFactor;
    private float targetValue_t;
    private float sourceValue_t;
    private bool targetSlideAniming = false; 

    // PVP界面
    public UISlider pvpSpeedSlide;
    public UILabel pvpSpeedLabel;
    public UISlider pvpProgressSlide;
    public UISprite[] pvpRoleHeads;
    public UILabel pvpDistance;
    public UILabel pvpRankId;

    public GameObject modeNoticeContent;        // 模式切换提示
    public GameObject gameNoticeContent;        // 游戏进行时中间横幅提示

    public UISlider goldCollectProgressSlide;   // 金币收集提示
    public UILabel goldCollectProgresslab;      // 金币收集文本
    public const float goldFadeOutSpeed = 0.01f;// 进度条消失速度

    public UILabel centerNoticeLabel;           // 剧情界面大字体提示
    public GameObject centerNoticeContent;      // 剧情界面大字体提示

    public UILabel chestsLabel; //宝箱数量
    public GameObject chestsObj; //宝箱物体
    public GameObject chestsPrefab; //飞行的预设物体

    private CenterNoticeDelegate centerNoticeDelegate;

    public GameObject taskGoalGridCreator;          // 动态创建关卡目标网格

    public GameObject tempContent;                  // 温度内容
    public UILabel currentTemp;                     // 当前温度
    public UISlider tempSlide;                      // 温度滑动条
    public IngameFadeOutDelegate OnTempSlideAnimOver; // 温度滑动动画完成回调
    public bool isTempSlideAnim = false;            // 是否标记温度滑动动画进行中
    private float tempTargetValue;                  // 温度目标值(温度条滑动动画)
    private float tempSourceValue;                  // 温度源值(温度条滑动动画)
    private float tempSlideFactor;                  // 动画系数(体重框动画)
    /// <summary>
    /// StartTempSlideAnim places the current-temperature slider at (int)tempType * 0.15 + 0.1, so a
    /// type with int value 2 gives 0.4. UpdateTargetTempUI uses (t - 1) * 0.15 + 0.17 for the
    /// target marker.
    /// </summary>
    public const float FIRST_TEMP_SLIDE_VALUE = 0.1f; // first temp value equals Temp1
    public const float TEMP_SLIDE_GAP = 0.15f;      // each temp value gap

    public UISlider tempTargetSlide;                // 温度目标滑动条
    public bool isTempTargetAnim = false;           // 是否标记温度目标滑动动画进行中
    private float tempTargetTargetValue;            // 温度目标终止值(温度条滑动动画)
    private float tempTargetSourceValue;            // 温度目标源值(温度条滑动动画)
    private float tempTargetSlideFactor;            // 动画系数(体重框动画)

    public GameObject PropEffectTarget;             //道具特效(这个隐藏显示UI根节点)
    public UISprite CirclePointer;                  //道具圆圈指针
    public UISprite Circlebg;                       //道具圆圈
    public float MaxPropTime;                       //道具总时间

    /// <summary>
    /// Holds 27 localization keys. ShowGuideTips indexes this array directly for ordinary tutorial
    /// ids, so those ids must fall within 0–26. Ids 100 to 111 are remapped to fixed slots instead.
    /// </summary>
    private string[] guideTipsString = {
        "Tutorial_notice_1",
        "Tutorial_notice_2",
        "Tutorial_notice_3",
        "Tutorial_notice_4",
        "Tutorial_notice_5",
        "Tutorial_notice_6",
        "Tutorial_notice_7",
        string.Empty,
        "Level_Tutorial_notice_1",
        "Level_Tutorial_notice_3",
        "Level_Tutorial_notice_2",
        "Level_Tutorial_notice_4",
        "Level_Tutorial_notice_5",
        string.Empty,
        "Level_Tutorial_notice_6",
        "Level_Tutorial_notice_7",
        "Level_Tutorial_notice_8",
        "Level_Tutorial_notice_9",
        string.Empty,
        "Level_Tutorial_notice_10",
        "Level_Tutorial_notice_11",
        "Level_Tutorial_notice_12",
        "Level_Tutorial_notice_13",
        "Level_Tutorial_notice_14",
        "Level_Tutorial_notice_15",
        "Level_Tutorial_notice_16",
        "Level_Tutorial_notice_17"
    };

    /// <summary>
    /// Weight level value which descripe the range of lowest of weight level and highest of weight level
    /// </summary>
    public const float WEIGHT_LEVEL_VALUE = 0.16f;
    /// <summary>
    /// Weight sliders place Weight1 at 1.055 and any other weight type n at 0.895 - (n - 1) * 0.16.
    /// For example, n = 2 gives 0.735 and n = 4 gives 0.415.
    /// </summary>
    public const float FIRST_WEIGHT_LEVEL_VALUE = 0.895f;

    /// <summary>
    /// Speed of slide which change weight level
    /// </summary>
    public const float WEIGHT_LEVEL_SLIDE_SPEED = 2f;

    /// <summary>
    /// Enum of Guide Arrow direction(see to Texture Atlas InGameItems)
    /// </summary>
    public enum GuideArrowDirection
    {
        /// <summary>
        /// ShowGuideArrow turns each value into a Z rotation and a bob axis: Top 180° moving down,
        /// Bottom 0° moving up, Left 270° along +X, Right 90° along -X.
        /// </summary>
        Top = 1,
        Bottom = 2,
        Left = 3,
        Right = 4
    }


    /// <summary>
    /// Seconds PlayWeightWarningAnim waits before DelayToFinishWeightWarningAnim switches the
    /// warning off.
    /// </summary>
    private const float WEIGHT_WARNING_ANIM_DURATION = 3;
    /// <summary>
    /// Last number SetCountDown displayed. It starts at -1, and hiding with -1 leaves it unchanged,
    /// so showing that same number again later neither swaps the sprite nor replays the scale
    /// tween.
    /// </summary>
    private int count_num = -1;
    /// <summary>
    /// Clearing BtnVisible and hiding both buttons makes Update reveal them again on the first
    /// frame the player is running. The pause button is hidden only when TutorialId is 0.
    /// OnRollStop either clears a held roll or consumes a pending cannotRollRelease.
    /// </summary>
    void OnEnable()
    {
        BtnVisible = false;
        rollBtn.SetActive(false);
        jumpBtn.SetActive(false);

        pauseBtn.SetActive(GameController.TutorialId != 0);

        OnRollStop();            // 遥感滚动断掉
        ShowTempUI(false);

        PropEffectTarget.SetActive(false);
        gameNoticeContent.SetActive(false);
    }

    /// <summary>
    /// Returns the HUD labels, goal grid, gold bar and PVP widgets to their starting values for a
    /// new run.
    /// </summary>
    public override void Reset()
    {
        base.Reset();

        // Traditional mode starts the section score at 100; every other mode starts it at 0.
        if (GameController.Instance.IsInGameMode(MissionType.TRADITIONAL_TYPE))
        {
            AdventureScore.text = "100";
        }
        else
        {
            AdventureScore.text = "0";
        }

        // 剧情关卡任务目标列表清空
        taskGoalGridCreator.GetComponent<TaskGoalCreator>().HideAllGrid();

        distanceLab.text = "0";
        markLab.text = "0";
        // Starts at 1, matching the chest count Update records through PropRecord when running
        // begins. moveToChests increments it by parsing this text, so the text must remain an
        // integer.
        chestsLabel.text = "1";

        goldCollectProgressSlide.value = 0;
        OnGoldCollectProgressMoveOut();

        // With input 12, UpdateSpeedProgress gives a slider value of 0.125 and a label of 600.
        // Both PVP updates return early while their sliders are inactive, and HidePVP then hides
        // the sliders anyway.
        UpdateSpeedProgress(12f);
        UpdatePVPPosition(0f);
        HidePVP();
    }

    /// <summary>
    /// The per-run setup runs only when the caller asked for visibility and the base class actually
    /// showed the panel. A hide call or a refused show returns the base result untouched.
    /// </summary>
    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool result = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        
        if (canVisible && result)
        {
            allMark = 0;
            
            if (ingameContent != null && !ingameContent.activeSelf)
            {
                ingameContent.SetActive(true);
            }

            // 暂停无操作界面的设置
            ShowOperationButton(SystemSettingsPanel.systemData.isShowOperationBtn);

            // 暂停对跳、滚上下翻转的设置
            UpdateOperationMode(SystemSettingsPanel.systemData.isNormalOperation);

			
            // 农场和冒险皇冠的显示
            ShowTopModeContent();

            // 关闭体重界面
            DisableWeightUI();

            // The gold bar starts hidden each time the panel is shown. In endless mode,
            // UpdateGoldCollectProgress brings it back.
            ShowGoldCollectProgress(false);

            // The pet icon stays hidden until Update finds a current pet with a time limit.
            pet_Target.gameObject.SetActive(false);
        }

        return result;
    }
    /// <summary>
    /// Endless mode shows the farm header and hides the adventure one, traditional mode does the
    /// reverse, and any other mode hides both. Each object is toggled only when its state differs,
    /// so the chest "idle" animation plays only when the farm header is switched on.
    /// </summary>
    public void ShowTopModeContent()
    {
        if (GameController.Instance.IsInGameMode(MissionType.ENDLESS_TYPE))
        {
            if (FarmTopContent != null && !FarmTopContent.activeSelf)
            {
                FarmTopContent.SetActive(true);
				chestsObj.GetComponentInChildren<Animation>().Play("idle");
            }

            if (AdventureTopContent != null && AdventureTopContent.activeSelf)
            {
                AdventureTopContent.SetActive(false);
            }
        }
        else if (GameController.Instance.IsInGameMode(MissionType.TRADITIONAL_TYPE))
        {
            if (AdventureTopContent != null && !AdventureTopContent.activeSelf)
            {
                AdventureTopContent.SetActive(true);
            }

            if (FarmTopContent != null && FarmTopContent.activeSelf)
            {
                FarmTopContent.SetActive(false);
            }
        }
        else
        {
            if (FarmTopContent != null && FarmTopContent.activeSelf)
            {
                FarmTopContent.SetActive(false);
            }

            if (AdventureTopContent != null && AdventureTopContent.activeSelf)
            {
                AdventureTopContent.SetActive(false);
            }
        }
    }

    public override void OnDestroy()
    {
        Instance = null;
        base.OnDestroy();
    }

    /// <summary>
    /// 开始倒计时提示
    /// </summary>
    /// <param name="num"></param>
    public void SetCountDown(int num)
    {
        // Does nothing when no countdown sprite is assigned. A missing TweenScale is looked up on
        // the sprite once and then cached in the field.
        if (timeCountDown == null) return;
        if (timeCountDownTweenScale == null)
        {
            timeCountDownTweenScale = timeCountDown.gameObject.GetComponent<TweenScale>();
        }

        string countdownStr = string.Empty;
        // -1 is the hide signal: it leaves countdownStr empty and falls through to disabling the
        // sprite. Any other num selects the sprite "count_down_" + num.
        if (num != -1)
        {
            countdownStr = "count_down_" + num.ToString();
        }

        if (!string.IsNullOrEmpty(countdownStr))
        {
            if (!timeCountDown.enabled)
            {
                timeCountDown.enabled = true;
            }

            bool needAnim = false;
            // Repeated calls with the same number do not touch the sprite and do not restart the
            // tween. This lets a per-frame caller pass the same value without the scale animation
            // restarting each frame.
            if (count_num != num)
            {
                count_num = num;
                needAnim = true;
                timeCountDown.spriteName = countdownStr;
                timeCountDown.MakePixelPerfect();
            }
           
            if (timeCountDownTweenScale != null)
            {
                if (!needAnim)
                {
                    return;
                }
                timeCountDownTweenScale.ResetToBeginning();
                timeCountDownTweenScale.Play(true);
            }

        }
        else
        {
            timeCountDown.enabled = false;
        }

    }

    /// <summary>
    /// 指引界面继续按钮执行逻辑
    /// </summary>
    public void OnGuideUIContinueClick()
    {
        // Advances the tutorial only when it is active, past step 3, and currently holding player
        // input. Any other click is ignored.
        if (GameController.Instance.Tutorial && GameController.TutorialId > 3 && GameController.Instance.IsTutorialHoldPlayerInput)
        {
            GameController.Instance.SetNextTurial();
            DismissGuideTips();
        }
    }

    /// <summary>
    /// 显示引导箭头
    /// </summary>
    /// <param name="direction"></param>
    /// <param name="arrowTarget"></param>
    /// <param name="isNGUIObj"></param>
    /// <param name="offset"></param>
    public void ShowGuideArrow(GuideArrowDirection direction, GameObject arrowTarget, bool isNGUIObj, Vector3 offset, float animDistance = 50)
    {
        // Shows the arrow if hidden and rotates it to match direction. The arrow moves only when
        // arrowTarget is given; with a null target it keeps its last position.
        if (tutorialArrow != null && !tutorialArrow.activeSelf)
        {
            tutorialArrow.SetActive(true);
        }

        float angle = 0f;
        Vector3 moveDirection = Vector3.zero;
        switch (direction)
        {
            case GuideArrowDirection.Top:
                angle = 180f;
                moveDirection = -Vector3.up;
                break;
            case GuideArrowDirection.Bottom:
                angle = 0f;
                moveDirection = Vector3.up;
                break;
            case GuideArrowDirection.Left:
                angle = 270f;
                moveDirection = Vector3.right;
                break;
            case GuideArrowDirection.Right:
                angle = 90f;
                moveDirection = -Vector3.right;
                break;
        }
            
        tutorialArrow.transform.localEulerAngles = new Vector3(0f, 0f, angle);

        if (arrowTarget != null)
        {
            Vector3 worldPos = arrowTarget.transform.position;
            if (!isNGUIObj)
            {
                worldPos = CoreUtility.ChangeUnityWorldPosToNGUIPos(arrowTarget.transform.position);
            }

            // The position tween is disabled before the arrow is moved so it cannot overwrite the
            // new position. It is then re-aimed around that spot.
            TweenPosition posTweenPos = tutorialArrow.GetComponent<TweenPosition>();
            if (posTweenPos != null)
            {
                posTweenPos.enabled = false;
            }

            tutorialArrow.transform.position = worldPos;
            tutorialArrow.transform.localPosition += offset;

            if (posTweenPos != null)
            {
                // The tween bobs the arrow half of animDistance to each side of its placed
                // position along moveDirection. With the default 50 and direction Bottom, it
                // swings from 25 units above to 25 units below.
                posTweenPos.from = (tutorialArrow.transform.localPosition + moveDirection * animDistance * 0.5f);
                posTweenPos.to = (tutorialArrow.transform.localPosition - moveDirection * animDistance * 0.5f);
                posTweenPos.enabled = true;
            }
        }
    }

    /// <summary>
    /// 移除指引箭头
    /// </summary>
    public void DismissGuideArrow()
    {
        if (tutorialArrow != null && tutorialArrow.activeSelf)
        {
            tutorialArrow.SetActive(false);
        }
    }

    /// <summary>
    /// 显示指引提示
    /// </summary>
    /// <param name="tutorialId"></param>
    /// <param name="isNguiObj"></param>
    /// <param name="arrowTarget"></param>
    /// <param name="offset"></param>
    /// <param name="animDistance"></param>
    /// <param name="direction"></param>
    public void ShowGuideTips(int tutorialId, bool isNguiObj, GameObject arrowTarget, Vector3 offset, float animDistance, GuideArrowDirection direction = GuideArrowDirection.Bottom)
    {
        // Activates the guide UI, sets its text from guideTipsString, shows or dismisses the arrow
        // depending on arrowTarget, and replays the content slide-in tween.
        if (guideUI != null && !guideUI.activeSelf)
        {
            guideUI.SetActive(true);
        }

        if (guideNoticeLabel != null)
        { 
            // Ids 100–111 map to fixed slots: 100→1, 101→0, 102→2, 103→3, 104→21, 105 and 110→20,
            // 106→22, 107→23, 108→24, 109→25, 111→16.
            if (tutorialId == 100)
            {
                guideNoticeLabel.text = LocalTextController.GetLocalString(guideTipsString[1]);
            }
            else if (tutorialId == 101)
            {
                guideNoticeLabel.text = LocalTextController.GetLocalString(guideTipsString[0]);
            }
            else if (tutorialId == 102)
	        {
                guideNoticeLabel.text = LocalTextController.GetLocalString(guideTipsString[2]);
	        }
            else if (tutorialId == 103)
            {
                guideNoticeLabel.text = LocalTextController.GetLocalString(guideTipsString[3]);
            }
            else if (tutorialId == 104)
            {
                guideNoticeLabel.text = LocalTextController.GetLocalString(guideTipsString[21]);
            }
            else if (tutorialId == 105 || tutorialId == 110)
            {
                guideNoticeLabel.text = LocalTextController.GetLocalString(guideTipsString[20]);
            }
            else if (tutorialId == 106)
            {
                guideNoticeLabel.text = LocalTextController.GetLocalString(guideTipsString[22]);
            }
            else if (tutorialId == 107)
            {
                guideNoticeLabel.text = LocalTextController.GetLocalString(guideTipsString[23]);

                // 否则直接跳过温度教学
                if (GamePlayer.Instance.CurrentTempType == GamePlayer.TempType.Temp4)
                {
                    // When the player is already at Temp4, tutorial 107 jumps to TutorialId 17 and
                    // hands control to HandleTempratureFitTutorial. The return skips the arrow and
                    // the tween replay, although the guide UI was already activated and its text
                    // set above.
                    GameController.TutorialId = 17;
                    GameController.Instance.Tutorial = true;
                    GameController.Instance.HandleTempratureFitTutorial();

                    return;
                }
            }
            else if (tutorialId == 108)
            {
                guideNoticeLabel.text = LocalTextController.GetLocalString(guideTipsString[24]);
            }
            else if (tutorialId == 109)
            {
                guideNoticeLabel.text = LocalTextController.GetLocalString(guideTipsString[25]);
            }
            else if (tutorialId == 111)
            {
                guideNoticeLabel.text = LocalTextController.GetLocalString(guideTipsString[16]);
            }
            else
            {
                // Every id outside the special cases is used directly as the array index.
                guideNoticeLabel.text = LocalTextController.GetLocalString(guideTipsString[tutorialId]);
            }
        }

        if (arrowTarget != null)
        {
            ShowGuideArrow(direction, arrowTarget, isNguiObj, offset, animDistance);
        }
        else
        {
            DismissGuideArrow();
        }

        // ResetToBeginning followed by enabling replays the slide-in every time a tip is shown,
        // even if the previous one is still on screen.
        TweenPosition guideUIContenTP = guideUIContent.GetComponent<TweenPosition>();
        if (guideUIContenTP != null)
        {
            guideUIContenTP.ResetToBeginning();
            guideUIContenTP.enabled = true;
        }
    }

    /// <summary>
    /// 影藏指引提示和micro按钮、滚动按钮的高光
    /// </summary>
    public void DismissGuideTips()
    {
        // Returns both button sprites to depth 0 and hides the arrow and the guide UI, undoing
        // what the highlight and show calls set up.
        SetJumpBtnHightlight(false);
        SetRollBtnHightlight(false);
        DismissGuideArrow();

        if (guideUI != null && guideUI.activeSelf)
        {
            guideUI.SetActive(false);
        }
    }

    // 添加分值 -----------
    public void setMarkLab(float mark)
    {
		// GamePlayer receives the old total and the increment before allMark is updated, so it can
		// react to the change rather than only the new total.
		GamePlayer.Instance.ChangeVelocityByMark(allMark, mark);
        allMark = allMark + mark;
        TSingleton<GameSound>.Instance.PlayMarkSound();
        if (markLab != null)
        {
            markLab.text = ((int)allMark).ToString();
        }
    }

    /// <summary>
    /// Set once the buttons have been revealed for the current enable. OnEnable clears it, so the
    /// reveal happens once per activation.
    /// </summary>
    bool BtnVisible = false;
    void Update()
    {
        // On the first frame the player is running, this shows both buttons, starts banner notice
        // 0, records a chest count of 1 and rebinds the buttons to the current control mode.
        if(GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Running) && !BtnVisible)
        {
            rollBtn.SetActive(true);
            jumpBtn.SetActive(true);
			ShowGameNotice(0);
			PropRecord.setPropCount("Chest", 1);
            BtnVisible = true;
            UpdateOperationMode(SystemSettingsPanel.systemData.isNormalOperation);
        }
        // Distance is refreshed only while the game is not paused, so the label freezes during a
        // pause.
        if (GameController.Instance != null && (!GameController.Instance.IsPause) && GamePlayer.Instance != null && distanceLab != null)
        {
            distanceLab.text = ((int)GamePlayer.Instance.TrackDistance).ToString();
        }

        // update weight level slide
        if (slideAniming)
        {
            // The factor grows by 2 per second, so a bar slide lasts about half a second; at 60
            // fps that is roughly 0.033 per frame. When it reaches 1, the flag clears and the
            // callback runs before the slider receives its final value this frame.
            slideFactor += WEIGHT_LEVEL_SLIDE_SPEED * Time.deltaTime;
            slideFactor = Mathf.Clamp01(slideFactor);
            if (slideFactor - 1f >= 0)
            {
                slideAniming = false;
                if (OnSlideAnimingOver != null)
                {
                    OnSlideAnimingOver();
                }
            }
            // 体重滑动条
            if (weightLevelSlide != null)
            {
                weightLevelSlide.value = Mathf.Lerp(sourceValue, targetValue, slideFactor);
            }
        }

        // update weight target slide
        if (targetSlideAniming)
        {
            // Target-bar slide, timed the same way as the level bar. Its callback also runs before
            // the final lerp is applied.
            targetSlideFactor += WEIGHT_LEVEL_SLIDE_SPEED * Time.deltaTime;
            targetSlideFactor = Mathf.Clamp01(targetSlideFactor);
            if (targetSlideFactor - 1f >= 0)
            {
                targetSlideAniming = false;
                if (OnWeightTargetSlideAnimingOver != null)
                {
                    OnWeightTargetSlideAnimingOver();
                }
            }
            // 体重滑动条
            if (weightTargetSlide != null)
            {
                weightTargetSlide.value = Mathf.Lerp(sourceValue_t, targetValue_t, targetSlideFactor);
            }
        }

        // update temperature level slide
        if (isTempSlideAnim)
        {
            // Temperature bar slide, using the weight slide speed. StartTempSlideAnim may store a
            // null callback, which is skipped here.
            tempSlideFactor += WEIGHT_LEVEL_SLIDE_SPEED * Time.deltaTime;
            tempSlideFactor = Mathf.Clamp01(tempSlideFactor);
            if (tempSlideFactor - 1f >= 0)
            {
                isTempSlideAnim = false;
                if (OnTempSlideAnimOver != null)
                {
                    OnTempSlideAnimOver();
                }
            }
            // 温度滑动条
            if (tempSlide != null)
            {
                tempSlide.value = Mathf.Lerp(tempSourceValue, tempTargetValue, tempSlideFactor);
            }
        }

        // update temperature target slide
        if (isTempTargetAnim)
        {
            // The temperature target marker has no finish callback; reaching 1 only clears its
            // flag.
            tempTargetSlideFactor += WEIGHT_LEVEL_SLIDE_SPEED * Time.deltaTime;
            tempTargetSlideFactor = Mathf.Clamp01(tempTargetSlideFactor);
            if (tempTargetSlideFactor - 1f >= 0)
            {
                isTempTargetAnim = false;
            }
            // 温度滑动条
            if (tempTargetSlide != null)
            {
                tempTargetSlide.value = Mathf.Lerp(tempTargetSourceValue, tempTargetTargetValue, tempTargetSlideFactor);
            }
        }

        // When the combo countdown expires, the combo tween is reversed once and isShow is cleared
        // so this block stops running.
        if (isShow)
        {
            duration -= Time.deltaTime;
            if (duration <= 0)
            {
                combo.GetComponent<TweenPosition>().PlayReverse();
                isShow = false;
            }
        }

        if (isShowSpeedCombo)
        {
            durationSpeedCombo -= Time.deltaTime;
            if (durationSpeedCombo <= 0)
            {
                speedCombo.GetComponent<TweenPosition>().PlayReverse();
                isShowSpeedCombo = false;
            }
        }

        // Only time-limited pets show the icon. Its mask fills as 1 - limit / curLimit, so limit 3
        // out of curLimit 10 gives 0.7. Pets limited by count hide the icon.
        PetController pc = TSingleton<PetManager>.Instance.curPet;
        if (pc != null)
        {
            if (pc.limitType == PetLimitType.Time)
            {
                pet_Target.gameObject.SetActive(true);
                pet_limit.fillAmount = 1 - ((float)pc.limit / (float)pc.curLimit);
            }
            else if (pc.limitType == PetLimitType.Num)
            {
                pet_Target.gameObject.SetActive(false);
            }
        }

        // While the roll button is held, OnRollClicked is called again every frame, so roll or
        // dive input stays applied until OnRollStop clears isRollClicked.
        if (isRollClicked)
        {
            OnRollClicked();
        }
    }

    /// <summary>
    /// 更新冒险模式每个关卡的分数
    /// </summary>
    /// <param name="sectionScore"></param>
    public void UpdateAdventureScore(int sectionScore)
    {
        // Writes the section score as plain text. A missing label is skipped.
        if (AdventureScore != null)
        {
            AdventureScore.text = string.Empty + sectionScore;
        }
    }

    /// <summary>
    /// 设置跳按钮按钮高光
    /// </summary>
    /// <param name="hightlight"></param>
    public void SetJumpBtnHightlight(bool hightlight = true)
    {
        // Depth 9 lifts the sprite above other UI during the tutorial; 0 puts it back. A disabled
        // sprite is left alone.
        int sortLayers = hightlight ? 9 : 0;
        if (btnJumpSprite != null && btnJumpSprite.enabled)
        {
            btnJumpSprite.depth = sortLayers;
        }
    }

    /// <summary>
    /// 设置滚动按钮高光
    /// </summary>
    /// <param name="hightlight"></param>
    public void SetRollBtnHightlight(bool hightlight = true)
    {
        int sortLayers = hightlight ? 9 : 0;
        if (btnRollSprite != null && btnRollSprite.enabled)
        {
            btnRollSprite.depth = sortLayers;
        }
    }
    public bool TurtorialJumpContinue = true;      //教程四种阶段没完成命令前不能跳

    /// <summary>
    /// 跳按下事件
    /// </summary>
    public void OnJumpClicked()
    {
        // Set false by tutorial step 102. Every jump press returns here until something sets it
        // true again.
        if (!TurtorialJumpContinue)
        {
            return;
        }

        if (GameController.Instance.IsPause)      // 暂停引导剧情分支
        {
            // While the game is paused by a jump tutorial step, a valid press unpauses the game,
            // releases the input hold, hides the tips and jumps. The return keeps the normal path
            // below from jumping a second time.
            if (GameController.TutorialId == 100 || GameController.TutorialId == 102 || GameController.TutorialId == 103 || GameController.TutorialId == 105 || GameController.TutorialId == 106 || GameController.TutorialId == 107)
            {
                if (GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Running) && GameController.Instance.IsTutorialHoldPlayerInput && GameController.Instance.PlayerInputEnable)
                {
                    GameController.Instance.DoUnPause(false);
                    GameController.Instance.IsTutorialHoldPlayerInput = false;
                    DismissGuideTips();
                    GameController.Instance.IsPause = false;

                    // Step 102 also resets the landing state and blocks further jumps through
                    // TurtorialJumpContinue.
                    if (GameController.TutorialId == 102)
                    {
                        GamePlayer.Instance.OnLandReset();
                        TurtorialJumpContinue = false;
                    }

                    GamePlayer.Instance.SetNormalJump();

                    return;
                }
            }
        }

        // 非暂停或者是处于教程模式
        if (!GameController.Instance.IsPause || GameController.Instance.Tutorial)
        {
            // This path runs when the game is not paused, or whenever the tutorial is active. A
            // press that was holding the tutorial advances it to the next step before the jump.
            if (GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Running) && GameController.Instance.PlayerInputEnable)
            {
                if (GameController.Instance.Tutorial && GameController.TutorialId >= 0 && GameController.Instance.IsTutorialHoldPlayerInput)
                {
                    GameController.Instance.SetNextTurial();
                    DismissGuideTips();
                }
				GamePlayer.Instance.SetNormalJump();


            }
        }
    }

    /// <summary>
    /// True between a roll press and its release. Update uses it to call OnRollClicked every frame
    /// while the button is held.
    /// </summary>
    private bool isRollClicked;
    /// <summary>
    /// 滚动按下事件
    /// </summary>
    public void OnRollClicked()
    {
        // The flag is set even when the checks below reject the press, so Update keeps retrying
        // until OnRollStop clears it.
        isRollClicked = true;
        if (GameController.Instance.IsPause)                      // 暂停状态处理引导
        {
            // Roll tutorial steps while paused. Riding the gold fish only starts diving and leaves
            // the game paused and the tutorial held. Otherwise the press unpauses the game, rolls,
            // and schedules OnRollStop through BackgroundWorker.
            if (GameController.TutorialId == 101 || GameController.TutorialId == 108 || GameController.TutorialId == 109 || GameController.TutorialId == 110)
            {
                if (GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Running) && GameController.Instance.IsTutorialHoldPlayerInput && GameController.Instance.PlayerInputEnable)
                {
                    // 坐金鱼滑翔时按滚动按钮向下滑翔
					if (GamePlayer.Instance.isRideGoldFish)
					{
						GamePlayer.Instance.isDiving = true;
					}
					else
					{
	                    GameController.Instance.DoUnPause(false);
	                    GameController.Instance.IsTutorialHoldPlayerInput = false;
	                    GameController.Instance.IsPause = false;
	                    DismissGuideTips();

	                    GamePlayer.Instance.SetRoll();
	                    // Makes the next OnRollStop call return early, so releasing the button
	                    // cannot cut short the tutorial roll that was just scheduled.
	                    cannotRollRelease = true;

	                    // 注意：教程第8步需要滚动一秒钟
	                    if (GameController.TutorialId == 109 || GameController.TutorialId == 108 || GameController.TutorialId == 110)
	                    {
	                        // Steps 108, 109 and 110 pass 0.9 to BackgroundWorker; step 101 passes
	                        // 0.2.
	                        BackgroundWorker.Instance.Play(0.9f, OnRollStop);
	                    }
	                    else
	                    {
	                        BackgroundWorker.Instance.Play(0.2f, OnRollStop);
	                    }
					}

                    return;
                }
            }
        }
        // Normal roll path. On the gold fish the press means dive. Otherwise a held tutorial step
        // advances first, then the roll starts.
        if (!GameController.Instance.IsPause || GameController.Instance.Tutorial)
        {
            if (GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Running) && GameController.Instance.PlayerInputEnable)
            {
				// 坐金鱼时按滚动键向下滑
				if (GamePlayer.Instance.isRideGoldFish)
				{
					GamePlayer.Instance.isDiving = true;
				}
				else
				{
	                if (GameController.Instance.Tutorial && GameController.TutorialId >= 0 && GameController.Instance.IsTutorialHoldPlayerInput)
	                {
	                    GameController.Instance.SetNextTurial();
	                    DismissGuideTips();
	                }
					GamePlayer.Instance.SetRoll();
				}
            }
        }
    }


    /// <summary>
    /// One-shot guard set by the tutorial roll branch. The first OnRollStop after it is set is
    /// consumed, and later calls proceed normally.
    /// </summary>
    private bool cannotRollRelease;
    /// <summary>
    /// 滚动键松开事件
    /// </summary>
    public void OnRollStop()
    {
        // The consumed call returns before isRollClicked is cleared, so Update keeps calling
        // OnRollClicked until the next OnRollStop arrives.
        if (cannotRollRelease)
        {
            cannotRollRelease = false;
            return;
        }

        // Clears the hold before the state checks, so a release still stops the per-frame repeat
        // even when the player is not running or input is disabled.
        isRollClicked = false;
        
        if (!GameController.Instance.IsPause || GameController.Instance.Tutorial)
        {
            if (GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Running) && GameController.Instance.PlayerInputEnable)
            {
                GamePlayer.Instance.IsRollingPress = false;

				// Releasing while riding the gold fish ends the dive; otherwise the roll is
				// stopped.
				if (GamePlayer.Instance.isRideGoldFish && GamePlayer.Instance.isRideGoldFish)
				{
					GamePlayer.Instance.isDiving = false;
				}
				else
				{
					GamePlayer.Instance.StopRoll();
				}
            }
        }
    }

    /// <summary>
    /// 暂停按下事件
    /// </summary>
    public void OnPauseClicked()
    {
        // Pausing requires a controller, no existing pause and a player that is not dead. Only
        // then does it open the pause UI and set IsPause.
        if (GameController.Instance != null && !GameController.Instance.IsPause && !GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Dead))
        {
            InGameNoticePanel.Instance.ShowPauseUI(true);
            GameController.Instance.IsPause = true;
        }
    }

    /// <summary>
    /// Callback stored by DoIngamePanelFadeOut and run by OnIngameFadeOut. It is not cleared after
    /// running, so every later OnIngameFadeOut call runs it again.
    /// </summary>
    private IngameFadeOutDelegate onIngameFadeOutFinish;            // 游戏界面动画结束回调
    /// <summary>
    /// 退出游戏
    /// </summary>
    /// <param name="ingameFadeOutDelegate"></param>
    public void DoIngamePanelFadeOut(IngameFadeOutDelegate ingameFadeOutDelegate)
    {
        // An invisible panel keeps its previous callback and starts no fade.
        if (!visible)
        {
            return;
        }

        onIngameFadeOutFinish = ingameFadeOutDelegate;
        // The fade starts only if the black sprite is not already showing. A second call during a
        // fade replaces the callback but does not restart the alpha tween.
        if (fadeOutSprite != null && !fadeOutSprite.gameObject.activeSelf)
        {
            if (ingameContent != null && ingameContent.activeSelf)
            {
                ingameContent.SetActive(false);
            }
            
            fadeOutSprite.gameObject.SetActive(true);
            TweenAlpha tweenAlpha = fadeOutSprite.gameObject.GetComponent<TweenAlpha>();
            tweenAlpha.ResetToBeginning();
            tweenAlpha.enabled = true;
        }
    }


    /// <summary>
    /// 退出游戏结束
    /// </summary>
    public void OnIngameFadeOut()
    {
        // Hides the black sprite and then runs the callback stored by DoIngamePanelFadeOut, if one
        // was set.
        if (fadeOutSprite != null && fadeOutSprite.gameObject.activeSelf)
        {
            fadeOutSprite.gameObject.SetActive(false);        
        }

        if (onIngameFadeOutFinish != null)
        {
            onIngameFadeOutFinish();
        }
    }

    /// <summary>
    /// 即将carry超过空场报警
    /// </summary>
    public void ShowWarnningUI()
    {
        // Activates the warning sprite and starts a looping frame animation on it through
        // AnimationHelper, registering OnWarnningStart and OnWarnningOver as its callbacks.
        if (warnningContent != null)
        {
            if (!warnningContent.gameObject.activeSelf)
            {
                warnningContent.gameObject.SetActive(true);
            }

            FrameAnimationData frameAnimData = new FrameAnimationData();
            frameAnimData.frameName = FrameAnimatonFramesData.warnningAnimFrame;
            frameAnimData.isLoop = true;
            frameAnimData.animationFinishCallback = this.OnWarnningOver;
            frameAnimData.animationOnceStartCallback = this.OnWarnningStart;
            AnimationHelper.PlayFrameAnimationNGUI(warnningContent.gameObject, frameAnimData);
        }
    }

    private void OnWarnningOver(System.Object data)
    {
        Log.Error("OnWarnningOver");
    }

    private void OnWarnningStart(System.Object data)
    {
        Log.Error("OnWarnningStart"); ;
    }

    /// <summary>
    /// 更新跳、滚按钮的操作交换
    /// </summary>
    /// <param name="isNormal"></param>
    private void UpdateOperationMode(bool isNormal = true)
    {
        // Rebinds both buttons. Jump and roll presses and the roll release are first removed from
        // both triggers, then added back in normal or swapped order, so repeated calls never leave
        // a handler on both buttons.
        UIButton jumpButton = jumpBtn.GetComponent<UIButton>();
        UIButton rollButton = rollBtn.GetComponent<UIButton>();

        UIEventTrigger jumpEventTrigger = jumpBtn.GetComponent<UIEventTrigger>();
        UIEventTrigger rollEventTrigger = rollBtn.GetComponent<UIEventTrigger>();

        EventDelegate jumpDelegate = new EventDelegate(this, "OnJumpClicked");
        EventDelegate rollDelegate = new EventDelegate(this, "OnRollClicked");
        EventDelegate rollReleaseDelegate = new EventDelegate(this, "OnRollStop");
        // New EventDelegate instances are passed to Remove, which relies on NGUI EventDelegate
        // equality comparing target and method name to find the earlier bindings.
        jumpEventTrigger.onPress.Remove(jumpDelegate);
        jumpEventTrigger.onPress.Remove(rollDelegate);
        jumpEventTrigger.onRelease.Remove(rollReleaseDelegate);
        rollEventTrigger.onPress.Remove(jumpDelegate);
        rollEventTrigger.onPress.Remove(rollDelegate);
        rollEventTrigger.onRelease.Remove(rollReleaseDelegate);

        if (isNormal)
        {
            jumpButton.normalSprite = "ingame_btn_up";
            rollButton.normalSprite = "ingame_btn_dow";
            jumpEventTrigger.onPress.Add(jumpDelegate);
            rollEventTrigger.onPress.Add(rollDelegate);
            rollEventTrigger.onRelease.Add(rollReleaseDelegate);
        }
        else
        {
            // Swapped mode gives the upper sprite and the jump press to the roll button. The jump
            // button then carries both the roll press and the roll release.
            rollButton.normalSprite = "ingame_btn_up";
            jumpButton.normalSprite = "ingame_btn_dow";
            rollEventTrigger.onPress.Add(jumpDelegate);
            jumpEventTrigger.onPress.Add(rollDelegate);
            jumpEventTrigger.onRelease.Add(rollReleaseDelegate);
        }
    }

    /// <summary>
    /// 更新是否显示操作界面按钮
    /// </summary>
    /// <param name="value"></param>
    public void ShowOperationButton(bool value = true)
    {
        // The tutorial forces the button backgrounds visible even when the setting hides them.
        // Each button must have a child named "Background".
        if (value || GameController.Instance.Tutorial)
        {
            jumpBtn.transform.FindChild("Background").gameObject.SetActive(true);
            rollBtn.transform.FindChild("Background").gameObject.SetActive(true);
        }
        else
        {
            jumpBtn.transform.FindChild("Background").gameObject.SetActive(false);
            rollBtn.transform.FindChild("Background").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 体重模式结束显示体重条目标
    /// </summary>
    /// <param name="targetWeightType"></param>
    public void ShowWeightTarget(GamePlayer.WeightType targetWeightType)
    {
        // The target slides in via PlayWeightTargetAnim(true). OnWeightTargetAnimOver then chains
        // the slide-out and the weight bar slide-in.
        if (!weightControllTarget.activeSelf)
        {
            weightControllTarget.SetActive(true);            
        }

        string tempStr = LocalTextController.GetLocalString("WeightTargetNoticeText");
        if (tragetLabel != null)
        {
            // The localized string receives the enum's integer value as its {0} argument.
            tempStr = string.Format(tempStr, (int)targetWeightType);
            tragetLabel.text = tempStr;
        }

        PlayWeightTargetAnim(true);
    }

    /// <summary>
    /// 无体重模式则禁用体重界面
    /// </summary>
    public void DisableWeightUI()
    {
        if (weightUIContent.activeSelf)
        {
            weightUIContent.SetActive(false);
        }

        if (weightControllTarget.activeSelf)
        {
            weightControllTarget.SetActive(false);
        }

        // Clearing this flag lets a later UpdateWeightInfo start the overweight warning again.
        isPlayWeightWarningAnim = false;
    }

    /// <summary>
    /// 更新体重控制目标条信息
    /// </summary>
    /// <param name="weightType"></param>
    public void UpdateWeightTargetInfo(GamePlayer.WeightType weightType)
    {
        if (!weightUIContent.activeSelf)
        {
            weightUIContent.SetActive(true);
        }

        // Weight1 only makes the bar visible and does not move the target slider.
        if (weightType == GamePlayer.WeightType.Weight1)
        {
            return;
        } 

        StartWeightTargetSlideAnim(weightType, OnWeightTargetSlideAnimOver);
    }

    /// <summary>
    /// 开始体重目标滑动条动画
    /// </summary>
    /// <param name="targetWeightType"></param>
    public void StartWeightTargetSlideAnim(GamePlayer.WeightType targetWeightType, IngameFadeOutDelegate animOver)
    {
        targetSlideAniming = true;

        // Uses the same placement as the level bar: Weight1 at 1.055, type n at 0.895 - (n - 1) *
        // 0.16, so n = 3 gives 0.575.
        targetValue_t = targetWeightType == GamePlayer.WeightType.Weight1 ? 1.055f : FIRST_WEIGHT_LEVEL_VALUE - ((int)targetWeightType - 1) * WEIGHT_LEVEL_VALUE;
        // Starting from the slider's current value lets a new target interrupt a running slide
        // without a jump.
        sourceValue_t = weightTargetSlide.value;
        targetSlideFactor = 0f;
        OnWeightTargetSlideAnimingOver = animOver;
    }

    /// <summary>
    /// Records which direction PlayWeightTargetAnim last started, so OnWeightTargetAnimOver knows
    /// whether slide-in or slide-out just ended.
    /// </summary>
    private bool weightTargetAnimIn = true;
    public void PlayWeightTargetAnim(bool animIn = true)
    {
        if (weightControllTarget != null)
        {
            if (!weightControllTarget.activeSelf)
            {
                weightControllTarget.SetActive(true);
            }

            TweenPosition tweenPos = weightControllTarget.GetComponent<TweenPosition>();
            if (tweenPos != null)
            {
                // Slide-in runs from x -880 to 0 with no delay. Slide-out runs from 0 to 881 after
                // a 1 s delay, both at y 81.
                if (animIn)
                {
                    weightTargetAnimIn = true;
                    tweenPos.delay = 0f;
                    tweenPos.from = new Vector3(-880f, 81, 0);
                    tweenPos.to = new Vector3(0, 81, 0);
                }
                else
                {
                    weightTargetAnimIn = false;
                    tweenPos.delay = 1.0f;
                    tweenPos.from = new Vector3(0, 81, 0);
                    tweenPos.to = new Vector3(881, 81, 0);
                }
            }
            // Restarting the tween here replays the chosen slide from its start.
            tweenPos.ResetToBeginning();
            tweenPos.enabled = true;
        }
    }
    
    /// <summary>
    /// True while the overweight warning is playing. UpdateWeightInfo checks it so repeated
    /// warnings do not restart the fade.
    /// </summary>
    private bool isPlayWeightWarningAnim;
    /// <summary>
    /// 体重临近超重警告
    /// </summary>
    public void PlayWeightWarningAnim(bool play = true)
    {
        if (overWeightWarning != null)
        {
            // The warning object's active state follows play, but it is toggled only when it
            // differs.
            if (overWeightWarning.gameObject.activeSelf != play)
            {
                overWeightWarning.gameObject.SetActive(play);
            }
            
            if (play)
            {
                TweenAlpha tweenAlpha = overWeightWarning.gameObject.GetComponent<TweenAlpha>();
                if (tweenAlpha != null)
                {
                    tweenAlpha.ResetToBeginning();
                    tweenAlpha.enabled = true;

                    // Schedules DelayToFinishWeightWarningAnim after 3 s, which calls this method
                    // with false to hide the warning and clear the flag.
                    Invoke("DelayToFinishWeightWarningAnim", WEIGHT_WARNING_ANIM_DURATION);
                }

                // The flag is set even when no TweenAlpha exists. In that case no delayed hide is
                // scheduled, and only DisableWeightUI or a false call clears it.
                isPlayWeightWarningAnim = true;
            }
            else
            {
                isPlayWeightWarningAnim = false;
            }
        }
    }

    /// <summary>
    /// 暂停一下再关闭体重警告
    /// </summary>
    public void DelayToFinishWeightWarningAnim()
    {
        PlayWeightWarningAnim(false);
    }

    /// <summary>
    /// 体重目标滑动条动画结束回调
    /// </summary>
    public void OnWeightTargetAnimOver()
    {
        // After slide-in, the target slides back out. After slide-out, both weight sliders reset
        // to 1, the target hides and the weight bar slides in.
        if (weightTargetAnimIn)
        {
            PlayWeightTargetAnim(false);
        }
        else
        {
            // 如果有则重置体重条至初始位置
            if (weightTargetSlide != null)
            {
                weightTargetSlide.value = 1f;
            }

            if (weightLevelSlide != null)
            {
                weightLevelSlide.value = 1f;
            }

            if (weightControllTarget.activeSelf)
            {
                weightControllTarget.SetActive(false);
            }
 
            // 切换至体重条面板由小至大显示动画
            PlayWeightSildeAnimIn();
        }

        // 阻止快速跳变目标时隐藏目标达成特效
        if (weightGoalEffect != null && weightGoalEffect.activeSelf && !GamePlayer.Instance.IsGoalTargetWeight())
        {
            // Hides the goal effect if the player's weight no longer meets the target, so rapidly
            // changing targets do not leave it on.
            weightGoalEffect.SetActive(false);
        }
    }

    /// <summary>
    /// 体重模式下更新体重条
    /// </summary>
    /// <param name="weightType"></param>
    /// <param name="weightWarning"></param>
    public void UpdateWeightInfo(GamePlayer.WeightType weightType, bool weightWarning = false)
    {
        if (!weightUIContent.activeSelf)
        {
            weightUIContent.SetActive(true);
        }

        // On completion, OnWeightLevelSlideAnimOver shows the goal effect if the new weight meets
        // the target.
        StartWeightSlideAnim(weightType, OnWeightLevelSlideAnimOver);

        // The warning starts only if it is not already playing.
        if (weightWarning && !isPlayWeightWarningAnim)
        {
            PlayWeightWarningAnim(true);
        }

        // 阻止快速跳变目标时隐藏目标达成特效
        if (weightGoalEffect != null && weightGoalEffect.activeSelf && !GamePlayer.Instance.IsGoalTargetWeight())
        {
            weightGoalEffect.SetActive(false);
        }
    }


    /// <summary>
    /// 开始体重条滑动动画
    /// </summary>
    /// <param name="targetWeightType"></param>
    public void StartWeightSlideAnim(GamePlayer.WeightType targetWeightType, IngameFadeOutDelegate animOver)
    {
        slideAniming = true;

        // Same placement formula as the target bar: for n = 4, the slider heads to 0.895 - 3 *
        // 0.16 = 0.415.
        targetValue = targetWeightType == GamePlayer.WeightType.Weight1 ? 1.055f : FIRST_WEIGHT_LEVEL_VALUE - ((int)targetWeightType - 1) * WEIGHT_LEVEL_VALUE;
        sourceValue = weightLevelSlide.value;
        slideFactor = 0f;
        OnSlideAnimingOver = animOver;
    }

    /// <summary>
    /// 切换至体重条面板由小至大显示动画
    /// </summary>
    public void PlayWeightSildeAnimIn()
    {
        if (!weightUIContent.activeSelf)
        {
            weightUIContent.SetActive(true);
        }

        // Replays the bar's slide-in from its first frame each time it is called.
        TweenPosition tweenPos = weightUIContent.GetComponent<TweenPosition>();
        if (tweenPos != null)
        {
            tweenPos.ResetToBeginning();
            tweenPos.enabled = true;
        }
    }

    /// <summary>
    /// 体重滑动条动画结束后推断是否接下来达到目标
    /// </summary>
    public void OnWeightSlideAnimOver()
    {
        // Refreshes both bars from the player's current and target weight types, which starts new
        // slides from wherever the sliders are now.
        if (GamePlayer.Instance != null)
        {
            // 切换及滑动当前体重条动画
            UpdateWeightInfo(GamePlayer.Instance.CurrentWeightType);
            // 切换及滑动体重目标条动画
            UpdateWeightTargetInfo(GamePlayer.Instance.TargetWeightType);
        }
    }

    public void OnWeightWarningAnimOver()
    {
        Log.Error("OnWeightWarningAnimOver");
    }

    private void OnWeightLevelSlideAnimOver()
    {
        // Turns the goal effect on only once: when the player meets the target weight and the
        // effect is still off.
        if (GamePlayer.Instance.IsGoalTargetWeight() && weightGoalEffect != null && !weightGoalEffect.activeSelf)
        {
            weightGoalEffect.SetActive(true);
        }
    }

    /// <summary>
    /// 体重控制目标结束动画
    /// </summary>
    private void OnWeightTargetSlideAnimOver()
    {
        
    }

    /// <summary>
    /// 显示模式切换提示
    /// </summary>
    /// <param name="style"></param>
    public void ShowChangeModeNotice(EnvironmentDefine.EnvironmentStyle style)
    {
        string noticeIconName = string.Empty;
        // Weight control, reward and boss each choose a Chinese or English sprite by the current
        // language. Any other style leaves the name empty.
        switch (style)
        {
            case EnvironmentDefine.EnvironmentStyle.WeightControl:
                noticeIconName = TSingleton<LocalTextController>.Instance.GetLanugage() == SystemLanguage.Chinese ? "ingame_weightcontrol_notice_cn" : "ingame_weightcontrol_notice_en";
                break;
            case EnvironmentDefine.EnvironmentStyle.Reward:
                noticeIconName = TSingleton<LocalTextController>.Instance.GetLanugage() == SystemLanguage.Chinese ? "ingame_reward_notice_cn" : "ingame_reward_notice_en";
                break;
            case EnvironmentDefine.EnvironmentStyle.Boss:
                noticeIconName = TSingleton<LocalTextController>.Instance.GetLanugage() == SystemLanguage.Chinese ? "ingame_boss_notice_cn" : "ingame_boss_notice_en";
                break;
        }

        if (modeNoticeContent != null && !modeNoticeContent.activeSelf)
        {
            modeNoticeContent.SetActive(true);
        }

        // Every tweener under the notice is restarted. The one on the root object also gets
        // DismissChangeModeNotice as its finish callback, which hides the notice when it ends.
        UITweener[] uiTweenReset = modeNoticeContent.GetComponentsInChildren<UITweener>();
        if (uiTweenReset != null)
        {
            foreach (var item in uiTweenReset)
            {
                if (item.gameObject == modeNoticeContent)
                {
                    EventDelegate.Callback _OnFinished = DismissChangeModeNotice;
                    item.SetOnFinished(_OnFinished);
                }

                // Alpha tweens are disabled, their sprite set to alpha 0 and swapped to the new
                // icon. They are then re-enabled without a reset, so the fade resumes from its
                // current state. All other tweens are reset to their first frame.
                if (item is TweenAlpha)
                {
                    item.enabled = false;
                    UISprite tempUISprite = item.gameObject.GetComponent<UISprite>();
                    if (tempUISprite != null)
                    {
                        tempUISprite.alpha = 0f;
                        tempUISprite.spriteName = noticeIconName;
                        tempUISprite.MakePixelPerfect();
                    }
                }
                else
                {
                    item.ResetToBeginning();
                }

                item.enabled = true;
            }
        }
    }

    /// <summary>
    /// 隐藏模式切换提示
    /// </summary>
    public void DismissChangeModeNotice()
    {
        if (modeNoticeContent != null && modeNoticeContent.activeSelf)
        {
            modeNoticeContent.SetActive(false);
        }
    }

    /// <summary>
    /// 游戏进行时中间横幅提示
    /// </summary>
    /// <param name="id"></param>
    public void ShowGameNotice(int id)
    {
        // A banner already showing, or a mode-change notice on screen, blocks a new banner. The
        // mode notice takes priority.
        if (gameNoticeContent.activeSelf || gameNoticeContent == null)
        {
            return;
        }

        if (modeNoticeContent.activeSelf)
        {
            return;
        }

        string noticeIconName = string.Empty;
        // Id 0 selects the start-game sprite and id 1 the speed-up sprite. Any other id leaves the
        // sprite name empty. The tween restart below mirrors ShowChangeModeNotice, with
        // DismissGameNotice as the finish callback.
        switch (id)
        {
            case 0:
                noticeIconName = "ingame_notice_startgame";
                break;
            case 1:
                noticeIconName = "ingame_notice_speedup";
                break;
        }

        if (gameNoticeContent != null && !gameNoticeContent.activeSelf)
        {
            gameNoticeContent.SetActive(true);
        }

        UITweener[] uiTweenReset = gameNoticeContent.GetComponentsInChildren<UITweener>();
        if (uiTweenReset != null)
        {
            foreach (var item in uiTweenReset)
            {
                if (item.gameObject == gameNoticeContent)
                {
                    EventDelegate.Callback _OnFinished = DismissGameNotice;
                    item.SetOnFinished(_OnFinished);
                }

                if (item is TweenAlpha)
                {
                    item.enabled = false;
                    UISprite tempUISprite = item.gameObject.GetComponent<UISprite>();
                    if (tempUISprite != null)
                    {
                        tempUISprite.alpha = 0f;
                        tempUISprite.spriteName = noticeIconName;
                        tempUISprite.MakePixelPerfect();
                    }
                }
                else
                {
                    item.ResetToBeginning();
                }

                item.enabled = true;
            }
        }
    }

    public void DismissGameNotice()
    {
        if (gameNoticeContent != null && gameNoticeContent.activeSelf)
        {
            gameNoticeContent.SetActive(false);
        }
    }

    public void ShowGoldCollectProgress(bool visible = true)
    {
        // Showing is allowed only in endless mode. Hiding works in every mode.
        if (visible && SceneManager.GetManager.currentSelectMode != MissionType.ENDLESS_TYPE)
        {
            return;
        }

        // Tweens run only when the requested visibility differs from the bar's active state.
        // Showing activates the bar and plays the tween in reverse. Hiding plays it forward and
        // deactivates the bar through OnGoldCollectProgressMoveOut when it finishes.
        if (visible != goldCollectProgressSlide.gameObject.activeSelf)
        {
            if (visible)
            {
                goldCollectProgressSlide.gameObject.SetActive(true);
            }

            TweenPosition tweenPosition = goldCollectProgressSlide.GetComponent<TweenPosition>();
            EventDelegate.Callback _OnFinished = null;
            if (!visible)
            {
                _OnFinished = OnGoldCollectProgressMoveOut;
            }
            tweenPosition.SetOnFinished(_OnFinished);
            if (visible)
            {
                tweenPosition.PlayReverse();
            }
            else
            {
                tweenPosition.PlayForward();
            }
        }
    }

    public void UpdateGoldCollectProgress(float value)
    {
        if (goldCollectProgressSlide != null)
        {
            // Every update asks for the bar to be shown first, so outside endless mode the value
            // changes on a bar that stays hidden.
            ShowGoldCollectProgress(true);
            goldCollectProgressSlide.value = value;
        }
    }

    public void OnGoldCollectProgressChanged(UISlider slide)
    {
        if (slide != null && goldCollectProgresslab != null)
        {
            // The percentage is truncated, so 0.996 shows "99%". Only a full 1.0 reaches 100 and
            // starts the fade coroutine.
            float progressPercent = (int)(slide.value * 100);
            if (progressPercent == 100)
            {
                StartCoroutine(DoGoldCollectProgressFadeAnim());
            }

            goldCollectProgresslab.text = progressPercent + "%";
        }
    }

    private IEnumerator DoGoldCollectProgressFadeAnim()
    {
        // Drains the bar by 0.01 per step with a 0.01 s wait between steps, so a full bar takes
        // about 100 steps. The wait cannot be shorter than one frame, so the drain takes at least
        // 100 frames.
        while (goldCollectProgressSlide.value > 0)
        {
            goldCollectProgressSlide.value = Mathf.Clamp01(goldCollectProgressSlide.value - goldFadeOutSpeed);
            yield return new WaitForSeconds(goldFadeOutSpeed);
        }

        // After the bar reaches 0, it is slid out and the game controller is notified that the
        // fade has finished.
        ShowGoldCollectProgress(false);
        if (GameController.Instance != null)
        {
            GameController.Instance.OnDoGoldCollectProgressFadeAnim();
        }
    }

    public void OnGoldCollectProgressMoveOut()
    {
        // Deactivates the bar only while it is active. This is also the finish callback of the
        // slide-out tween.
        if (goldCollectProgressSlide != null && goldCollectProgressSlide.gameObject.activeSelf)
        {
            goldCollectProgressSlide.gameObject.SetActive(false);
        }
    }
    #region 连击
    public void ComboPlay(int val)
    {
        // ResetCombo restarts the 0.6 s display timer. The tween is reversed, the text set to
        // "+val", and then played forward, so a new combo replays the pop-in from its current
        // position.
        ResetCombo();
        combo.GetComponent<TweenPosition>().PlayReverse();
        UILabel com = combo.GetChild(0).GetComponent<UILabel>();

        string text = string.Format("+{0}", val);

        com.text = text;
        combo.GetComponent<TweenPosition>().PlayForward();
    }

    private void ResetCombo()
    {
        combo.GetComponent<TweenPosition>().PlayReverse();
        duration = 0.6f;
        isShow = true;
    }
    #endregion

    #region 接住植物的加速连击
    public void SpeedComboPlay(int val)
    {
        ResetSpeedCombo();
        speedCombo.GetComponent<TweenPosition>().PlayReverse();
        UILabel com = speedCombo.GetChild(0).GetComponent<UILabel>();

        // Positive values get a plus sign; zero and negatives are shown as is. For example, 5 →
        // "+5", 0 → "0", -3 → "-3".
        com.text = val > 0 ? string.Format("+{0}", val) : string.Format("{0}", val);
        speedCombo.GetComponent<TweenPosition>().PlayForward();
    }

    private void ResetSpeedCombo()
    {
        speedCombo.GetComponent<TweenPosition>().PlayReverse();
        durationSpeedCombo = 0.6f;
        isShowSpeedCombo = true;
    }
    #endregion

    public void ShowCenterTextNotice(string msg, CenterNoticeDelegate centerNoticeDelegate = null)
    {
        // An empty message returns before the stored callback is replaced, so the previous
        // callback stays in place.
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }

        // Stored until OnCenterTextNoticeDismiss runs it. It is not cleared afterward.
        this.centerNoticeDelegate = centerNoticeDelegate;

        if (centerNoticeLabel != null)
        {
            centerNoticeLabel.text = msg;
        }

        if (centerNoticeContent != null && !centerNoticeContent.activeSelf)
        {
            centerNoticeContent.SetActive(true);
        }
        TweenPosition tweenPos = centerNoticeContent.GetComponent<TweenPosition>();
        if (tweenPos != null)
        {        
            tweenPos.ResetToBeginning();
            Vector3 tempVector3 = tweenPos.from;
            // The tween end keeps from's y and z and uses the negative of the parent's local x. A
            // parent at x 200 makes the text slide to x -200.
            tempVector3.x = -centerNoticeContent.transform.parent.localPosition.x;
            tweenPos.to = tempVector3;
            tweenPos.enabled = true;
        }
    }

    public void OnCenterTextNoticeFinished()
    {
        // Waits 3 s after the slide finishes before hiding the notice and running its callback.
        Invoke("OnCenterTextNoticeDismiss", 3f);
    }

    public void OnCenterTextNoticeDismiss()
    {
        if (centerNoticeContent != null && centerNoticeContent.activeSelf)
        {
            centerNoticeContent.SetActive(false);
        }

        if (centerNoticeDelegate != null)
        {
            centerNoticeDelegate();
        }
    }

    /// <summary>
    /// 动态创建关卡时显示关卡目标
    /// </summary>
    public void CreateLevelSectionTarget()
    {
        if (taskGoalGridCreator != null)
        {
            // Grids are created first and the UIGrid repositioned afterward, so the new children
            // are laid out.
            taskGoalGridCreator.GetComponent<TaskGoalCreator>().CreateGrids();
            taskGoalGridCreator.GetComponent<UIGrid>().Reposition();
        }
    }

    /// <summary>
    /// 冒险模式显示温度UI
    /// </summary>
    /// <param name="canVisible"></param>
    public void ShowTempUI(bool canVisible = true)
    {
        // The tween is rewound and OnTempUIAnimFinished registered on every call. It is played
        // only when canVisible is true, so ShowTempUI(false) just leaves the panel at its starting
        // pose.
        TweenPosition tempContentTP = tempContent.GetComponent<TweenPosition>();
        tempContentTP.ResetToBeginning();
        tempContentTP.AddOnFinished(OnTempUIAnimFinished);

        if (canVisible)
        {
            tempContentTP.enabled = true;
            // The slider is reset to 0.1, the position StartTempSlideAnim uses for a type with int
            // value 0.
            tempSlide.value = FIRST_TEMP_SLIDE_VALUE;
        }
    }

    /// <summary>
    /// 温度面板显示动画结束执行
    /// </summary>
    public void OnTempUIAnimFinished()
    {
        // Only traditional mode follows the slide-in with the level's target temperature marker.
        if (GameController.Instance.IsInGameMode(MissionType.TRADITIONAL_TYPE))
        {
            UpdateTargetTempUI(TSingleton<LevelManager>.Instance.GetTemperature());
        }
    }

    /// <summary>
    /// 冒险模式通过目标温度跳转滑动条动画
    /// </summary>
    /// <param name="targetTemp"></param>
    public void UpdateTargetTempUI(int targetTemp)
    {
        isTempTargetAnim = true;

        // A target of 3 gives 2 * 0.15 + 0.17 = 0.47.
        tempTargetTargetValue = ((int)targetTemp - 1) * TEMP_SLIDE_GAP + (FIRST_TEMP_SLIDE_VALUE + 0.07f);
        // The marker restarts from 0 every time, so it always sweeps up from the bottom rather
        // than from its last position.
        tempTargetSourceValue = 0;
        tempTargetSlideFactor = 0;
    }

    /// <summary>
    /// 体重模式下更新温度条
    /// </summary>
    /// <param name="tempType"></param>
    public void UpdateTempInfo(GamePlayer.TempType tempType)
    {
        StartTempSlideAnim(tempType, null);
        if (currentTemp != null)
        {
            // The label shows the enum's integer value, and the slider starts moving toward it
            // with no finish callback.
            currentTemp.text = (int)tempType + string.Empty;
        }
    }


    /// <summary>
    /// 开始温度条滑动动画
    /// </summary>
    /// <param name="tempType"></param>
    public void StartTempSlideAnim(GamePlayer.TempType tempType, IngameFadeOutDelegate animOverCallback)
    {
        isTempSlideAnim = true;

        // A type with int value 3 heads to 3 * 0.15 + 0.1 = 0.55, starting from the slider's
        // current value.
        tempTargetValue = (int)tempType * TEMP_SLIDE_GAP + FIRST_TEMP_SLIDE_VALUE;
        tempSourceValue = tempSlide.value;
        tempSlideFactor = 0f;
        OnTempSlideAnimOver = animOverCallback;
    }
    /// <summary>
    /// 道具效果时间显示
    /// </summary>
    /// <param name="time">时间</param>
    public void UpdatePropEffectTime(float time)
    {
        if (time <= 0)
        {
            PropEffectTarget.SetActive(false);
        }
        else
        {
            PropEffectTarget.SetActive(true);
            // Pointer angle and ring fill both scale with time / MaxPropTime. With a maximum of 10
            // and 2.5 remaining, the pointer is at 90° and the ring is a quarter full.
            CirclePointer.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 360 * time / MaxPropTime));
            Circlebg.fillAmount = time / MaxPropTime;
        }
    }

    /// <summary>
    /// 隐藏PVP界面
    /// </summary>
    public void HidePVP()
    {
        // Hiding the sliders also makes UpdateSpeedProgress and UpdatePVPPosition return early
        // until InitPVPRole shows them again.
        pvpSpeedSlide.gameObject.SetActive(false);
        pvpProgressSlide.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示PVP界面
    /// </summary>
    public void InitPVPRole()
    {
        pvpSpeedSlide.gameObject.SetActive(true);
        pvpProgressSlide.gameObject.SetActive(true);
        List<SelriRex.P2PPlayer> list = TSingleton<PVPManager>.Instance.GetPlayerList();
        // Head slot 0 is kept for the local player, whose UID matches the GameCenterSDK user id.
        // Opponents fill slots from 1 upward and are placed at the track start.
        int roleIndex = 1;
        foreach (SelriRex.P2PPlayer player in list)
        {
            CharacterConfig characterConfig = ConfigManager.GetCharacterConfig(player.AvatarID);

            if (player.UID == GameCenterSDK.Instance.UserID)
            {
                pvpRoleHeads[0].spriteName = characterConfig.head_select;
            }
            else
            {
                pvpRoleHeads[roleIndex].spriteName = characterConfig.head_select;
                pvpRoleHeads[roleIndex].transform.parent.gameObject.SetActive(true);
                pvpRoleHeads[roleIndex].transform.parent.localPosition = Vector3.zero;
                roleIndex++;

            }

        }
        // Head slots beyond the last opponent are hidden, so pvpRoleHeads must have more slots
        // than there are opponents.
        for (; roleIndex < pvpRoleHeads.Length; roleIndex++)
        {
            pvpRoleHeads[roleIndex].transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 更新飞行速度
    /// </summary>
    public void UpdateSpeedProgress(float value)
    {
        if (null == pvpSpeedSlide || !pvpSpeedSlide.gameObject.activeSelf)
            return;
        if (pvpSpeedLabel != null)
        {
            // The label shows 50 times the speed, truncated, so 12 reads "600".
            pvpSpeedLabel.text = ((int)(50f * value)).ToString();
        }
        // The slider maps speed linearly as 0.125 + 0.0625 * (value - 12). For example, 12 → 0.125
        // and 16 → 0.375.
        float val = (float)(0.125 + 50f * (value - 12f) / 100f * 0.125f);
        if (pvpSpeedSlide != null)
        {
            pvpSpeedSlide.value = val;
        }
    }

    public void UpdatePVPPosition(float distance)
    {
        if (null == pvpProgressSlide || !pvpProgressSlide.gameObject.activeSelf)
            return;
        // Negative distances are treated as 0 before the slider and label are set.
        if (distance < 0f)
        {
            distance = 0f;
        }
        if (pvpProgressSlide != null)
        {
            // Progress is distance / 2060, so 1030 fills half the slider. Values above 2060 are
            // not clamped here.
            pvpProgressSlide.value = distance / 2060f;
        }

        if (pvpDistance != null)
        {
            pvpDistance.text = ((int)distance).ToString();
        }

        int rankId = 1;
        Dictionary<ulong, SelriRex.P2PPlayer> dic = TSingleton<PVPManager>.Instance.playerDic;
        Vector3 pos = Vector3.zero;
        int roleIndex = 1;
        foreach (var item in dic)
        {
            if (item.Key != GameCenterSDK.Instance.UserID)
            {
                // Each opponent head is placed at 505 * distance / 2060, clamped to 0–505. For
                // example, 1030 → 252.5.
                pos.x = 505f * item.Value.Distance / 2060f;
                pos.x = Mathf.Clamp(pos.x, 0f, 505f);
                pvpRoleHeads[roleIndex].transform.parent.localPosition = pos;
                roleIndex++;
                // Rank starts at 1 and counts only opponents strictly ahead. With opponents at 800
                // and 1200 and the player at 1000, rank is 2; a tie does not lower it.
                if (item.Value.Distance > distance) rankId++;
            }
        }

        if (pvpRankId != null)
        {
            Transform trans = pvpRankId.gameObject.transform.parent;

            // The rank label is placed 4 units above the player: the player's world point goes
            // through the main camera to screen space, then through the UI camera back to world
            // space, with z flattened to 0.
            Vector3 pos1 = Camera.main.WorldToScreenPoint(GamePlayer.Instance.Position + Vector3.up * 4f);
            Vector3 pos2 = UICamera.currentCamera.ScreenToWorldPoint(pos1);
            pos2.z = 0f;
            trans.position = pos2;

            pvpRankId.text = rankId.ToString();
        }
    }

    /// <summary>
    /// 产生宝箱使物体飞到宝箱计数上
    /// </summary>
    /// <param name="worldPos">宝箱产生的位置</param>
    public void AddChests(Vector3 worldPos)
    {
        //动态产生
        GameObject go = NGUITools.AddChild(this.gameObject, chestsPrefab);
        // The spawned copy is made visible, scaled and placed on the chest label's layer. Its idle
        // animation plays while it flies.
        go.SetActive(true);
        go.transform.localScale = new Vector3(20, 20, 20);
        go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        CoreUtility.setGameObject_layer(go.transform, chestsLabel.gameObject.layer);
        go.GetComponentInChildren<Animation>().Play("idle");

        // The spawn point is projected the same way as the PVP rank label: world to screen through
        // the main camera, then screen to UI world through the UI camera, with z set to 0.
        Vector3 pos = Camera.main.WorldToScreenPoint(worldPos);
        Vector3 pos1 = UICamera.currentCamera.ScreenToWorldPoint(pos);
        pos1.z = 0;
        go.transform.position = pos1;
        StartCoroutine(moveToChests(go));
    }
    /// <summary>
    /// 移动到对应位置 标签自增并销毁物体 动画
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    private IEnumerator moveToChests(GameObject obj)
    {

        float animDuration = 0.3f;
        // The tween and the wait share animDuration, so the copy is destroyed as soon as its 0.3 s
        // flight ends.
        TweenPosition.Begin(obj, animDuration, this.transform.parent.InverseTransformPoint(chestsObj.transform.position));

        yield return new WaitForSeconds(animDuration);

        Destroy(obj);
        // Each arriving copy adds 1 to the label and pulses the chest icon's scale tween from its
        // start.
        chestsLabel.text = (int.Parse(chestsLabel.text)+1).ToString();
        TweenScale ts = chestsObj.GetComponent<TweenScale>();
        ts.enabled = true;
        ts.ResetToBeginning();
        ts.PlayForward();
    }
    /// <summary>
    /// Closing the panel goes through the pause handler, so it opens the pause UI under the same
    /// conditions as the pause button.
    /// </summary>
    public void OnClose()
    {
        OnPauseClicked();
    }
}
