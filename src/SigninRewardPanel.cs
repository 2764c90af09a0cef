/*
 * Shows the daily sign-in reward grid and, after a claim, the claimed item's detail. OnGetReward
 * only sends the request through SigninRewardNetwork; ShowReward then fills the icon, name and
 * count for the manager's current sign-in day and adds the item to PropRecord. Day 7 doubles the
 * configured amount in both the label and the grant. ShowPanel rebuilds the grid on show and hides
 * it on hide, and Close returns to the main menu and starts a rank reward check.
 */
using UnityEngine;
public class SigninRewardPanel : PanelBase
{
    public UISprite icon;
    public UILabel num;
    public UILabel name;

	public GameObject gridTran;
	public GameObject itemDetail;	
	public static SigninRewardPanel Instance;
	
	public override void Awake()
	{
		base.Awake();
		
		Instance = this;
	}
	
	public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
	{
		bool temp = base.ShowPanel(canVisible, isPlayTween, tweengroup);
		
		if(canVisible)
		{
			// The detail view starts hidden each time the panel opens; only ShowReward turns it
			// on.
			itemDetail.SetActive(false);
			gridTran.GetComponent<SigninItemGridCreator>().CreateGrids();
		}
		else
		{
			gridTran.GetComponent<SigninItemGridCreator>().HideAllGrid();
		}
		return temp;
	}
	
	private void initItemInfo()
    {
        SigninRewardConfig signinData = Assets.Scripts.Config.ConfigManager.getSigninRewardConfig(SigninRewardManager.Instance.curSigninDay);
        Assets.Scripts.Config.ItemConfig itemdata = Assets.Scripts.Config.ConfigManager.GetItemConfig(signinData.itemid);
        icon.spriteName = "propicon_" + itemdata.iconName;
        name.text = Localization.Get(itemdata.name);
        // Day 7 shows double the configured count, so itemnum 3 reads X6; ShowReward grants the
        // same doubled amount.
        if (SigninRewardManager.Instance.curSigninDay == 7)
        {
            num.text = "X" + (signinData.itemnum * 2).ToString(); ;
        }
        else
        {
            num.text = "X" + signinData.itemnum.ToString();
        }
    }
	public void OnGetReward()
	{
		SigninRewardNetwork.Instance.UpdateSignRequest();
	}
	
    public void ShowReward()
    {
        // initItemInfo and the grant below each look up the config for curSigninDay, so the shown
        // item and the granted item come from the same day.
        initItemInfo();
        itemDetail.SetActive(true);
        SigninRewardConfig signinData = Assets.Scripts.Config.ConfigManager.getSigninRewardConfig(SigninRewardManager.Instance.curSigninDay);
        if (SigninRewardManager.Instance.curSigninDay == 7)
        {
            Assets.Scripts.Record.PropRecord.AddItemCount(signinData.itemid, signinData.itemnum * 2);
        }
        else
        {
            Assets.Scripts.Record.PropRecord.AddItemCount(signinData.itemid, signinData.itemnum);
        }
    }
	public void Close()
	{
		PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, true, false, -1, true);
		RankRewardManager.Instance.LoginCheckRankRewardRequest();
	}

	public void OnClose()
	{
		Close();
	}
}
