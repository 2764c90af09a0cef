/*
 * Lets the player enter a nickname: ShowPanel prefills the name input from the stored NickName
 * record and keeps its label, and OnCreatRole reads that label, rejects empty or filtered names
 * with a dialog, then saves the name, hides the panel and copies it into the settings panel's
 * player name.
 */
using UnityEngine;
using Assets.Scripts.Record;
public class CreateRolePanel : PanelBase
{

	private UILabel nameLabel;
	
	public static CreateRolePanel Instance = null;
	public override void Awake()
	{
		base.Awake ();
		Instance = this;
	}
	
	public override bool ShowPanel(bool canVisible = true,bool isPlayTween=false,int tweengroup=0)
	{
		bool success = base.ShowPanel(canVisible,isPlayTween,tweengroup);
		if(canVisible && success)
		{
			// nameLabel is only assigned here, so OnCreatRole depends on the panel having been
			// shown first.
			UIInput input = transform.Find("Anchor_Center/CreateRole/" + "RoleName").GetComponent<UIInput>();
			string defaultText = PropRecord.GetString("NickName", string.Empty);
			input.defaultText = defaultText;
			input.value = defaultText;
			nameLabel = input.label;
			nameLabel.text = defaultText;
		}
		return success;
	}
	
	#region Event Handlers

	public override void OnDestroy()
	{
		
		base.OnDestroy();
		Instance = null;
	}

	public void OnCreatRole()
	{ 
		string name = nameLabel.text;
		// Empty names and names failing the sensitive-word check each get their own dialog and
		// leave the stored name unchanged.
		if(name != string.Empty) 
        {
            if (SensitiveWordControl.self.isNameOk(name))
            {
			    PropRecord.SetString("NickName", name);
			    ShowPanel(false);
			    SystemSettingsPanel.Instance.playerName.text = name;
            }
            else
            {
                NotifyPanel.Instance.ShowDialog(
                    "昵称不合法，请重新输入！",
                    false, null, null);
            }
        }
        else
        {
            NotifyPanel.Instance.ShowDialog(
                "玩家昵称不能为空",
                false, null, null);
        }
	}
	
	public void OnGoBack()
	{
		ShowPanel(false);
	}
	
	public void OnClose()
	{
		OnGoBack();
	}
	#endregion
}
