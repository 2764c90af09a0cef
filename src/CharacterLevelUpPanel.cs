/*
 * Drives the character upgrade screen. It shows the character's name, description and 3D model,
 * its skill ids, five timed-bonus sliders, its coin and performance bonuses, and the cost and
 * gains of the next level. Awake caches the child widgets by name and registers the static
 * Instance. ShowPanel calls UpdatePanel, which loads the character config and the level-table rows
 * for the current and next level, then passes them to UpdateCurrentAttr and UpdateNextLevel in
 * that order. Callers must set characterID and Panelfrom before showing the panel, because
 * Panelfrom decides which panel OnGoBack reopens.
 */
using System;
using UnityEngine;
using Assets.Scripts.Config;
using Assets.Scripts.Character;
using Assets.Scripts.PlayerComponent._Util;

/// <summary>
/// 人模界面
/// </summary>
public class CharacterLevelUpPanel : PanelBase
{
    /// <summary>
    /// 从哪里来
    /// </summary>
    [HideInInspector]
    public GameObject Panelfrom;

    /// <summary>
    /// Inspector-assigned marker that UpdateNextLevel turns on at the max level and off below it.
    /// </summary>
    public GameObject MaxLv;

    /// <summary>
    /// Stays at -1 until a caller picks a character, and UpdatePanel reads it for every lookup, so
    /// it must be set before the panel is shown.
    /// </summary>
    [HideInInspector]
    public int characterID = -1;
    /// <summary>
    /// 当前等级
    /// </summary>
    protected GameObject levelObj;

    /// <summary>
    /// 角色名字
    /// </summary>
    protected GameObject nameObj;

    /// <summary>
    /// 角色模型
    /// </summary>
    protected GameObject modeObj;

    /// <summary>
    /// 角色描述
    /// </summary>
    protected GameObject discribeObj;

    //Attribute UI

    /// <summary>
    /// 磁铁
    /// </summary>
    protected GameObject attr01;

    /// <summary>
    /// 飞行币倍数
    /// </summary>
    protected GameObject attr02;

    /// <summary>
    /// 巨人
    /// </summary>
    protected GameObject attr03;

    /// <summary>
    /// 冲刺
    /// </summary>
    protected GameObject attr04;

    /// <summary>
    /// 跳板
    /// </summary>
    protected GameObject attr05;

    /// <summary>
    /// 金币
    /// </summary>
    protected GameObject coinObj;

    /// <summary>
    /// 表现值
    /// </summary>
    protected GameObject showObj;

    /// <summary>
    /// 下一级的金币
    /// </summary>
    protected GameObject nextCoinObj;

    /// <summary>
    /// 下一级的表现值
    /// </summary>
    protected GameObject nextShowObj;

    /// <summary>
    /// 力量01
    /// </summary>
    protected GameObject strength01;

    /// <summary>
    /// 力量02
    /// </summary>
    protected GameObject strength02;

    //Skill UI

    /// <summary>
    /// 技能01
    /// </summary>
    protected GameObject skill01Obj;

    /// <summary>
    /// 技能02
    /// </summary>
    protected GameObject skill02Obj;


    //Button
    protected GameObject levelUpBtn;

    /// <summary>
    /// Replaces levelUpBtn once the character is at its max level.
    /// </summary>
    protected GameObject maxLevelBtn;

    /// <summary>
    /// Text shown alongside maxLevelBtn only at the max level.
    /// </summary>
    protected GameObject maxLevelDiscribe;

    /// <summary>
    /// Points at the most recently awakened panel and is cleared in OnDestroy, which lets static
    /// callers reach the live instance.
    /// </summary>
    public static CharacterLevelUpPanel Instance = null;

    /// <summary>
    /// 初始化变量
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        Instance = this;

        // Every lookup is by child name, so renaming a widget in the prefab breaks the matching
        // field.
        levelObj = CoreUtility.findGameObject(gameObject, "val_Level");
        nameObj = CoreUtility.findGameObject(gameObject, "Name");
        modeObj = CoreUtility.findGameObject(gameObject, "Character");
        discribeObj = CoreUtility.findGameObject(gameObject, "CharacterDescription");
        attr01 = CoreUtility.findGameObject(gameObject, "Slider01");
        attr02 = CoreUtility.findGameObject(gameObject, "Slider02");
        attr03 = CoreUtility.findGameObject(gameObject, "Slider03");
        attr04 = CoreUtility.findGameObject(gameObject, "Slider04");
        attr05 = CoreUtility.findGameObject(gameObject, "Slider05");

        coinObj = CoreUtility.findGameObject(gameObject, "val_Coin");
        showObj = CoreUtility.findGameObject(gameObject, "val_Show");

        nextCoinObj = CoreUtility.findGameObject(gameObject, "value");
        nextShowObj = CoreUtility.findGameObject(gameObject, "performanceValue");

        strength01 = CoreUtility.findGameObject(gameObject, "strength01");
        // Both strength slots start hidden, and UpdateNextLevel turns on only the ones it fills.
        strength01.SetActive(false);
        strength02 = CoreUtility.findGameObject(gameObject, "strength02");
        strength02.SetActive(false);

        skill01Obj = CoreUtility.findGameObject(gameObject, "skill01");
        skill02Obj = CoreUtility.findGameObject(gameObject, "skill02");

        levelUpBtn = CoreUtility.findGameObject(gameObject, "LevelUp_Btn");
        maxLevelBtn = CoreUtility.findGameObject(gameObject, "MaxLevel_Btn");
        maxLevelDiscribe = CoreUtility.findGameObject(gameObject, "MaxLevelDiscribe");
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Instance = null;
    }

    protected static void CreateCharacterLevelUpPanel()
    {
    }

    /// <summary>
    /// 更新界面
    /// </summary>
    public void UpdatePanel(int level = -1)
    {
        //角色等级，默认取当前角色的等级
        if (level == -1)
        {
            // Passing -1 means "use the stored level". A character that CharacterManager cannot
            // find is shown at level 1.
            Character currnetCharacter = CharacterManager.Instance.GetCharacterByID(characterID);

            if (currnetCharacter != null)
                level = currnetCharacter.currentLevel;
            else
                level = 1;
        }

        // Without a config the panel keeps whatever it showed before and only logs.
        CharacterConfig characterConfig = ConfigManager.GetCharacterConfig(characterID);

        if (characterConfig == null)
        {
            Debug.Log("更新角色升级界面信息 获取配置为空");
            return;
        }

        // The level rows are looked up by level alone, so every character reads the same row for a
        // given level.
        CharacterLevelConfig currentLevelConfig = ConfigManager.GetCharaterLevelConfig(level);
        // For a character at level 5 this fetches rows 5 and 6. At the top level the next row can
        // be missing, and UpdateNextLevel then reuses the current row.
        CharacterLevelConfig nextLevelConfig = ConfigManager.GetCharaterLevelConfig(level + 1);

        //名字
        nameObj.GetComponent<UILabel>().text = LocalTextController.GetLocalString(characterConfig.name);

        //描述
        string Desstr = string.Empty;

        if (characterConfig.discribe.Length > 12)
        {
            Desstr = characterConfig.discribe.Insert(12, "/\n");
        }
        else
        {
            Desstr = characterConfig.discribe;
        }
        Desstr = LocalTextController.GetLocalString(characterConfig.discribe);
        // The description label receives the localized text for the configured description key.
        discribeObj.GetComponent<UILabel>().text = Desstr;

        //模型
        GameObject modelPrefab = TSingleton<PrefabManager>.Instance.GetCharacterPrefab((PrefabManager.CharacterType)Enum.Parse(typeof(PrefabManager.CharacterType), characterConfig.avatarid));

        // Clears any model left by an earlier refresh before the new one is added under modeObj.
        foreach (Transform child in modeObj.transform)
        {
            // Destroy only takes effect at the end of the frame, so detaching first takes the old
            // model out of modeObj's hierarchy right away.
            child.parent = null;
            GameObject.Destroy(child.gameObject);
        }

        // The new model is named "Avatar" and plays its "specialidle" clip as soon as it is
        // created.
        GameObject modelbody = NGUITools.AddChild(modeObj, modelPrefab);
        modelbody.name = "Avatar";
        // Copies the prefab's own scale onto the new child so the model keeps its authored size.
        modelbody.transform.localScale = modelPrefab.transform.localScale;
        modelbody.GetComponent<Animation>().Play("specialidle");
        CoreUtility.setGameObject_layer(modelbody.transform, modelbody.layer);

        //技能
        if (characterConfig.skill1 <= 0 && characterConfig.skill2 <= 0)
        {
            // The skill heading is hidden only when neither skill id is positive.
            transform.FindChild("Right/Skill/Label").gameObject.SetActive(false);
        }
        else
        {
            transform.FindChild("Right/Skill/Label").gameObject.SetActive(true);
        }

        if (characterConfig.skill1 > 0)
        {
            // The label shows the raw numeric skill id, and an id of zero or below leaves the
            // label blank.
            skill01Obj.GetComponent<UILabel>().text = characterConfig.skill1 + string.Empty;
        }
        else
        {
            skill01Obj.GetComponent<UILabel>().text = string.Empty;
        }

        if (characterConfig.skill2 > 0)
        {
            skill02Obj.GetComponent<UILabel>().text = characterConfig.skill2 + string.Empty;
        }
        else
        {
            skill02Obj.GetComponent<UILabel>().text = string.Empty;
        }

        // The current attributes are filled first, then the next-level section, which also
        // switches between the normal and max-level button states.
        UpdateCurrentAttr(currentLevelConfig, level, characterConfig.max_lvl);
        UpdateNextLevel(currentLevelConfig, nextLevelConfig, level, characterConfig.max_lvl);
    }

    /// <summary>
    /// 更新当前属性
    /// </summary>
    public void UpdateCurrentAttr(CharacterLevelConfig currentLevelConfig, int level, int maxLevel)
    {
        // The max-level row is the reference for all five sliders, so each bar is full once the
        // current value equals the max-level value.
        CharacterLevelConfig maxLevelConfig = ConfigManager.GetCharaterLevelConfig(maxLevel);

        // The level label is the plain number, for example "7".
        levelObj.GetComponent<UILabel>().text = level + string.Empty;

        string msg1 = LocalTextController.GetLocalString("Upgrade_MagnetLasts") + "   {0}" + LocalTextController.GetLocalString("Seconds"); 
        msg1 = string.Format(msg1, currentLevelConfig.citie_a);//磁铁持续时间
        attr01.transform.FindChild("Discribe").gameObject.GetComponent<UILabel>().text = msg1;
        // The slider fills in proportion to the current magnet value over the max-level magnet
        // value. The other four bars below follow the same pattern with their own fields.
        attr01.GetComponent<UISlider>().value = currentLevelConfig.citie_a / maxLevelConfig.citie_a;

        string msg2 = LocalTextController.GetLocalString("Upgrade_FLyingCoinRate") + "   {0}%";
        msg2 = string.Format(msg2, currentLevelConfig.feibi_a);//飞币倍数
        attr02.transform.FindChild("Discribe").gameObject.GetComponent<UILabel>().text = msg2;
        attr02.GetComponent<UISlider>().value = currentLevelConfig.feibi_a / maxLevelConfig.feibi_a;

        string msg3 = LocalTextController.GetLocalString("Upgrade_TitanLasts") + "   {0}" + LocalTextController.GetLocalString("Seconds");
        msg3 = string.Format(msg3, currentLevelConfig.juren_a);//巨人持续时间
        attr03.transform.FindChild("Discribe").gameObject.GetComponent<UILabel>().text = msg3;
        attr03.GetComponent<UISlider>().value = currentLevelConfig.juren_a / maxLevelConfig.juren_a;

        string msg4 = LocalTextController.GetLocalString("Upgrade_RushLasts") + "   {0}" + LocalTextController.GetLocalString("Seconds");
        msg4 = string.Format(msg4, currentLevelConfig.chongci_a);//冲刺持续时间
        attr04.transform.FindChild("Discribe").gameObject.GetComponent<UILabel>().text = msg4;
        attr04.GetComponent<UISlider>().value = currentLevelConfig.chongci_a / maxLevelConfig.chongci_a;

        string msg5 = LocalTextController.GetLocalString("Upgrade_LadderLasts") + "   {0}" + LocalTextController.GetLocalString("Seconds");
        msg5 = string.Format(msg5, currentLevelConfig.futi_a);//弹跳板持续时间
        attr05.transform.FindChild("Discribe").gameObject.GetComponent<UILabel>().text = msg5;
        attr05.GetComponent<UISlider>().value = currentLevelConfig.futi_a / maxLevelConfig.futi_a;

        // The coin and performance bonuses are shown as a plus-prefixed percentage, such as "+15%"
        // for a value of 15.
        string msg6 = "+{0}%";
        msg6 = string.Format(msg6, currentLevelConfig.gold_a);
        coinObj.GetComponent<UILabel>().text = msg6;

        string msg7 = "+{0}%";
        msg7 = string.Format(msg7, currentLevelConfig.biaoxian_a);
        showObj.GetComponent<UILabel>().text = msg7;
    }

    /// <summary>
    /// 更新下一级的属性
    /// </summary>
    public void UpdateNextLevel(CharacterLevelConfig currentLevelConfig, CharacterLevelConfig nextLevelConfig, int level, int maxLevel)
    {
        //如果超过最大级别，那么加成的金币和表演值，都应该是最大级别的对应值
        if (maxLevel <= level)
        {
            // At or above the max level, a missing next row is replaced by the current row, so the
            // next-level coin and performance labels repeat the current values.
            if (nextLevelConfig == null)
            {
                nextLevelConfig = currentLevelConfig;
            }
        }

        string msg6 = "+{0}%";
        msg6 = string.Format(msg6, nextLevelConfig.gold_a);
        nextCoinObj.GetComponent<UILabel>().text = msg6;

        string msg7 = "+{0}%";
        msg7 = string.Format(msg7, nextLevelConfig.biaoxian_a);
        nextShowObj.GetComponent<UILabel>().text = msg7;

        // A cost_type of 1 shows the coin icon, and any other value shows the diamond icon.
        if (nextLevelConfig.cost_type == 1)
        {
            GameObject type = levelUpBtn.transform.FindChild("Type").gameObject;
            type.GetComponent<UISprite>().spriteName = "common_icon_coin";
        }
        else
        {
            GameObject type = levelUpBtn.transform.FindChild("Type").gameObject;
            type.GetComponent<UISprite>().spriteName = "common_icon_diamond";
        }

        levelUpBtn.transform.FindChild("Price").gameObject.GetComponent<UILabel>().text = nextLevelConfig.cost + string.Empty;

        // Uses >= so a level above max_lvl is also treated as maxed.
        bool isMaxLevel = level >= maxLevel ? true : false;

        if (isMaxLevel)
        {
            // At the max level the next-level section and the level-up button are hidden, and the
            // max-level marker, button and text are shown.
            transform.FindChild("Right/NextLevel").gameObject.SetActive(false);

            // The activeSelf check only avoids a redundant SetActive call, and the result is the
            // same either way.
            if (!MaxLv.activeSelf)
            {
                MaxLv.SetActive(true);
            }

            levelUpBtn.SetActive(false);
            maxLevelBtn.SetActive(true);
            maxLevelDiscribe.SetActive(true);
        }
        else
        {
            CoreUtility.findGameObject(gameObject, "Right/NextLevel").gameObject.SetActive(true);

            if (MaxLv.activeSelf)
            {
                MaxLv.SetActive(false);
            }

            levelUpBtn.SetActive(true);
            maxLevelBtn.SetActive(false);
            maxLevelDiscribe.SetActive(false);

            // Both slots are reset before the checks so that stale labels from a previous
            // character do not remain.
            strength01.SetActive(false);
            strength02.SetActive(false);
            // gameObj walks through the two slots. The first attribute that grows fills
            // strength01, and each later one writes into strength02, so the last match wins. For
            // example, if magnet, titan and rush all grow, strength01 shows magnet and strength02
            // ends up showing rush.
            GameObject gameObj = strength01;

            if (currentLevelConfig.citie_a < nextLevelConfig.citie_a)
            {
                string msg1 = "Upgrade_MagnetLasts";
                gameObj.SetActive(true);
                gameObj.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = LocalTextController.GetLocalString(msg1);
                gameObj = strength02;
            }

            if (currentLevelConfig.feibi_a < nextLevelConfig.feibi_a)
            {
                string msg2 = "Upgrade_FLyingCoinRate";
                gameObj.SetActive(true);
                gameObj.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = LocalTextController.GetLocalString(msg2);
                gameObj = strength02;
            }

            if (currentLevelConfig.juren_a < nextLevelConfig.juren_a)
            {
                string msg3 = "Upgrade_TitanLasts";
                gameObj.SetActive(true);
                gameObj.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = LocalTextController.GetLocalString(msg3);
                gameObj = strength02;
            }

            if (currentLevelConfig.chongci_a < nextLevelConfig.chongci_a)
            {
                string msg4 = "Upgrade_RushLasts";
                gameObj.SetActive(true);
                gameObj.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = LocalTextController.GetLocalString(msg4);
                gameObj = strength02;
            }

            // This is the last check, so the slot pointer is not advanced.
            if (currentLevelConfig.futi_a < nextLevelConfig.futi_a)
            {
                string msg5 = "Upgrade_LadderLasts";
                gameObj.SetActive(true);
                gameObj.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = LocalTextController.GetLocalString(msg5);
            }
        }
    }

    /// <summary>
    /// 打开面板
    /// </summary>
    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        // The panel refreshes only when it is being shown and the base class reports success. A
        // hide call leaves the contents as they were.
        bool result = base.ShowPanel(canVisible, isPlayTween, tweengroup);

        if (canVisible && result)
        {
            // Passing -1 makes UpdatePanel use the stored level of the character in characterID.
            UpdatePanel(-1);
        }

        return result;
    }

    public static void OnOpenPanel()
    {
        // Instance is set in Awake and cleared in OnDestroy, so it is null when no panel is alive.
        if (null == Instance)
        {
            CreateCharacterLevelUpPanel();
        }

        // This only activates the GameObject and does not go through ShowPanel, so the contents
        // are not refreshed here.
        Instance.gameObject.SetActive(true);
    }

    /// <summary>
    /// 返回上一个界面
    /// </summary>
    protected void OnGoBack()
    {
        // Hides this panel first, then reopens a panel chosen by Panelfrom.
        PanelManager.Instance.ShowPanel<CharacterLevelUpPanel>(PanelType.CharacterLevelUpPanel, false, false, -1, false);

        // If the notice panel opened this screen, the notice panel is reopened.
        if (null != InGameNoticePanel.Instance && Panelfrom == InGameNoticePanel.Instance.gameObject)
        {
            PanelManager.Instance.ShowPanel<InGameNoticePanel>(PanelType.InGameNoticePanel, true, false, -1, false);
        }
        else if (Panelfrom != TopBarPanel.Instance.gameObject)
        {
            PanelManager.Instance.ShowPanel<CharacterSelectPanel>(PanelType.CharacterSelectPanel, true, false, -1, false);
        }
        else
        {
            // Coming from the top bar returns to the main menu and restores the top bar's right
            // part.
            PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, true, false, -1, false);
            TopBarPanel.Instance.ShowRightPart(true);
        }
    }

    /// <summary>
    /// 关闭界面按钮
    /// </summary>
    public void OnClose()
    {
        OnGoBack();
    }

    /// <summary>
    /// 人模升级按钮
    /// </summary>
    private void OnLevelUp()
    {
        // Only sends the upgrade request for characterID. This method does not change the level or
        // the labels itself.
        CharacterManager.Instance.network.StrenthCHaracterRequest(characterID);
    }
}
