/*
 * Shows one usable prop as an icon with a countdown bar, and SetGridData binds the prop and
 * restarts a 2-second countdown. Update drains the bar while the game is not paused. When time
 * runs out it shows the prop-use panel with both flags false and, if the player is waiting to die,
 * resets the used prop and shows the relive UI. UseProp records the prop as used, sets the player
 * status to Dead, shows the same panel and triggers each configured effect with a possible level
 * bonus.
 */
using UnityEngine;
using Assets.Scripts.Item;
using Assets.Scripts.Config;
using Assets.Scripts.Effect;
using Assets.Scripts.Character;

class PropUseGrid : BaseGrid
{
    public UISprite icon;
    public UISlider progressBar;
    [HideInInspector]
    public int itemID = -1;
    private float waitTime = 2.0f;

    private float startTime;
    private float currentTime;


    public override void SetGridData(object gridData)
    {
        base.SetGridData(gridData);
        PropItem prop = (PropItem)gridData;
        ItemConfig config = (ItemConfig)prop.config;

        icon.spriteName = config.iconName;
        this.itemID = prop.id;

        progressBar.value = 0;
        startTime = Time.time;
        currentTime = startTime;
    }

    public override void ClearGridData()
    {

        base.ClearGridData();
    }

    void Update()
    {
        // Returning while paused keeps currentTime frozen, so time spent paused does not count
        // toward the 2 seconds.
        if (GameController.Instance.IsPause)
        {
            return;
        }
        currentTime += Time.deltaTime;
        // Once the wait is reached, this branch runs again on every later unpaused frame, because
        // nothing stops the countdown.
        if ((currentTime - startTime) >= waitTime)
        {
            progressBar.value = 1.0f;
            PanelManager.Instance.ShowPanel<PropUsePanel>(PanelType.PropUsePanel, false, false);
            if (GamePlayer.Instance != null && GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.WaitToDie))
            {
                PropsStoreManager.Instance.ReSetUsePropItem();
                InGameNoticePanel.Instance.ShowReliveUI(true);
            }
        }
        else
        {
            // The bar runs from 1 down toward 0; for example, 0.5 s into the 2 s wait gives 1 −
            // 0.25 = 0.75.
            float value = 1.0f - (currentTime - startTime) / waitTime;
            progressBar.value = value;
        }
    }

    public void UseProp()
    {
        PropsStoreManager.Instance.AddUsePropID(itemID);
        GamePlayer.Instance.Status = GamePlayer.PlayerStatus.Dead;
        PanelManager.Instance.ShowPanel<PropUsePanel>(PanelType.PropUsePanel, false, false);
        System.Collections.Generic.List<EffectValue> effectConfig = PropsStoreManager.Instance.GetEffectConfig(itemID);
        float addition = 0;
        // The level-config bonus applies only in Player login mode outside the tutorial; otherwise
        // addition stays 0 and each effect uses its configured value.
        if (SceneManager.GetManager.currentLoginMode == LoginMode.Player && !GameController.Instance.Tutorial)
        {
            addition = CharacterManager.Instance.currentLevelConfig.getEffectAddition((ItemDefine.ItemType)ConfigManager.GetItemConfig(itemID).type);
        }

        foreach (EffectValue effect in effectConfig)
        {
            // The same addition is added to every effect of the prop.
            EffectEventManager.Instance.TriggerEvent(effect.effectType, effect.value + addition);
        }
    }

}
