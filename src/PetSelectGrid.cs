/*
 * Shows one pet card in the pet selection list and handles its buttons. SetGridData resets the
 * card and spawns the pet model under avatarTran. It then shows either owned-pet details (level,
 * progress, effect text, level-up or show button, remaining uses) or the buy button and price.
 * PetManager holds the shared state: the selected pet item, the grid drawn as selected, and the
 * grid a purchase started from. Select, OnBuy and LevelUp send requests or open panels; they do
 * not change ownership locally.
 */
using UnityEngine;
using Assets.Scripts.Config;
using Assets.Scripts.Record;


class PetSelectGrid : BaseGrid
{
    public UILabel petName;
    public UILabel skillDesc;
    public GameObject avatarTran;
    public UISlider EXP;
    public UISprite BG;
    public UILabel Level;
    public GameObject select;
    public GameObject buyButton;
    public GameObject levelUpButton;
    public GameObject unLockButton;
    public GameObject showButton;
    public GameObject leftTime; 
    //美人的id
    public int petId;
    //豆瓣表中用id获得的表
    PetConfig petConfig;

    /// <summary>
    /// Set only for owned pets; an unowned card keeps whatever value it had.
    /// </summary>
    public int maxLevel;

    //读表的
    public override void SetGridData(object gridData)
    {
        base.SetGridData(gridData);
        petConfig = gridData as PetConfig;
        petId = petConfig.id;

        System.Collections.Generic.List<PetItem> petList = TSingleton<PetManager>.Instance.getPetList();

        // The creator reuses grid objects for different configs, so every button, highlight and
        // label goes back to its default before this pet's state is applied.
        BG.spriteName = "mainmenu_character_bg_normal";
        petName.text = LocalTextController.GetLocalString(petConfig.name);        
        select.SetActive(false);

        unLockButton.SetActive(false);
        buyButton.SetActive(false);
        levelUpButton.SetActive(false);
        showButton.SetActive(false);
        leftTime.SetActive(false);

        // Destroy is deferred, so the previous model stays until the end of the frame, next to the
        // one added below.
        foreach (Transform child in avatarTran.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
                
        // Registering this grid as curSelectGrid lets a later Select remove its highlight.
        if (petConfig.id == TSingleton<PetManager>.Instance.CurSelectPetItem.id)
        {
            TSingleton<PetManager>.Instance.curSelectGrid = this;
            select.SetActive(true);
            BG.spriteName = "mainmenu_character_bg_down";
        }

        GameObject petModelSource = TSingleton<PrefabManager>.Instance.GetPrefabPool(PrefabManager.PrefabType.Pet, petConfig.id).prefabGo;
        GameObject go = NGUITools.AddChild(avatarTran, petModelSource);

        go.name = petConfig.model;
        go.GetComponentInChildren<Animation>().Play("idle01");

        CoreUtility.setGameObject_layer(go.transform, 8);

        foreach (PetItem pi in petList)
        {
            PetConfig pc = ConfigManager.getPetConfig(petId);
            // A pet counts as owned only if it is in PetManager's list and its recorded level is
            // above 0.
            if (pi.id == petConfig.id && PropRecord.getPetLevel(pc.id) > 0)
            {
                maxLevel = petConfig.maxLevel;
                Level.text = pi.level.ToString();

                // Progress is level over max level; for example, level 3 of 10 gives 0.3.
                EXP.value = (float)pi.level / (float)petConfig.maxLevel;

                float curVal = petConfig.getValue(pi.level);
                float curLimit = petConfig.getLimit(pi.level);

                // The effect and limit texts are localized format strings, filled with the value
                // and limit for the pet's current level.
                skillDesc.text = string.Format(LocalTextController.GetLocalString(petConfig.effectDesc), curVal) + string.Format(LocalTextController.GetLocalString(petConfig.limitDesc), curLimit);

                // At max level only the show button appears; below it, the level-up button
                // appears.
                if (pi.level == petConfig.maxLevel)
                {
                    showButton.SetActive(true);                    
                }
                else
                {
                    levelUpButton.SetActive(true);
                }

                // Remaining uses are shown only for limitType 1 pets whose effect types lack 27.
                // The count is total_times minus recorded uses, e.g. 5 - 2 = 3.
                if (petConfig.limitType == 1)
                {
                    System.Collections.Generic.List<int> effectTypeList = pc.getEffectTypeList();
                    if(!effectTypeList.Contains(27))
                    {
                        leftTime.SetActive(true);
                        int curLeftTime = pi.total_times - PropRecord.getPetUseCount(petConfig.id);
                        leftTime.GetComponentInChildren<UILabel>().text = curLeftTime.ToString();
                    }
                }             
                // Returning here skips the buy-button setup meant for unowned pets.
                return;
            }
        }

        buyButton.SetActive(true);

        // costType 1 shows the coin icon; any other value shows the diamond icon.
        string moneyType = "common_icon_coin";
        if (petConfig.costType != 1)
        {
            moneyType = "common_icon_diamond";
        }
        buyButton.transform.FindChild("MoneyType").GetComponent<UISprite>().spriteName = moneyType;

        // Unowned cards describe the level-1 value and limit.
        float buyVal = petConfig.getValue(1);
        float buyLimit = petConfig.getLimit(1);
        skillDesc.text = string.Format(LocalTextController.GetLocalString(petConfig.effectDesc), buyVal) + string.Format(LocalTextController.GetLocalString(petConfig.limitDesc), buyLimit);
        buyButton.transform.FindChild("value").GetComponent<UILabel>().text = petConfig.buy_cost.ToString();
    }

    #region 选择pet按钮点击
    /// <summary>
    /// Acts only when this pet is not already selected and appears in PetManager's pet list. With
    /// no current selection (id 0) it just highlights this card; otherwise it also clears the
    /// previous grid's highlight. The highlight changes before the select request is answered.
    /// </summary>
    public void Select()
    {
        if (petId != TSingleton<PetManager>.Instance.CurSelectPetItem.id)
        {
            foreach (PetItem pi in TSingleton<PetManager>.Instance.getPetList())
            {
                if (pi.id == petId)
                {
                    if (TSingleton<PetManager>.Instance.CurSelectPetItem.id == 0)
                    {
                        setSelect(true);
                        TSingleton<PetManager>.Instance.curSelectGrid = this;
                        TSingleton<PetManager>.Instance.SelectPetRequest(petId);

                    }
                    else
                    {
                        setSelect(true);
                        if (TSingleton<PetManager>.Instance.curSelectGrid != null)
                        {
                            TSingleton<PetManager>.Instance.curSelectGrid.setSelect(false);
                        }
                        TSingleton<PetManager>.Instance.curSelectGrid = this;
                        TSingleton<PetManager>.Instance.SelectPetRequest(petId);
                    }
                    break;
                }
            }
        }
    }

    public void setSelect(bool isSelect)
    {
        if (isSelect)
        {
            BG.spriteName = "mainmenu_character_bg_down";
            select.SetActive(true);
        }
        else
        {
            BG.spriteName = "mainmenu_character_bg_normal";
            select.SetActive(false);
        }
    }
    #endregion

    #region 购买pet按钮点击

    public void OnBuyPrepare()
    {
        // Shows dialog 434 and passes OnBuy as its confirm callback.
        NotifyPanel.Instance.ShowDialog(434, true, OnBuy);
    }

    /// <summary>
    /// curBuyGrid is set first so the purchase response can find this card. If the currency
    /// suffices, the request is sent; otherwise the shop prompt opens for the shortfall, e.g. cost
    /// 500 with 320 held asks for 180. costType 0 means diamonds here, and any other value means
    /// coins.
    /// </summary>
    public void OnBuy()
    {
        TSingleton<PetManager>.Instance.curBuyGrid = this;
        PetConfig pc = ConfigManager.getPetConfig(petId);
        if (pc != null && PropRecord.CanCost(pc.costType, pc.buy_cost))
        {
            OnBuyConform();
        }
        else
        {
            if (pc.costType == 0)
            {
                int needMoney = PropRecord.getPropCount("Diamond");
                DiamondShopGrid.OnBuy540Diamond(pc.buy_cost - needMoney);
            }
            else
            {
                int needMoney = PropRecord.getPropCount("Coin");
                CoinShopGrid.showCoin11000Notify(pc.buy_cost - needMoney);
            }
        }    
    }
    
    public void OnBuyConform()
    {
        TSingleton<PetManager>.Instance.BuyPetRequest(petId);
    }

    /// <summary>
    /// Only the buttons are swapped; the level, progress and effect text stay as they were until
    /// SetGridData runs again.
    /// </summary>
    public void SetBuyDone()
    {
        buyButton.SetActive(false);
        levelUpButton.SetActive(true);
    }
    #endregion

    #region 升级按钮点击
    /// <summary>
    /// The pet id is stored on the level-up panel before this panel is hidden and that one shown.
    /// </summary>
    public void LevelUp()
    {
        PetLevelupPanel.Instance.id = petId;
        PanelManager.Instance.ShowPanel<PetSelectPanel>(PanelType.PetSelectPanel,false);
        PanelManager.Instance.ShowPanel<PetLevelupPanel>(PanelType.PetLevelupPanel,true);
    }
    #endregion
    /// <summary>
    /// Clicking the card of the already selected pet while its recorded level is below 1 calls
    /// OnBuy directly, without the dialog that OnBuyPrepare shows.
    /// </summary>
    private void OnClick()
    {
        base.OnClick();
        if (TSingleton<PetManager>.Instance.CurSelectPetItem.id == petId)
        {
            PetConfig pc = ConfigManager.getPetConfig(petId);
            if (PropRecord.getPetLevel(pc.id) < 1)
            {
                this.OnBuy();
            }
        }
    }
}
