/*
 * Shows the mail list: becoming visible hides the top bar's right part and asks EmailManager to
 * refresh the mail, while hiding hides every grid; closing hides this panel and reopens the main
 * menu.
 */
using UnityEngine;

public class EmailPanel : PanelBase
{	
	[HideInInspector]
	public static EmailPanel Instance = null;	
    public UIGrid gridParent;	
	
	public override void Awake()
	{
		Instance = this;		
		base.Awake ();
	}
	
	public override bool ShowPanel(bool canVisible = true,bool isPlayTween=false,int tweengroup=0)
	{
		bool success =  base.ShowPanel(canVisible,isPlayTween,tweengroup);
		if(canVisible == true)
		{
			// 显示 顶部栏
			TopBarPanel.Instance.ShowRightPart(false);
			
			EmailManager.Instance.refreshEmailsRequest();
		}	
		else
		{
			gridParent.GetComponent<EmailGridCreator>().HideAllGrid();
			
		}
		return success;
	}

    public void onClose()
    {
        ShowPanel(false, false, 0);
        PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, true, false, -1, false);
    }
	
	public void OnClose()
	{
        onClose();
		
	}
}
