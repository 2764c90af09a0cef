/*
 * Shows one pet's level-up view. Each time the panel is made visible, Init reads the current level
 * for id from PetManager and fills the labels and slider from the pet and level configs. It also
 * rebuilds the pet model under avatarTran and shows the upgrade cost and next-level text, or at
 * max level hides the buy button. id must be set before the panel is shown. LevelUp sends the
 * upgrade request, and OnBack or OnClose return to the pet select panel.
 */
using Assets.Scripts.Config;
using UnityEngine;

public class PetLevelupPanel : PanelBase
{
    //技能描述
  
    public UILabel skillDesc;
    //技能名称
    public UILabel name;
    //技能等级
    public UILabel nextlevel;
    //技能下一级描述
    public UILabel nextSkill;
    //下一阶升级花费
    public UILabel cost;
    //升级花费货币类型图标
    public UISprite costType;
    //等级进度条
    public UISlider levelPer;
    //升级按按钮
    public GameObject buyBtn;
    //view上人物层
    public GameObject avatarTran;

    //宠物ID 由PetSelectpanel传进来
    public int id  ;
    //当前等级 
    int curLevel;
    //宠物config
    PetConfig petConfig = null;
    //宠物升级config
    PetLevelConfig petLevelConfig = null;

    public static PetLevelupPanel Instance;

	public override void Awake () {
        base.Awake();
        Instance = this;
	}

    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool ret = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        if (canVisible)
        {
            Init();
        }
        return ret;
    }

    //初始化
    public void Init()
    {
        curLevel = TSingleton<PetManager>.Instance.getLevel(id);
        //通过ID获得config
        petConfig = ConfigManager.getPetConfig(id);
        // The level config is picked by the current level, so the cost shown is the price of going
        // from curLevel to curLevel + 1.
        petLevelConfig = ConfigManager.getPetLevelConfig(curLevel);
        //显示宠物名称
        name.text = LocalTextController.GetLocalString(petConfig.name);

        // 显示宠物卡片描述 通过效果描述和背景描述拼出来

        float effectValue = petConfig.getValue(curLevel);
        float limit = petConfig.getLimit(curLevel);

        // Each localized text is a format string whose first placeholder takes the value, and the
        // effect and limit texts are joined with no separator.
        skillDesc.text = string.Format(LocalTextController.GetLocalString(petConfig.effectDesc), effectValue)
            + string.Format(LocalTextController.GetLocalString(petConfig.limitDesc), limit);

        //显示当前等级 
        levelPer.value = (float)curLevel / (float)petConfig.maxLevel;

        // Old models are destroyed before the new one is added; Object.Destroy takes effect at the
        // end of the frame, so removing children while iterating the transform is allowed.
        foreach (Transform tran in avatarTran.transform)
        {
            Object.Destroy(tran.gameObject);
        }


        GameObject petGo = Resources.Load("Prefab/Pet/" + petConfig.model) as GameObject;

        GameObject go = NGUITools.AddChild(avatarTran, petGo);

        go.name = petConfig.name;
        // The model prefab must contain an Animation component that has an idle01 clip.
        go.GetComponentInChildren<Animation>().Play("idle01");
        CoreUtility.setGameObject_layer(go.transform, 8);



        // E.g. curLevel 3 with maxLevel 10 fills the slider to 0.3 and shows LV.3-->4; at level 10
        // the label reads LV.10 and the next-skill text repeats the current values.
        if (curLevel < petConfig.maxLevel)
        {
            buyBtn.SetActive(true);
            // cost_type 1 shows the coin icon, and any other value shows the diamond icon.
            costType.spriteName = petLevelConfig.cost_type==1?"common_icon_coin":"common_icon_diamond";
            cost.text = (petLevelConfig.cost).ToString();
            nextlevel.text = "LV." + curLevel.ToString() + "-->" + (curLevel + 1).ToString();
            float nextEffectValue = petConfig.getValue(curLevel + 1);
            float nextLimit = petConfig.getLimit(curLevel + 1);
            nextSkill.text = string.Format(LocalTextController.GetLocalString(petConfig.effectDesc), nextEffectValue.ToString())
                + string.Format(LocalTextController.GetLocalString(petConfig.limitDesc), nextLimit.ToString());
        }
        else
        {
            nextlevel.text = "LV." + curLevel.ToString();
            float nextEffectValue = petConfig.getValue(curLevel);
            float nextLimit = petConfig.getLimit(curLevel);
            nextSkill.text = string.Format(LocalTextController.GetLocalString(petConfig.effectDesc), nextEffectValue.ToString())
                + string.Format(LocalTextController.GetLocalString(petConfig.limitDesc), nextLimit.ToString());
            buyBtn.SetActive(false);
        }
        

        

    }

    //升级宠物
    public void LevelUp()
    {
        TSingleton<PetManager>.Instance.LevelUpRequest(id);
    }

    //升级宠物确认
    public void LevelUpConfirm()
    { 
       
    
    }

    public void OnBack()
    {
        // Hides this panel without a tween, then shows the pet select panel.
        ShowPanel(false,false,0);
        PanelManager.Instance.ShowPanel<PetSelectPanel>(PanelType.PetSelectPanel);
    }

    public void OnClose()
    {

        OnBack();
    }
}
