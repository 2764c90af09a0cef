/*
 * Runs the main-menu top bar: the coin, diamond and energy labels, the energy refill countdown,
 * the 3D avatar and pet previews, and the buttons that open shops, selection panels and the start
 * of a match. Awake publishes the instance through the static Instance field, which other panels
 * and ClipUI call into. ShowPanel triggers InitPanel, which loads the currency records, applies
 * any deferred diamond value and rebuilds the avatar, pet and mode image. The Update* methods
 * either set a label directly or, when the matching shake flag was raised beforehand, count it up
 * with the Flash coroutine and clear the flag. Each frame, Update ticks the EnergyManager timer
 * and adds one energy when it runs out.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Assets.Scripts.EnergyManager;
using Assets.Scripts.Record;
using Assets.Scripts.PlayerComponent._Util;
using Assets.Scripts.Config;

class TopBarPanel : PanelBase 
{
    public GameObject   GuideUI;
    public UIPanel      StartGameBtnPanel;

    [UnityEngine.HideInInspector]
    public bool isUpdateTime = false;

    public UnityEngine.Transform avatarParentTran;
    public UnityEngine.Transform petParentTran;
    public UnityEngine.GameObject rightPartContent;
    public UILabel coinValue;
    public UILabel energyValue;
    public UILabel diamondValue;
    public UILabel energyTime;
    public Transform coinSprite;
    public Transform energySprite;

    public GameObject mStair;
    
    /// <summary>
    /// Deferred diamond refresh. NeedRefreshDiamond sets this together with currentDiamond, and
    /// InitPanel applies and clears it the next time the panel is shown.
    /// </summary>
    public bool IsNeedRefreshCurrency = false;
    public int currentDiamond = 0;

    /// <summary>
    /// One-shot flags. The next Update call for that currency animates the change with Flash and
    /// then resets the flag.
    /// </summary>
    public bool isEnergyShake = false;
    public bool isCoinShake = false;
    public bool isDiamondShake = false;

    public UISprite modeImage;

    #region property
    /// <summary>
    /// Values start at 1; CurrencyUpdateAnim switches over them.
    /// </summary>
    public enum TopBarContentType 
    {
        Gold        = 1,
        Energy      = 2,
        Diamond     = 3,
    }
    #endregion

    [UnityEngine.HideInInspector]
	public static TopBarPanel Instance = null;
	public override void Awake()
	{
        base.Awake();
        // Assigned after base.Awake, so the static handle points at the most recently awakened
        // panel.
        Instance = this;
	}
    
    /// <summary>
    /// init
    /// </summary>
    protected void InitPanel() 
    {		
        int energyVal = PropRecord.getPropCount("Energy");
		int coinVal = PropRecord.getPropCount("Coin");
		int diamondVal = PropRecord.getPropCount("Diamond");
        coinValue.text = coinVal + "";
        diamondValue.text = diamondVal + "";
        energyValue.text = energyVal + "";
        // Hidden here; Update shows it again on any frame where energy is below the maximum.
        energyTime.gameObject.SetActive(false);

        if(IsNeedRefreshCurrency)
        {
            // Applied after the record values, so a deferred diamond value overrides the label and
            // is also pushed to the player property.
            UpdateDiamond(currentDiamond);
            IsNeedRefreshCurrency = false;
        }
        
        ChangeAvatar();
        ChangePet();

        SetModeImage(SceneManager.GetManager.currentSelectMode);
    }

    public void SetModeImage(MissionType missionType)
    {
        // Starts as the endless key, and any mission type not listed falls back to that same key.
        string sp = "UI_mainmenu_farmmode";//endless
        switch(missionType)
        {
            case MissionType.NS_TYPE:
                sp =  "UI_mainmenu_nsmode";
                break;
            case MissionType.TRADITIONAL_TYPE:
                sp = "UI_mainmenu_adventure";//adventure
                break;
            case MissionType.ENDLESS_TYPE:
                sp = "UI_mainmenu_farmmode";//endless
                break;
            default:
                sp = "UI_mainmenu_farmmode";//endless
                break;
        }
        if(modeImage!=null)
        {
            // The image is changed through its localisation key and then refreshed, so the shown
            // sprite follows the current language.
            modeImage.GetComponent<UILocalize>().key = sp;
            modeImage.GetComponent<UILocalize>().RefreshLocalUI();
        }
    }
    
    /// <summary>
    /// 刷新体力获得和值
    /// </summary>
    /// <param name="energy">行动力</param>
    public void UpdateEnergy(int energy)
    {
        if(!isEnergyShake)
        {
            energyValue.text = energy + "";
        }
        else
        {
            // Counts up at 80 per second. The shake flag is cleared so only this one update is
            // animated.
            StartCoroutine(Flash(energyValue,energy,80));
            isEnergyShake = false;
        }
    }

    /// <summary>
    /// 刷新金币数值或金币获得
    /// </summary>
    public void UpdateCoin(int coin)
    {
        if(!isCoinShake)
        {
            coinValue.text = coin + "";           
        }
        else
        {
            // Counts at 40000 per second, so going from 100 to 40100 takes about one second of
            // frames.
            StartCoroutine(Flash(coinValue,coin,40000));
            isCoinShake = false;
        }
		// The new value is also pushed to the main player entity, whether or not the label is
		// animated.
		TSingleton<EntityManager>.Instance.SetPlayerProperty("Coin", coin);

    }

    /// <summary>
    /// 刷新钻石
    /// </summary>
    public void UpdateDiamond(int diamond)
    {
        if (!isDiamondShake)
        {
            diamondValue.text = diamond +"";
        }
		else
        {
            StartCoroutine(Flash(diamondValue,diamond, 50));
            isDiamondShake = false;
        }
		TSingleton<EntityManager>.Instance.SetPlayerProperty("Diamond", diamond);

	}

    /// <summary>
    /// Only stores the value. Nothing changes on screen until InitPanel runs on the next ShowPanel.
    /// </summary>
    public void NeedRefreshDiamond(int diamond)
    {
        IsNeedRefreshCurrency = true;
        currentDiamond = diamond;
    }

    /// <summary>
    /// 刷新体力时间
    /// </summary>
    void Update()
    {
        EntityBaseComponent com = TSingleton<EntityManager>.Instance.GetMainPlayerComponent<EntityBaseComponent>();
        if (com == null)
		{
			return;
		}
		// A missing Energy value reads as -1, which is below any positive maximum and so shows the
		// timer.
		int tmp_energy = com.GetValueT<int>("Energy", -1);

        if (tmp_energy < TSingleton<EnergyManager>.Instance.maxEnergyNum)
        {
            energyTime.gameObject.SetActive(true);

            // The shared EnergyManager countdown is advanced here, so it only runs while this
            // panel's Update runs.
            TSingleton<EnergyManager>.Instance.leftTime  -= UnityEngine.Time.deltaTime;

            float per = TSingleton<EnergyManager>.Instance.GetEnergyPercent();
            // When the percentage reaches zero, one energy is added to the record and the timer
            // restarts from needTime.
            if (per <= 0)
            {
                isUpdateTime = false;
                PropRecord.addPropCount("Energy", 1);
                TSingleton<EnergyManager>.Instance.leftTime = TSingleton<EnergyManager>.Instance.needTime;
            }
            
            // Whole seconds left, split into minutes and zero-padded seconds. For example, 125
            // gives m 2 and s 5, shown as 2 : 05.
            int tmp = (int)TSingleton<EnergyManager>.Instance.leftTime;
            int m = tmp / 60;
            int s = tmp % 60;
            string _s = s >= 10 ? (s + "") : ("0" + s);
            energyTime.text = string.Format("{0} : {1}", m, _s);
        }
        else
        {
            // At or above the maximum, the countdown text is cleared and hidden.
            energyTime.text = string.Empty;
            energyTime.gameObject.SetActive(false);
        }
    }

    public void UpdateEnergyTime(bool show, string text)
    {
    }
    
    #region override PanelBase
    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        // The base class decides visibility first; the rest only runs when the panel ended up
        // visible.
        bool result = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        if (visible)
        {
            InitPanel();

            // The guide is hidden on every show. It is shown again only on a first fight while the
            // main menu is inactive, and the start button panel is then raised to depth 6.
            if(GuideUI.activeSelf)
            {
                GuideUI.SetActive(false);
            }

            if(PropRecord.GetFightFirst() && !MainMenuPanel.Instance.gameObject.activeSelf)
            {
                GuideUI.SetActive(true);
                StartGameBtnPanel.depth = 6;
            }
            // Requests the current energy over the network each time the panel is shown.
            TSingleton<EnergyManager>.Instance.energyNetwork.GetEnergyRequest();
        }
        return result;
    }

    public override void  OnDestroy()
    {
        base.OnDestroy();
        StopCoroutine("Flash");		
    }
    #endregion

    #region UIButton CallBack
    /// <summary>
    /// 体力商城按钮回调
    /// </summary>
    public void OnEnergyAddClicked()
    {
        PanelManager.Instance.ShowPanel<EnergyShopPanel>(PanelType.EnergyShopPanel,true,true,0,true);
    }
    /// <summary>
    /// 金币商城按钮回调
    /// 弹出金币商城UI面板
    /// </summary>
    public void OnCoinsAddClicked()
    {
        PanelManager.Instance.ShowPanel<CoinShopPanel>(PanelType.CoinShopPanel,true,true,0,true);
    }

    /// <summary>
    /// 钻石商城接口调用
    /// </summary>
    public void OnDiamondAddClicked()
    {
        PanelManager.Instance.ShowPanel<DiamondShopPanel>(PanelType.DiamondShopPanel, true, true, 0, true);
    }
    /// <summary>
    /// 刷新某项货币动画
    /// </summary>
    /// <param name="type"></param>
    public void CurrencyUpdateAnim(TopBarContentType type)
    {
        switch(type)
        {
            case TopBarContentType.Gold:
                break;
            case TopBarContentType.Energy:
                break;
            case TopBarContentType.Diamond:
                break;
        }
    }
    public void showBackgroud(bool canvisible = true, bool isplaytween = false)
    {
        if (canvisible == true)
        {
            mStair.SetActive(true);
        }
        else
        {
            mStair.SetActive(false);
        }
    }

    public void refreshEnergyValue(bool isShake)
    {
        isEnergyShake = isShake;
    }

    IEnumerator Flash(UILabel valueLab,int GoalValue,int speed)
    {
        // Starts from the label's current text, which must parse as an integer. If the goal is not
        // higher, the loop is skipped and the goal is written at once.
        float curValue = int.Parse(valueLab.text);
        while (curValue < GoalValue)
        {
            // Advances by speed units per second of frame time. The final line snaps to the exact
            // goal, since the count may overshoot or stop on a fraction.
            curValue += UnityEngine.Time.deltaTime * speed;
            valueLab.text = ((int)curValue) + "";
            yield return null;
        }
        valueLab.text = GoalValue + "";
    }

	/// <summary>
	/// 角色选择
	/// </summary>
	public void OnCharacterSeclectClicked()
	{
        // Ignored while the purchase dialog is open.
        if (ChaPetNotifyPanel.Instance.gameObject.activeSelf)
            return;
		// The rank list, main menu and prop panels are hidden before the character select panel is
		// shown.
		PanelManager.Instance.ShowPanel<RankListPanel>(PanelType.RankListPanel, false, false, -1, false);
		PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, false, false, -1, false);
		PanelManager.Instance.ShowPanel<PropsStorePanel>(PanelType.PropPanel, false, false, -1, false);	
		PanelManager.Instance.ShowPanel<CharacterSelectPanel>(PanelType.CharacterSelectPanel, true, false, -1, false);
	}
    /// <summary>
    /// 角色升级
    /// </summary>
	public void OnCharacterLevelClick()
	{
		CharacterLevelUpPanel.Instance.characterID = PropRecord.getPropCount("Avatar");
		// A level above zero means the character is owned, so the level-up panel opens and records
		// this object as the panel it was opened from. Otherwise a purchase dialog is shown.
		if(PropRecord.getRoleLevel(CharacterLevelUpPanel.Instance.characterID) > 0)
		{
			PanelManager.Instance.ShowPanel<RankListPanel>(PanelType.RankListPanel, false, false, -1, false);
			PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, false, false, -1, false);
			PanelManager.Instance.ShowPanel<PropsStorePanel>(PanelType.PropPanel, false, false, -1, false);
			Instance.ShowRightPart(false);
            PanelManager.Instance.ShowPanel<CharacterLevelUpPanel>(PanelType.CharacterLevelUpPanel, true, true, 0, false);
			CharacterLevelUpPanel.Instance.Panelfrom = this.gameObject;
		}
		else
		{
            CharacterConfig cc = ConfigManager.GetCharacterConfig(PropRecord.getPropCount("Avatar"));
			if (cc!=null)
			{
                // A cost_type of 0 is shown as Diamond and any other value as Gold. The dialog
                // text is the localised currency name, an underscore and the price.
                string p_str = LocalTextController.GetLocalString(cc.cost_type == 0 ? "Diamond" : "Gold");
                string n_str = LocalTextController.GetLocalString(cc.name);

                ChaPetNotifyPanel.Instance.DisPlayShare(0, cc.id);
				ChaPetNotifyPanel.Instance.ShowDialog(p_str + "_" + cc.buy_cost, true,
					new ChaPetNotifyPanel.ChaPetNotifyDelegate(CharacterSelectPanel.Instance.OnBuyConfirm), 
					new ChaPetNotifyPanel.ChaPetNotifyDelegate(CharacterSelectPanel.Instance.OnBuyCancle));
			}
		}		
	}

	/// <summary>
	/// 宠物选择
	/// </summary>
	public void OnPetSelectClick()
	{
		PanelManager.Instance.ShowPanel<RankListPanel>(PanelType.RankListPanel, false, false, -1, false);
		PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, false, false, -1, false);
		PanelManager.Instance.ShowPanel<PropsStorePanel>(PanelType.PropPanel, false, false, -1, false);	
		PanelManager.Instance.ShowPanel<PetSelectPanel>(PanelType.PetSelectPanel, true, false, -1, false);
	}
	
    /// <summary>
    /// 兑换
    /// </summary>
	public void OnExchange()
	{
		PanelManager.Instance.ShowPanel<ExchangePanel>(PanelType.ExchangePanel, true, false, -1, false);
        PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, false, false, -1, false);
        PanelManager.Instance.ShowPanel<PropsStorePanel>(PanelType.PropPanel, false, false, -1, false);

        // The top bar itself is hidden while the exchange panel is open.
        ShowPanel(false);
		Debug.Log ("兑换！");
	}

	/// <summary>
	/// 开始游戏按钮回调
	/// </summary>
	public void OnStarGameClicked()
	{
        string mode = MainMenuPanel.Instance.getCurBigScrollItem().name;
        UISprite mlock = null;
        if (mode == "GardenMode")
        {
             mlock = MainMenuPanel.Instance.EndlessImage;
        }
        else if (mode == "FightMode")
        {
            mlock = MainMenuPanel.Instance.FightImage;
        }
        // A mode counts as locked when its menu sprite name contains .2. In that case a tip is
        // chosen by mode and the start is cancelled.
        if(mlock!=null && mlock.spriteName.Contains(@".2"))
        {
            if (mode == "GardenMode")
            {
                PanelCloseController.self.showAlertTip("战胜第3关后开启!");
            }
            else
            {
                PanelCloseController.self.showAlertTip("战胜第5关后开启!");
            }
            
            return;
        }
		// On a first fight with fewer than 100 coins, 100 coins are added, so 40 becomes 140.
		if(PropRecord.GetFightFirst() && PropRecord.getPropCount("Coin") < 100)
		{
			PropRecord.addPropCount("Coin", 100);
		}

        TSingleton<PVPManager>.Instance.PvPMode = false;
		CharacterConfig cc = ConfigManager.GetCharacterConfig(PropRecord.getPropCount("Avatar"));
		PetConfig pc = ConfigManager.getPetConfig(PropRecord.getPropCount("Pet"));
		int role_level = PropRecord.getRoleLevel(cc.id);
		int pet_level = pc != null ? PropRecord.getPetLevel(pc.id) : 0;

        // The selected character must be owned (level 1 or more) before starting. Otherwise its
        // purchase dialog opens and the start stops here.
        if (role_level < 1)
        {
            if (cc != null)
            {
                string p_str = LocalTextController.GetLocalString(cc.cost_type == 0 ? "Diamond" : "Gold");
                string n_str = LocalTextController.GetLocalString(cc.name);

                ChaPetNotifyPanel.Instance.DisPlayShare(0, cc.id);
                ChaPetNotifyPanel.Instance.ShowDialog(p_str + "_" + cc.buy_cost, true,
                    new ChaPetNotifyPanel.ChaPetNotifyDelegate(CharacterSelectPanel.Instance.OnBuyConfirm),
                    new ChaPetNotifyPanel.ChaPetNotifyDelegate(CharacterSelectPanel.Instance.OnBuyCancle));
            }
            return;
        }
        else if (pc != null && pet_level < 1)
        {
            if (pc != null)
            {
                string p_str = LocalTextController.GetLocalString(pc.costType == 0 ? "Diamond" : "Gold");
                string n_str = LocalTextController.GetLocalString(cc.name);
                ChaPetNotifyPanel.Instance.DisPlayShare(1, TSingleton<PetManager>.Instance.CurSelectPetItem.id);
                ChaPetNotifyPanel.Instance.ShowDialog(p_str + "_" + pc.buy_cost, true,
                    new ChaPetNotifyPanel.ChaPetNotifyDelegate(PetSelectPanel.Instance.OnBuyConform),
                    new ChaPetNotifyPanel.ChaPetNotifyDelegate(PetSelectPanel.Instance.OnBuyPetCancle));
            }
            return;
        }

        // When the main menu or rank list is showing, the start is handed to
        // MainMenuPanel.startGame, and any main menu guide is moved onto this bar's guide.
        if (MainMenuPanel.Instance.visible || RankListPanel.Instance.visible)
        {
            if (RankListPanel.Instance.visible)
            {
                PanelManager.Instance.ShowPanel<RankListPanel>(PanelType.RankListPanel, false, false, -1, false);
            }

            if (MainMenuPanel.Instance.GuideUI.activeSelf)
            {
                MainMenuPanel.Instance.GuideUI.SetActive(false);
                MainMenuPanel.Instance.GuideUIbg.SetActive(true);

                GuideUI.SetActive(true);
                StartGameBtnPanel.depth = 6;
            }

            MainMenuPanel.Instance.startGame();

        }
        else 
        {
            // Otherwise any guide is closed, the first-fight flag is cleared and the fight request
            // is sent through PropsStorePanel.
            if(GuideUI.activeSelf)
            {
                MainMenuPanel.Instance.GuideUI.SetActive(false);
                MainMenuPanel.Instance.GuideUIbg.SetActive(false);

                GuideUI.SetActive(false);
            }

            if (PropRecord.GetFightFirst())
            {
                PropRecord.SetFightFirst(false);
            }

            if (PropRecord.GetEndlessFirst())
            {
                PropRecord.SetEndlessFirst(true);
            }

            PropsStorePanel.Instance.SendFightRequest();
        }
    }

    public void OnRoleLeft()
    {
        // Steps to the previous carousel entry, wrapping from 1 to the config count. With 5
        // characters, 1 goes to 5.
        ClipUI.self.curSelectedId -= 1;

        if (ClipUI.self.curSelectedId == 0)
        {
            ClipUI.self.curSelectedId = Assets.Scripts.Config.ConfigManager.GetCharacterConfig().Count;
        }

        UnityEngine.GameObject obj = ClipUI.self.transform.FindChild("Props/Prop" + ClipUI.self.curSelectedId).gameObject;
		// The record is saved as 1000 plus the index. A click and an immediate release then scroll
		// the carousel and run its nearest-item check; the click is ignored if the carousel is
		// still locked from an earlier move.
		PropRecord.setPropCount("Avatar", 1000 + ClipUI.self.curSelectedId);
        ClipUI.self.onItemClick(obj);
        ClipUI.self.onItemRelease(obj);
    }

    public void OnRoleRight()
    {
        ClipUI.self.curSelectedId += 1;

        // Wraps past the config count back to 1, so with 5 characters, 5 goes to 1.
        if (ClipUI.self.curSelectedId > Assets.Scripts.Config.ConfigManager.GetCharacterConfig().Count)
        {
            ClipUI.self.curSelectedId = 1;
        }

        UnityEngine.GameObject obj = ClipUI.self.transform.FindChild("Props/Prop" + ClipUI.self.curSelectedId).gameObject;
		PropRecord.setPropCount("Avatar", 1000 + ClipUI.self.curSelectedId);
        ClipUI.self.onItemClick(obj);
        ClipUI.self.onItemRelease(obj);
    }

    /// <summary>
    /// 选择角色和宠物
    /// </summary>
    public void ShowRightPart(bool canVisible)
    {
        if (rightPartContent != null)
		{
			// The avatar and pet are rebuilt only when this section goes from hidden to shown.
			if (canVisible && !rightPartContent.activeSelf)
			{
				ChangeAvatar();
				ChangePet();
			}
			if (rightPartContent.activeSelf != canVisible)
			{
				rightPartContent.SetActive(canVisible);
			}
		}
    }
	
	/// <summary>
	/// 显示当前角色
	/// </summary>
	public void ChangeAvatar()
	{
		int propRecordId = PropRecord.getPropCount("Avatar");
		CharacterConfig characterconfig = ConfigManager.GetCharacterConfig(propRecordId);

        // The config's avatarid string is parsed as a PrefabManager.CharacterType name to pick the
        // prefab.
        GameObject prefab = TSingleton<PrefabManager>.Instance.GetCharacterPrefab((PrefabManager.CharacterType)Enum.Parse(typeof(PrefabManager.CharacterType), characterconfig.avatarid));
		
		bool isExisted = false;
		GameObject avater_existed = null;
		foreach (UnityEngine.Transform ch in avatarParentTran)
		{
			// Only children whose names contain Avatar100 are considered. The number after Avatar
			// is compared with the record id.
			if (ch.name.Contains("Avatar100"))
			{
				int roleNum = Int32.Parse(ch.name.Substring("Avatar".Length, ch.name.Length - "Avatar".Length));
				if (roleNum != propRecordId)
				{
					// Detached before Destroy so it leaves the hierarchy at once, since Destroy
					// only takes effect at the end of the frame.
					ch.parent = null;
					UnityEngine.Object.Destroy(ch.gameObject);
				}
				else
				{
					avater_existed = ch.gameObject;
					isExisted = true;
				}
			}
		}		
		if (!isExisted)
		{
			// When no preview exists for this id, a new child named Avatar plus the id is created
			// with the prefab's scale. It plays specialidle2 and then idle01, is passed to
			// CoreUtility.setGameObject_layer with its own layer, and triggers the role voice.
			GameObject avatarGameObject = NGUITools.AddChild(avatarParentTran.gameObject, prefab);
			avatarGameObject.name = "Avatar" + propRecordId;
            avatarGameObject.transform.localScale = prefab.transform.localScale;
            Animation ani = avatarGameObject.GetComponent<Animation>();
             ani.Play("specialidle2");
             ani.PlayQueued("idle01");
			CoreUtility.setGameObject_layer(avatarGameObject.transform, avatarGameObject.layer);

			PlayRoleSoundCoroutine();
		}
        else
        {
            // An existing preview only restarts its animations.
            if (avater_existed != null)
            {
                Animation ani = avater_existed.GetComponent<Animation>();
                ani.Play("specialidle2");
                ani.Play("idle01");
            }
        }
	}

    public void PlayRoleSoundCoroutine()
    {
        // Stopping by name first keeps only one voice-and-volume sequence running.
        StopCoroutine("PlayRoleSound");
        StartCoroutine("PlayRoleSound");
    }

    IEnumerator PlayRoleSound()
    {
		// Music is lowered to 0.3 for as long as the returned role sound time, then set back to
		// its default volume.
		AudioController.Instance.SetVolume(AudioController.AudioType.MainMenuMusic, 0.3f);
        yield return new UnityEngine.WaitForSeconds(TSingleton<GameSound>.Instance.PlayRoleSound(PropRecord.getPropCount("Avatar")));
		AudioController.Instance.SetGoVolume(AudioController.AudioType.MainMenuMusic, AudioController.Instance.DefaultVolume(AudioController.AudioType.MainMenuMusic));
    }

	/// <summary>
	/// 显示当前宠物
	/// </summary>
    public void ChangePet()
    {
        // All pet previews are removed each time, then at most one is rebuilt.
        foreach (UnityEngine.Transform child in petParentTran)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
        EntityBaseComponent com = TSingleton<EntityManager>.Instance.GetMainPlayerComponent<EntityBaseComponent>();
        int petId = com.GetValueT<int>("Pet", 0);

        // A Pet value of 0 means no pet is shown.
        if (petId != 0)
        {
            PetConfig pc = ConfigManager.getPetConfig(petId);
            UnityEngine.GameObject petPrefab = TSingleton<PrefabManager>.Instance.GetPrefabPool(PrefabManager.PrefabType.Pet, petId).prefabGo;
            UnityEngine.GameObject petGameObject = NGUITools.AddChild(petParentTran.gameObject, petPrefab);
            petGameObject.name = pc.name;
            petGameObject.transform.localScale = petPrefab.transform.localScale;

            // The pet is put on layer 8, and its idle animation is played on the child named Mesh.
            CoreUtility.setGameObject_layer(petGameObject.transform, 8);
            Animation ani = petGameObject.transform.FindChild("Mesh").GetComponent<Animation>(); 
            ani.Play("idle01");
        }
    }

    
    public void QuitGame()
    {
        SystemSettingsPanel.Instance.OnLogout();
    }

    /// <summary>
    /// 离开此界面按钮回调
    /// </summary>
    public void OnClose()
    {
        // Closing is blocked while the guide is showing or while the store's energy tween is
        // playing. Otherwise it logs out through the settings panel.
        if(GuideUI.activeSelf)
        {
            return;
        }
		if (PropsStorePanel.Instance.isInPlayEnergyTween())
		{
			return;
		}
        QuitGame();

        Debug.Log("TopBarPanel Close!");
    }
    #endregion
}
