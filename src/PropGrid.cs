/*
 * Shows one prop in the props store and drives the store's shared focus panel. updateDescribe
 * swaps background sprites and copies this prop's name, description, price and currency into
 * PropsStorePanel.Instance.FocusItem. SetGridData focuses the cell when nothing is focused, and
 * OnEnable does so when the focused cell's grandparent is inactive. Several paths run the same
 * GuideTips rule: it is shown when this prop's count is zero or less and both PropRecord
 * first-time flags are false, and hidden when the count is positive.
 */
using UnityEngine;
using Assets.Scripts.Config;
using Assets.Scripts.Record;
using Assets.Scripts.Item;
/// <summary>
/// Prop grid.
/// in the hierarchy of prop(BaseGrid):
/// --FocusItem(UISprite)
/// ----Shādow(use dummy object when no focus item)
///------<other info needed for focus item(refers to PropsStorePanel)>
/// --<item1~8 in a 2*4 table will generate by PropsStoreGridCreator>
/// </summary>
class PropGrid : BaseGrid
{
    public UILabel price;
    public UISprite priceType;
    public UILabel describe;
    public UISprite icon;
    public UILabel amount;
    /// <summary>
    /// Stays at -1 until SetGridData copies the prop's id.
    /// </summary>
    [HideInInspector]
    public int itemID = -1;
    [HideInInspector]
    public int itemShopID = -1;
    /// <summary>
    /// Cell index that OnEnable turns into a position: column showId / 2, row showId % 2. For
    /// example, 5 gives x = 2 * cellWidth and y = 1 * cellHeight.
    /// </summary>
    [HideInInspector]
    public int showId;
    public UISprite bg;

    PropItem prop;
    /// <summary>
    /// Static, so it is shared by every PropGrid. The first cell whose parent has a UIGrid sets it,
    /// and later cells keep that one.
    /// </summary>
    public static UIGrid parentGrid;

    void Awake()
    {
    }

    void OnEnable()
    {
        if(parentGrid == null && transform.parent != null){
            parentGrid = transform.parent.GetComponent<UIGrid>();
        }
        if(parentGrid != null)
        {
            Vector3 pos = transform.localPosition;
            pos.x = (showId / 2) * parentGrid.cellWidth;
            pos.y = (showId % 2) * parentGrid.cellHeight;
            transform.localPosition = pos;
        }

        if (PropsStorePanel.Instance.FocusItem.curFocus != null)
        {
            // The focused cell's grandparent being inactive means its page is hidden, so this
            // newly enabled cell takes the focus.
            if (!PropsStorePanel.Instance.FocusItem.curFocus.transform.parent.parent.gameObject.activeSelf)
            {
                updateDescribe();
                if(PropRecord.GetItemCount(itemShopID)<=0){
                    if(!PropsStorePanel.Instance.GuideTips.activeSelf){
                        if(!PropRecord.GetEndlessFirst()&&!PropRecord.GetFightFirst()){
                            PropsStorePanel.Instance.GuideTips.SetActive(true);
                        }else{
                            PropsStorePanel.Instance.GuideTips.SetActive(false);
                        }
                    }
                }else if(PropsStorePanel.Instance.GuideTips.activeSelf){
                    PropsStorePanel.Instance.GuideTips.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Declared without override, so it runs only through a PropGrid-typed reference; a call
    /// through a BaseGrid reference reaches the base version.
    /// </summary>
    public void SetGridData(object item)
    {
        prop = (PropItem)item;
        // prop.config must be an ItemConfig, or this cast throws.
        Assets.Scripts.Config.ItemConfig Item = (Assets.Scripts.Config.ItemConfig)prop.config;
        itemID = prop.id;
        itemShopID = prop.shopID;
        icon.GetComponent<UISprite>().spriteName = "propicon_" + Item.iconName;
        UpdateAmount(prop.amount);
        if (PropsStorePanel.Instance.FocusItem.curFocus == null)
        {
            updateDescribe();
            if(PropRecord.GetItemCount(itemShopID)<=0){
                if(!PropsStorePanel.Instance.GuideTips.activeSelf){
                    if(!PropRecord.GetEndlessFirst()&&!PropRecord.GetFightFirst()){
                        PropsStorePanel.Instance.GuideTips.SetActive(true);
                    }else{
                        PropsStorePanel.Instance.GuideTips.SetActive(false);
                    }
                }
            }else if(PropsStorePanel.Instance.GuideTips.activeSelf){
                PropsStorePanel.Instance.GuideTips.SetActive(false);
            }
        }
    }

    public void UpdateAmount(int count)
    {
        // Zero or a negative count hides the amount label instead of showing 0.
        if (count <= 0)
        {
            amount.gameObject.SetActive(false);
        }else{
            amount.gameObject.SetActive(true);
            amount.text = "" + count;
        }
    }

    public void OnBuyProp()
    {
        Debug.Log("Buy Prop " + itemShopID);

        int price = 1;

        // Shop id 1002 opens the diamond shop panel instead of sending a buy request.
        if (itemShopID == 1002)
        {
            PanelManager.Instance.ShowPanel<DiamondShopPanel>(PanelType.DiamondShopPanel, true, true, 0, true);
            return;
        }
        // The second argument is always 1, from the local price above.
        TSingleton<PropsStoreManager>.Instance.network.OnBuyPropRequest(itemShopID, price);
        // Reads the count recorded at the time of the request.
        if(PropRecord.GetItemCount(itemShopID)<=0){
                if(!PropsStorePanel.Instance.GuideTips.activeSelf){
                    if(!PropRecord.GetEndlessFirst()&&!PropRecord.GetFightFirst()){
                        PropsStorePanel.Instance.GuideTips.SetActive(true);
                    }else{
                        PropsStorePanel.Instance.GuideTips.SetActive(false);
                    }
                }
            }else if(PropsStorePanel.Instance.GuideTips.activeSelf){
                PropsStorePanel.Instance.GuideTips.SetActive(false);
            }
    }

    void OnClick()
    {
        // Acts only when a different cell holds focus; a click with nothing focused, or on the
        // focused cell, does nothing.
        if (PropsStorePanel.Instance.FocusItem.curFocus != null && PropsStorePanel.Instance.FocusItem.curFocus != bg)
        {
            updateDescribe();
			if(itemShopID==1002)
				PanelManager.Instance.ShowPanel<DiamondShopPanel>(PanelType.DiamondShopPanel, true, true, 0, true);
            else
            {
                if(PropRecord.GetItemCount(itemShopID)<=0){
                    if(!PropsStorePanel.Instance.GuideTips.activeSelf){
                        if(!PropRecord.GetEndlessFirst()&&!PropRecord.GetFightFirst()){
                            PropsStorePanel.Instance.GuideTips.SetActive(true);
                        }else{
                            PropsStorePanel.Instance.GuideTips.SetActive(false);
                        }
                    }
                }else if(PropsStorePanel.Instance.GuideTips.activeSelf){
                    PropsStorePanel.Instance.GuideTips.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Restores the previous focus cell's background, then makes this cell the focus.
    /// FocusItem.itemID is set even when prop is null, but the text and currency fields are filled
    /// only once SetGridData has run. priceType 1 shows the coin icon, and any other value shows
    /// the diamond icon.
    /// </summary>
    void updateDescribe()
    {
        if (PropsStorePanel.Instance.FocusItem.curFocus != null)
        {
            PropsStorePanel.Instance.FocusItem.curFocus.spriteName = "common_prop_bg";
        }
        PropsStorePanel.Instance.FocusItem.curFocus = bg;
        bg.spriteName = "common_prop_bg2";

        PropsStorePanel.Instance.FocusItem.itemID = itemShopID;
        if (prop == null) return;
        ItemConfig Item = (ItemConfig)prop.config;
        PropsStorePanel.Instance.FocusItem.name.text = prop.config.name;
        PropsStorePanel.Instance.FocusItem.desc.text = string.Format(LocalTextController.GetLocalString(Item.describe), Item.value);
        PropsStorePanel.Instance.FocusItem.cost.text = "" + prop.price;
        if (prop.priceType == 1)
        {
            PropsStorePanel.Instance.FocusItem.costType.spriteName = "common_icon_coin";
        }
        else
        {
            PropsStorePanel.Instance.FocusItem.costType.spriteName = "common_icon_diamond";
        }
    }
}
