/*
 * Drives the pet selection panel. Showing it hides the top bar's right part, widens the grid's
 * clip region to the screen's width in UI units, and requests the pet list from PetManager; hiding
 * it hides every grid entry. The back handler returns to the main menu or the prop panel depending
 * on PanelManager's current main panel. The buy handlers charge for, or roll back, the pet whose
 * id is read from the Pet prop record.
 */
using Assets.Scripts.Config;
using Assets.Scripts.Record;
using UnityEngine;
using System.Collections.Generic;

class PetSelectPanel : PanelBase
{

    public GameObject gridContain;
    [HideInInspector]
    public int preOnClickID = -1;
    public static PetSelectPanel Instance = null;

    public override void Awake()
    {
        base.Awake();
        Instance = this;

    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        Instance = null;
    }


    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool ret = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        if (canVisible && ret)
        {

            TopBarPanel.Instance.ShowRightPart(false);
            //for pixelsnap bug patch

            Rect rect = transform.parent.GetComponent<UIAnchor>().uiCamera.camera.pixelRect;
            float width = 0;
            UIRoot root = GameObject.Find("UIRoot(Clone)").GetComponent<UIRoot>();
            float lastfactor = (float)rect.height / root.manualHeight;
            // Converts screen pixels to UI units through the root's manual height: a 1920 by 1080
            // screen with manualHeight 640 gives a factor of 1.6875 and a width of about 1137.8.
            width = (float)rect.width / lastfactor;

            UIPanel panel = gridContain.GetComponent<UIPanel>();
            // Only the clip width changes; x, y and the height in w are kept.
            Vector4 vec = new Vector4(panel.baseClipRegion.x, panel.baseClipRegion.y, width, panel.baseClipRegion.w);
            panel.baseClipRegion = vec;

            Debug.LogError(panel.baseClipRegion);



            TSingleton<PetManager>.Instance.GetPetListRequest();
        }
        else
        {
            // Runs whenever the panel is not shown successfully, including when a show request
            // fails.
            gridContain.GetComponent<PetSelectGridCreator>().HideAllGrid();
        }
        return ret;
    }

    protected void OnGoBack()
    {

        if (PanelManager.Instance.GetCurrentMainPanel == PanelType.MainMenuPanel)
        {
            //这里PetSelectpanel是打开的，需要关闭掉
            PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, true, false, -1, true);
        }
        else
        {
            //这里PetSelectpanel是打开的，需要关闭掉
            PanelManager.Instance.ShowPanel<PropsStorePanel>(PanelType.PropPanel, true, false, -1, true);
        }
    }

    public void OnClose()
    {
        OnGoBack();
    }

    protected void OnGoRole()
    {

        // Deactivates directly rather than through ShowPanel, then opens character selection.
        this.gameObject.SetActive(false);

        PanelManager.Instance.ShowPanel<CharacterSelectPanel>(PanelType.CharacterSelectPanel);
    }

    public void OnBuyPetCancle()
    {

        int id = PropRecord.getPropCount("Pet");


        PetConfig config = ConfigManager.getPetConfig(id);
        int level = config != null ? PropRecord.getPetLevel(config.id) : 0;
        // Runs only when the recorded pet exists in config but has no level; the first pet in
        // PetManager's list with a level above zero is selected instead.
        if (config != null && level < 1)
        {
            //购买失败
            List<PetItem> items = TSingleton<PetManager>.Instance.getPetList();
            //荣获可用宠物 如果没有使用无宠物
            foreach (PetItem item in items)
            {
                if (PropRecord.getPetLevel(item.id) > 0)
                {
                    TSingleton<PetManager>.Instance.SelectPetRequest(item.id);
                    //刷新TOPBAR
                    TopBarPanel.Instance.ChangePet();
                    return;
                }
            }
            TSingleton<PetManager>.Instance.SelectPetRequest(0);
            TopBarPanel.Instance.ChangePet();

        }

    }

    public void OnBuyConform()
    {


        int id = PropRecord.getPropCount("Pet");


        PetConfig config = ConfigManager.getPetConfig(id);

        // Nothing is bought when COST returns false; config must not be null, since it is used
        // before the check.
        if (PropRecord.COST(config.costType, config.buy_cost))
        {
            PetItem petitem = new PetItem();
            petitem.id = config.id;
            petitem.level = PropRecord.addPetLevel(config.id, 1);
            // The usage count is the limit at the new level, truncated to int.
            petitem.total_times = (int)config.getLimit(petitem.level);
            TSingleton<PetManager>.Instance.BuyPetResponse(petitem);
        }
        else
        {
            Log.Warning("buy Pet failed");
            return;
        }
    } 
}
