/*
 * Keeps the player's settings in one static SystemSettingData record, loads and saves it as XML,
 * and mirrors it on the settings panel. Each on/off switch is a pair of Background and Foreground
 * children: Background shows when the option is off, Foreground when it is on. The Change handlers
 * flip the switch images and the flag together, and GoBack writes the whole record to disk before
 * returning to the main menu. The music and sound flags are taken from PaymentSDK on every load
 * instead of from the saved file.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using UnityEngine;

/// <summary>
/// Written as one SystemSettingData element under Root; the field defaults here are what a first
/// launch writes to disk.
/// </summary>
public class SystemSettingData
{	
	public bool isPlayMusic = true;
	public bool isPlaySound = true;
	/// <summary>
	/// True puts the roll button in the left slot and jump in the right; false swaps them, see
	/// ChangeOperationModeUI.
	/// </summary>
	public bool isNormalOperation = true;//保存左右模式
	public bool isShowOperationBtn = true;	
	public bool isFluencyMode = false;
	public SystemSettingData()
	{
		
	}
}
public class SystemSettingsPanel : PanelBase
{
    public UILabel playerName;
    public UILabel gameid;

    public Transform musicOBJ;
    public Transform soundOBJ;
    public GameObject operationOBJ;
    public GameObject operationJump;
    public GameObject operationRoll;
    public Transform fluencyModeOBJ;
    public Transform showOperationBtnOBJ;
    public GameObject KefuObj;
    public GameObject moreGameObj;

    public static SystemSettingsPanel Instance = null;

    /// <summary>
    /// Static so LoadSystemOperationData can fill it before any panel exists, and so the values
    /// outlive the panel.
    /// </summary>
    public static SystemSettingData systemData = new SystemSettingData();

    //加载玩家选择的舒服设置操作选择和音乐音效是否打开
    public static void LoadSystemOperationData()
    {
        string filePach = string.Empty;
        // Editor runs keep the file beside the project assets, device builds under the persistent
        // data path, so the two use separate files.
        if (Application.isEditor)
        {
            filePach = Application.dataPath + "//SystemSetting.xml";
        }
        else
        {
            filePach = Application.persistentDataPath + "//SystemSetting.xml";
        }

		List<SystemSettingData> loadDataList = new List<SystemSettingData>();
		RecordXML.ReadFromXML(filePach, loadDataList, "Root", "SystemSettingData");
		// An empty list is treated as a first launch.
		if (loadDataList.Count <= 0)
        {		//if it is new setting
			SystemSettingData tempData = new SystemSettingData();
			// The file is written with the constructor defaults, so it records true for music and
			// sound until the next save.
			WriteSystemOpationData(tempData);
			tempData.isPlayMusic = PaymentSDK.Instance.isMusic();
			tempData.isPlaySound = PaymentSDK.Instance.isMusic();
			systemData = tempData;
        }
        else
        {		//already have setting, continue used
			// Only the first record is used; any further records are ignored.
			loadDataList[0].isPlayMusic = PaymentSDK.Instance.isMusic();
			loadDataList[0].isPlaySound = PaymentSDK.Instance.isMusic();
			systemData = loadDataList[0];
        }
        
    }

    //Save the optional options to the archive
    public static void WriteSystemOpationData(SystemSettingData data)
    {
        string filePach = string.Empty;
        if (Application.isEditor)
        {
            filePach = Application.dataPath + "//SystemSetting.xml";
        }
        else
        {
            filePach = Application.persistentDataPath + "//SystemSetting.xml";
        }

		// RecordXML takes a list, so the single record is wrapped in a one-element list; loading
		// reads it back at index 0.
		List<SystemSettingData> loadDataList = new List<SystemSettingData>();
        loadDataList.Add(data);
		RecordXML.WriteToXML(filePach, loadDataList, "Root", "SystemSettingData");
    }

    public override void Awake()
    {
        base.Awake();

        Instance = this;
        // The channel check runs once in Awake, so the Kefu button stays hidden for the whole life
        // of the panel on that channel.
        if (GameCenterSDK.Instance.getChannelID() == "1000000")
        {
            KefuObj.SetActive(false);
        }
		moreGameObj.SetActive(PaymentSDK.Instance.haveMoreGame());
    }

    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        if (canVisible)
        {
            // Hides the right part of the top bar while settings are open; GoBack shows
            // TopBarPanel again.
            TopBarPanel.Instance.ShowRightPart(false);
			gameid.text = "" + GameCenterSDK.Instance.UserID;
			playerName.text = Assets.Scripts.Record.PropRecord.GetString("NickName");

            // Every switch is set from the stored flags before the base ShowPanel call, so the
            // panel appears already in its correct state.
            if (!systemData.isPlayMusic)
            {
                musicOBJ.FindChild("Background").gameObject.SetActive(true);
                musicOBJ.FindChild("Foreground").gameObject.SetActive(false);
            }
            else
            {
                musicOBJ.FindChild("Background").gameObject.SetActive(false);
                musicOBJ.FindChild("Foreground").gameObject.SetActive(true);
            }
            if (!systemData.isPlaySound)
            {
                soundOBJ.FindChild("Background").gameObject.SetActive(true);
                soundOBJ.FindChild("Foreground").gameObject.SetActive(false);
            }
            else
            {
                soundOBJ.FindChild("Background").gameObject.SetActive(false);
                soundOBJ.FindChild("Foreground").gameObject.SetActive(true);
            }

            if (!systemData.isFluencyMode)
            {
                fluencyModeOBJ.FindChild("Background").gameObject.SetActive(true);
                fluencyModeOBJ.FindChild("Foreground").gameObject.SetActive(false);
            }
            else
            {
                fluencyModeOBJ.FindChild("Background").gameObject.SetActive(false);
                fluencyModeOBJ.FindChild("Foreground").gameObject.SetActive(true);
            }

            if (!systemData.isShowOperationBtn)
            {
                showOperationBtnOBJ.FindChild("Background").gameObject.SetActive(true);
                showOperationBtnOBJ.FindChild("Foreground").gameObject.SetActive(false);
            }
            else
            {
                showOperationBtnOBJ.FindChild("Background").gameObject.SetActive(false);
                showOperationBtnOBJ.FindChild("Foreground").gameObject.SetActive(true);
            }
            ChangeOperationModeUI(systemData.isNormalOperation);
        }

        return base.ShowPanel(canVisible, isPlayTween, tweengroup);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Instance = null;
    }

    public void OnClose()
    {
        GoBack();

        UnityEngine.Debug.Log("SystemClose!");
        
    }
    public void ChangeMusic() 
    {
        // The images follow the old value, so a music flag that is on shows Background before it
        // flips to false; AudioController then receives the new value.
        if (systemData.isPlayMusic)
        {
            musicOBJ.FindChild("Background").gameObject.SetActive(true);
            musicOBJ.FindChild("Foreground").gameObject.SetActive(false);
        }
        else
        {
            musicOBJ.FindChild("Background").gameObject.SetActive(false);
            musicOBJ.FindChild("Foreground").gameObject.SetActive(true);
        }
        systemData.isPlayMusic = !systemData.isPlayMusic;
        AudioController.Instance.MusicEnable = systemData.isPlayMusic;		
    }

    public void OnAbout()
    {
        PanelManager.Instance.ShowPanel<AboutPanel>(PanelType.AboutPanel, true);
    }
	public void OnHelp()
    {
        PanelManager.Instance.ShowPanel<HelpPanel>(PanelType.HelpPanel, true);
    }
    public void OnKefu()
    {
        GameCenterSDK.Instance.openKefu();
    }
	public void OnMoreGame()
	{
		PaymentSDK.Instance.startMoreGame();
	}
    public void ChangeSound()
    {
        if (systemData.isPlaySound)
        {
            soundOBJ.FindChild("Background").gameObject.SetActive(true);
            soundOBJ.FindChild("Foreground").gameObject.SetActive(false);
        }
        else
        {
            soundOBJ.FindChild("Background").gameObject.SetActive(false);
            soundOBJ.FindChild("Foreground").gameObject.SetActive(true);
        }
        // Same order as ChangeMusic: images from the old value, then the flip, then
        // AudioController gets the new value.
        systemData.isPlaySound = !systemData.isPlaySound;
        AudioController.Instance.SoundEnable = systemData.isPlaySound;
    }
    public void ChangeFluencyMode()
    {
        if (systemData.isFluencyMode)
        {
            fluencyModeOBJ.FindChild("Background").gameObject.SetActive(true);
            fluencyModeOBJ.FindChild("Foreground").gameObject.SetActive(false);
        }
        else
        {
            fluencyModeOBJ.FindChild("Background").gameObject.SetActive(false);
            fluencyModeOBJ.FindChild("Foreground").gameObject.SetActive(true);
        }
        // No other system is told of the change here; the new flag reaches disk when GoBack saves.
        systemData.isFluencyMode = !systemData.isFluencyMode;
    }

    public void ChangeOperationMode()
    {
        systemData.isNormalOperation = !systemData.isNormalOperation;
        ChangeOperationModeUI(systemData.isNormalOperation);        
    }

    public void ChangeOperationModeUI(bool normalOperate)
    {
        // The two x slots are fixed: normal mode puts roll at 59 and jump at 171, and the other
        // mode swaps them, so normalOperate false gives roll 171 and jump 59.
        float left = 59;
        float right = 171;
        // If either button reference is unset, neither button is moved.
        if (operationJump!= null && operationRoll != null) 
        {
            Vector3 roll = operationRoll.transform.localPosition;
            // Jump copies roll's position, so both buttons share roll's y and z and only x
            // differs.
            Vector3 jump = roll;
            roll.x = normalOperate ? left : right;
            jump.x = normalOperate ? right : left;
            operationRoll.transform.localPosition = roll;
            operationJump.transform.localPosition = jump;
        }
    }

    public void ChangeShowOperationBtn()
    {
        if (systemData.isShowOperationBtn)
        {
            showOperationBtnOBJ.FindChild("Background").gameObject.SetActive(true);
            showOperationBtnOBJ.FindChild("Foreground").gameObject.SetActive(false);
        }
        else
        {
            showOperationBtnOBJ.FindChild("Background").gameObject.SetActive(false);
            showOperationBtnOBJ.FindChild("Foreground").gameObject.SetActive(true);
        }
        // Like the other toggles, the images follow the old value and the flag flips afterwards.
        systemData.isShowOperationBtn = !systemData.isShowOperationBtn;
    }

    /// <summary>
    /// OnClose comes through here, so the settings are written to disk on every close even when
    /// nothing changed.
    /// </summary>
    public void GoBack()
    {
        //Save the Settings
        WriteSystemOpationData(systemData);
        //Close Current Panel
        ShowPanel(false);
        //Show Mainmenu Panel
        PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, true);
        PanelManager.Instance.ShowPanel<TopBarPanel>(PanelType.TopBarPanel, true);
    }

    public void OnLogout()
    {
		PaymentSDK.Instance.exitGame();
    }

    public void OnChangeNickName() 
    {
        PanelManager.Instance.ShowPanel<CreateRolePanel>(PanelType.CreatRolePanel, true);
    }

    public void Logout()
    {
        ShowPanel(false);
        
        PaymentSDK.Instance.exitGame();
        Application.Quit();
    }

    public void Tutorial()
    {
        ShowPanel(false);
        // The start guide runs only when a GuidePanel instance exists; otherwise the panel just
        // closes.
        if (GuidePanel.Instance != null)
            GuidePanel.Instance.ShowStartGuidePanel();
    }

    public void FeedbackInformation()
    {
    }

    public void AboutGame()
    {
        ShowPanel(false);
    }
}
