/*
 * Runs the energy shop. Showing it hides the top bar's right part, clears any leftover flying
 * sprites and builds the grids. BuyEnergyResponse stores the new energy total in GoalValue and
 * shows a success dialog; when this panel is active its OK button starts createUIEnergyItem, which
 * flies an energy sprite to the top bar, and AfterTween then writes GoalValue into the player's
 * Energy property. isEnergySpriteFly keeps OnBackClicked from closing the panel while sprites are
 * in flight.
 */
using UnityEngine;
using Assets.Scripts.Config;
using System.Collections.Generic;
using Assets.Scripts.EnergyManager;
using Assets.Scripts.PlayerComponent._Util;
using Assets.Scripts.PlayerComponent;

internal class EnergyShopPanel : PanelBase
{
    [HideInInspector]
    public static EnergyShopPanel Instance = null;

    public GameObject gridParent;

    public GameObject energySpriteContent;
    public GameObject energySprite_Prefab;
    
    bool isEnergySpriteFly = false;
    public Transform newEnergyPos;

    int GoalValue;
    List<Transform> energies_List;

    public override void Awake()
    {
        base.Awake();
        energies_List = new List<Transform>();
        Instance = this;
    }

    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool success = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        if (canVisible && success)
        {
            TopBarPanel.Instance.ShowRightPart(false);
            clearEnergy();
            gridParent.GetComponent<EnergyShopGridCreator>().CreateGrids();
        }
        return canVisible;
    }
    #region Event Handlers
    public override void OnDestroy()
    {
        base.OnDestroy();
        Instance = null;
    }

    public void OnBackClicked()
    {
        if (!isEnergySpriteFly)
        {
            if (PanelManager.Instance.GetCurrentMainPanel == PanelType.MainMenuPanel)
            {
                PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, true, false, -1, true);
            }
            else
            {
                PanelManager.Instance.ShowPanel<PropsStorePanel>(PanelType.PropPanel, true, false, -1, true);
            }
            ShowPanel(false, true, 1);
        }
    }

    public override void OnTweenFinished()
    {
        base.OnTweenFinished();
    }
	
	public void createUIEnergyItem()
	{
		isEnergySpriteFly = true;
		GameObject newItem = NGUITools.AddChild(energySpriteContent,energySprite_Prefab);
		energies_List.Add(newItem.transform);
		TweenPosition SpriteTween = newItem.GetComponent<TweenPosition>();
		
		EventDelegate.Add(SpriteTween.onFinished,AfterTween);
		// Start and end are converted to the container's local space to match TweenPosition's
		// local coordinates; the end is the top bar's energy sprite.
		SpriteTween.from = energySpriteContent.transform.InverseTransformPoint(newEnergyPos.position);
		
		SpriteTween.to   = energySpriteContent.transform.InverseTransformPoint(TopBarPanel.Instance.energySprite.position);
		SpriteTween.Play(true);
	}
	
	void AfterTween()
	{		
		
		// Each finished tween removes the earliest-added sprite; the fly flag clears only when
		// none remain.
		if(energies_List.Count > 0)
		{
			Destroy(energies_List[0].gameObject);
			energies_List.RemoveAt(0);
		}
		if(energies_List.Count == 0)
		{
			isEnergySpriteFly = false;
		}
		TopBarPanel.Instance.isEnergyShake = true;

        EntityBaseComponent player = EntityManager.Instance.GetMainPlayerComponent<EntityBaseComponent>();
        // Energy is set to the stored total rather than incremented, so several finished tweens
        // all write the same GoalValue.
        player.SetValueT<int>("Energy", GoalValue);

	}
	
	public void clearEnergy()
	{
		// The list is emptied here, so no destroyed entries remain for later AfterTween
		// calls.
		foreach(Transform child in  energies_List)
		{
			Destroy(child.gameObject);
		}
		energies_List.Clear();
		isEnergySpriteFly = false;
	}
    public void BuyEnergyResponse(int id ,int newVal)
    {
			// GoalValue is stored before the NotifyPanel check, so it is kept even when no dialog
			// can be shown.
			GoalValue = newVal;
            if (NotifyPanel.Instance != null)
            {
                HPShopConfig config = TSingleton<EnergyManager>.Instance.GetEnergyConfig(id);
                // An id unknown to EnergyManager ends the method without any dialog.
                if (config == null)
                {
                    return;
                }
                string strFormat = LocalTextController.GetLocalString("BuyHpSuccessNotice");
                EntityBaseComponent player = EntityManager.Instance.GetMainPlayerComponent<EntityBaseComponent>();
                // The amount in the message comes from ConfigManager's HP shop config and fills
                // the localized format's first placeholder.
                string str = ConfigManager.GetHpShopConfig(id).hp.ToString();
                strFormat = string.Format(strFormat, str);
                // The fly animation, and with it the Energy update in AfterTween, only happens
                // when the shop panel is active; otherwise the dialog just closes.
                if (PanelManager.Instance.GetPanel(PanelType.EnergyShopPanel).gameObject.activeSelf)
                {
                    NotifyPanel.NotifyDelegate OnOk = createUIEnergyItem;
                    NotifyPanel.Instance.ShowDialog(strFormat, false, OnOk, null);
                }
                else
                {
                    NotifyPanel.Instance.ShowDialog(strFormat, false, null, null);
                }
            }
    }

    public void OnClose()
    {
        OnBackClicked();
    }
    #endregion
}
