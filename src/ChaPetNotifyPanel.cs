/*
 * Shows a character or pet model with its localized description and name sprite, a cost made of a
 * coin or diamond icon and an amount, and confirm and cancel buttons. A caller first sets type and
 * id through DisPlayShare, then calls ShowDialog. ShowDialog shows the waiting panel, shows this
 * panel (which builds the model through InitWidgets), fills the cost from the message string and
 * stores the callbacks in static fields. Confirm runs its callback and closes only if the related
 * role or pet level is positive. Cancel closes first, then runs and clears its callback.
 */
using Assets.Scripts.Config;
using Assets.Scripts.Record;
using System;
using UnityEngine;

public class ChaPetNotifyPanel : PanelBase
{
    public const string CLASS_NAME = "ChaPetNotifyPanel";

    public delegate void ChaPetNotifyDelegate();

    #region ConfirmDelegates

    /// <summary>
    /// These callbacks are static, so one stored pair is shared by all instances. Each ShowDialog
    /// call replaces them.
    /// </summary>
    public static ChaPetNotifyDelegate OnCancelDelegate;
    public static ChaPetNotifyDelegate OnConfirmDelegate = null;

    #endregion

    public static ChaPetNotifyPanel Instance;

    //显示模型
    public Transform avatarContent;
    //描述
    public UILabel description;
    //货币类型
    public UISprite costType;
    //货币数量
    public UILabel costCount;
    //名字
    public UISprite name;
    
    //按钮位置
    public Transform btnContent;

    /// <summary>
    /// 0 or 2 selects a character and 1 or 3 a pet. Any other value leaves the model and text as
    /// they were.
    /// </summary>
    int type;
    int id;

    public GameObject mCanfirmBtn;
    public GameObject mCancelBtn;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }
    public override void Start()
    {
        base.Start();
    }
    /// <summary>
    /// This only stores the values. It must run before the panel is shown, because InitWidgets
    /// reads them at that point.
    /// </summary>
    public void DisPlayShare(int type, int id)
    {
        this.type = type;
        this.id = id;

    }
    /// <summary>
    /// 展示界面
    /// </summary>
    public void InitWidgets()
    {

        if (btnContent != null)
        {
            // Rewinding the button tween makes the buttons animate from their start position on
            // every showing.
            btnContent.GetComponent<TweenPosition>().ResetToBeginning();
        }
        if (type == 0||type==2)//角色
        {
            CharacterConfig config = ConfigManager.GetCharacterConfig(id);
            //Model   
            if (avatarContent != null)
            {
                // The config's avatarid string is parsed by name into a CharacterType member.
                // Enum.Parse throws if no member has that name.
                GameObject prefab = TSingleton<PrefabManager>.Instance.GetCharacterPrefab((PrefabManager.CharacterType)Enum.Parse(typeof(PrefabManager.CharacterType), config.avatarid));
                // Unity's Destroy is deferred, so the old models remain until the end of the frame
                // while the new one is added beside them.
                foreach (Transform child in avatarContent)
                {
                    //清空模型
                    Destroy(child.gameObject);
                }
                GameObject avatarInstance = NGUITools.AddChild(avatarContent.gameObject, prefab);
                avatarInstance.name = "Avatar";
                // The prefab's own scale is copied so the model keeps it, whatever scale the child
                // was given when it was added.
                avatarInstance.transform.localScale = prefab.transform.localScale;
                avatarInstance.transform.localPosition = Vector3.zero;
                // Characters are turned 90 degrees around y. Pets keep zero rotation, and their
                // Animation is searched for in child objects.
                avatarInstance.transform.localEulerAngles = new Vector3(0, 90, 0);
                avatarInstance.GetComponent<Animation>().Play("idle01");
                CoreUtility.setGameObject_layer(avatarInstance.transform, avatarInstance.layer);
                // The description and name are only refreshed when avatarContent is assigned,
                // because these checks sit inside that block.
                if (description != null)
                {
                    description.text = LocalTextController.GetLocalString(config.discribe);
                }
                if (name != null)
                {
                    // The sprite name comes from a localized string keyed by the character id, so
                    // the shown name image can differ per language.
                    name.spriteName = LocalTextController.GetLocalString("CharacterSprite_" + config.id);
                    name.MakePixelPerfect();
                }
            }

        }
        else if (type == 1 || type == 3)//宠物
        {
            PetConfig config = ConfigManager.getPetConfig(id);
            if (avatarContent != null)
            {
                GameObject prefab = TSingleton<PrefabManager>.Instance.GetPrefabPool(PrefabManager.PrefabType.Pet, config.id).prefabGo;
                foreach (Transform child in avatarContent)
                {
                    //清空模型
                    Destroy(child.gameObject);
                }
                GameObject avatarInstance = NGUITools.AddChild(avatarContent.gameObject, prefab);
                avatarInstance.name = "Avatar";
                avatarInstance.transform.localScale = prefab.transform.localScale;
                avatarInstance.transform.localPosition = Vector3.zero;
                avatarInstance.transform.localEulerAngles = Vector3.zero;
                avatarInstance.GetComponentInChildren<Animation>().Play("idle01");
                CoreUtility.setGameObject_layer(avatarInstance.transform, avatarInstance.layer);
                if (description != null)
                {
                    description.text = LocalTextController.GetLocalString(config.describe);
                }
                if (name != null)
                {
                    name.spriteName = LocalTextController.GetLocalString("PetSprite_" + config.id);
                    name.MakePixelPerfect();
                }
            }
        }
    }
    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool ret = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        // Widgets are rebuilt only when the panel is being shown and the base call reports
        // success.
        if (canVisible && ret)
        {
            InitWidgets();
        }
        return ret;
    }

    /// <summary>
    /// 弹出对话框
    /// </summary>
    /// <param name="errorCode">错误码</param>
    /// <param name="confirmDelegate"></param>
    /// <param name="cancelDelegate"></param>
    public void ShowDialog(int errorCode, bool needCancelBtn = true, ChaPetNotifyDelegate confirmDelegate = null,
        ChaPetNotifyDelegate cancelDelegate = null)
    {
        string message = GetErrorMessage(errorCode);
        // If there is no text for this code, nothing is shown and the stored callbacks are left
        // untouched.
        if (string.IsNullOrEmpty(message))
        {
            return;
        }
        ShowDialog(message, needCancelBtn, confirmDelegate, cancelDelegate);
    }
    /// <summary>
    /// 弹出对话框
    /// </summary>
    /// <param name="message">金币2000_1</param>
    /// <param name="confirmDelegate"></param>
    /// <param name="cancelDelegate"></param>
    public void ShowDialog(string message, bool needCancelBtn = true, ChaPetNotifyDelegate confirmDelegate = null,
        ChaPetNotifyDelegate cancelDelegate = null)
    {
        // The waiting panel and this panel are both shown before the message is checked. An empty
        // message therefore leaves this panel open with its previous cost and callbacks.
        PanelManager.Instance.ShowPanel<WaitingPanel>(PanelType.WaitingPanel);
        bool isShowedWaitingPanel = ShowPanel();
        if (string.IsNullOrEmpty(message))
        {
            return;
        }
        // The message must contain '_', or reading element 1 throws. For "金币_2000" the coin icon
        // and "2000" are shown. Any first part without 金币 gets the diamond icon.
        string[] massageArray = message.Split('_');
        if (costType != null)
        {
            costType.spriteName = massageArray[0].Contains("金币") ? "common_icon_coin" : "common_icon_diamond";
        }
        if (costCount != null)
        {
            costCount.text = massageArray[1];
        }

        // Both callbacks are cleared first, so handlers from an earlier dialog never carry over
        // when null is passed.
        OnConfirmDelegate = null;
        OnCancelDelegate = null;
        if (confirmDelegate != null)
        {
            OnConfirmDelegate = confirmDelegate;
        }
        if (cancelDelegate != null)
        {
            OnCancelDelegate = cancelDelegate;
        }

        if (mCancelBtn != null)
        {
            bool isActive = needCancelBtn ? true : false;
            if (mCancelBtn.activeSelf != isActive)
            {
                mCancelBtn.SetActive(isActive);
            }
        }
        // The confirm button is always made visible. Only the cancel button depends on
        // needCancelBtn.
        if (mCanfirmBtn != null)
        {
            if (!mCanfirmBtn.activeSelf)
            {
                mCanfirmBtn.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 根据错误码获取错误信息
    /// </summary>
    /// <param name="keyValue">错误码</param>
    /// <returns>错误信息</returns>
    public static string GetErrorMessage(int keyValue)
    {
        string errorMessage = string.Empty;
        // Text is returned only when a config exists for the code. Otherwise the failure is logged
        // and an empty string is returned, which makes the int overload of ShowDialog do nothing.
        ErrorCodeConfig errorCodeConfig = ConfigManager.GetErrorCodeConfig(keyValue);
        if (errorCodeConfig != null)
        {
            errorMessage = LocalTextController.GetLocalString("ErrorCode_" + keyValue);
            // Codes 133 and 134 use the DiamondNotice and CoinNotice keys instead of their
            // ErrorCode_ key.
            if (keyValue == 133)
            {
                errorMessage = LocalTextController.GetLocalString("DiamondNotice");
            }
            else if (keyValue == 134)
            {
                errorMessage = LocalTextController.GetLocalString("CoinNotice");
            }
        }
        else
        {
            Log.Error("Get Message Failed , Error Config is NULL ,Key = " + keyValue);
        }
        return errorMessage;
    }



    public void OnConfirmClicked()
    {
        if (OnConfirmDelegate != null)
        {
            // The confirm callback is not cleared, so it runs again on each later confirm until
            // the next ShowDialog.
            OnConfirmDelegate();
        }

        // Because && binds tighter than ||, this reads as (character type and role level > 0) or
        // (pet type and pet level > 0). When neither holds, the panel stays open after the
        // callback.
        if ((type == 0||type==2) && PropRecord.getRoleLevel(PropRecord.getPropCount("Avatar")) > 0 ||
           (type == 1 || type == 3) && PropRecord.getPetLevel(PropRecord.getPropCount("Pet")) > 0)
        {
            ShowPanel(false);
        }
    }
    public void OnCancelClicked()
    {
        // The panel is hidden before the callback runs. The callback is then cleared so it fires
        // at most once.
        ShowPanel(false);
        if (OnCancelDelegate != null)
        {
            OnCancelDelegate();
            OnCancelDelegate = null;
        }
    }
    public void OnClose()
    {
        // mCancelBtn must be assigned here, unlike in ShowDialog. A visible cancel button routes
        // closing to cancel, otherwise to confirm.
        if (mCancelBtn.activeSelf)
        {
            OnCancelClicked();
        }
        else
        {
            OnConfirmClicked();
        }
    }
}
