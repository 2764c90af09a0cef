/*
 * Runs the character-selection panel, which keeps itself in the static Instance from Awake until
 * OnDestroy. When shown, it widens the grid's clip region to the screen width, builds the grids
 * and asks the server for the character list. Grids are found by matching characterID among
 * gridContain's children. The buy, cancel and disable paths set the ClipUI selection by simulating
 * a click and release on its "Props/PropN" child, where N is the character id minus 1000.
 * OnBuyConfirm and OnBuyCancle also call PetSelectPanel.Instance, so that panel must exist by
 * then.
 */
using Assets.Scripts.Character;
using Assets.Scripts.PlayerComponent._Util;
using UnityEngine;
using Assets.Scripts.Record;

class CharacterSelectPanel:PanelBase
{
    public static CharacterSelectPanel Instance=null;
    public GameObject gridContain;//the grid list container, all grids will be parent.
    [HideInInspector]
    public CharacterSelectGrid curSelectGrid;
    [HideInInspector]
    public int preOnClickID = -1;//Last time click grid id
    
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
        bool temp = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        // The setup runs only when the panel is being made visible and the base ShowPanel reported
        // success.
        if (canVisible && temp)
        {
            TopBarPanel.Instance.ShowRightPart(false);
            
            // force adjust clip panel size
            Rect camRect = transform.parent.GetComponent<UIAnchor>().uiCamera.camera.pixelRect;
            var width = 0f;    
            UIRoot uiRoot = GameObject.Find("UIRoot(Clone)").GetComponent<UIRoot>();
            // The ratio turns camera pixels into UI units, so the width is the screen width in UI
            // units. For example, a 1920x1080 camera with manualHeight 640 gives a ratio of 1.6875
            // and a width of about 1137.8.
            float ratio = camRect.height / uiRoot.manualHeight;
            width = camRect.width / ratio;

            UIPanel gridContainPanel = gridContain.GetComponent<UIPanel>();
            // Only the third component, the width, is replaced; x, y and the height are kept.
            Vector4 baseClipRegion=new Vector4(gridContainPanel.baseClipRegion.x,gridContainPanel.baseClipRegion.y,width,gridContainPanel.baseClipRegion.w);
            gridContainPanel.baseClipRegion = baseClipRegion;
            
            Debug .LogError (gridContainPanel.baseClipRegion);
            
            //create grid which can be select
            gridContain.GetComponent<CharacterSelectGridCreator>().CreateGrids();
            
            //request server to update character info.
            CharacterManager.Instance.network.GetCharacterListRequest();
        }

        return temp;
    }
    
    //update grid refer by id 
    public void UpdateGridByID(int id)
    {
        // Every child is expected to carry a CharacterSelectGrid. If several children share the
        // id, each of them is updated.
        foreach (Transform child in gridContain.transform)
        {
            CharacterSelectGrid temp = child.gameObject.GetComponent<CharacterSelectGrid>();
            if (id == temp.characterID)
            {
                temp.UpdateGrid(id);
            }
        }
    }
    
    public CharacterSelectGrid GetGridByID(int id)
    {
        // When no child matches, this placeholder with characterID -1 is returned, so callers
        // should check for -1. Otherwise the first matching child is returned.
        CharacterSelectGrid grid=new CharacterSelectGrid();
        grid.characterID = -1;
        foreach (Transform child in gridContain.transform)
        {
            CharacterSelectGrid temp = child.gameObject.GetComponent<CharacterSelectGrid>();
            if (id == temp.characterID)
            {
                return grid = temp;
            }
        }
        
        return grid;
    }

    /// <summary>
    /// Go back to the last panel this panel called. 
    /// </summary>
    protected void OnGoBack()
    {
        // Chooses the return target: the main menu when it is the current main panel, otherwise
        // the props store.
        if (PanelManager.Instance.GetCurrentMainPanel == PanelType.MainMenuPanel)
        {
            PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, true, false, -1, true);
        }
        else
        {
            PanelManager.Instance.ShowPanel<PropsStorePanel>(PanelType.PropPanel, true, false, -1, true);
        }
    }
    public void OnClose()
    {
        OnGoBack();
    }


    /// <summary>
    /// Go to the pet panel.
    /// </summary>
    protected void OnGoPet()
    {
        gameObject.SetActive(false);
        PanelManager.Instance.ShowPanel<PetSelectPanel>(PanelType.PetSelectPanel, true, false, -1, false);
    }

    /// <summary>
    /// if the player's gold is not enough to buy the character
    /// select the character which hold gold before
    /// </summary>
    public void BuyCharacterRequestFail()
    {
        // Falls back to character 1002 and selects Prop2, which follows the id minus 1000 mapping.
        CharacterManager.Instance.network.ChangeCharacterRequest(1002);
        var go = ClipUI.self.transform.FindChild("Props/Prop" + 2).gameObject;
        ClipUI.self.onItemClick(go);
        ClipUI.self.onItemRelease(go);
    }

    /// <summary>
    /// if character not chosed when close panel
    /// select the character which hold chosed before
    /// </summary>
    private void OnDisable()
    {
        // only while the top bar is shown
        if (TopBarPanel.Instance.gameObject.activeSelf)
        {
            EntityBaseComponent mainPlayer = EntityManager.Instance.GetMainPlayerComponent<EntityBaseComponent>();

            // The "Avatar" record holds the current character id. For example, Avatar 1003 with
            // curSelectedId 1 resets curSelectedId to 3 and clicks Prop3.
            int curCharacterid = PropRecord.getPropCount("Avatar");
            if (curCharacterid != ClipUI.self.curSelectedId + 1000)
            {
                ClipUI.self.curSelectedId = curCharacterid - 1000;
                var child = ClipUI.self.transform.FindChild("Props/Prop" + ClipUI.self.curSelectedId);
                var go = child != null ? child.gameObject : null;
                // If no matching prop child exists, the click is skipped.
                if (go != null)
                {
                    ClipUI.self.onItemClick(go);
                    ClipUI.self.onItemRelease(go);
                }
            }
        }
    }

    public void OnBuyConfirm()
    {
        // The purchased id is 1000 plus the selected index, so index 2 buys 1002.
        CharacterManager.Instance.network.BuyCharacterRequest(1000 + ClipUI.self.curSelectedId,true);
        PetSelectPanel.Instance.OnBuyPetCancle();    
    }

    public void OnBuyCancle()
    {
        // Cancelling reuses the failure path to restore the fallback selection.
        CharacterSelectPanel.Instance.BuyCharacterRequestFail();
        PetSelectPanel.Instance.OnBuyPetCancle();
    }
}
