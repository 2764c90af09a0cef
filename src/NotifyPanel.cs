/*
 * A shared pop-up dialog for error and info messages with a confirm button and an optional cancel
 * button. Callers pass a message or an error code plus optional callbacks; the callbacks are kept
 * in static fields and run when the matching button is clicked. Error codes become text through
 * the config table and localized strings. Because the callback fields are static, each new dialog
 * replaces the callbacks of the previous one.
 */
using System;

using UnityEngine;
using Assets.Scripts.Config;
//通用弹出对话框，用于显示警告信息和提示信息

public class NotifyPanel : PanelBase
{
    public delegate void NotifyDelegate();

    /// <summary>
    /// Static, so every caller shares one pending confirm callback; the latest dialog wins.
    /// </summary>
    public static NotifyDelegate OnConfirmDelegate = null;
    public static NotifyDelegate OnCancelDelegate;


    public static NotifyPanel Instance;
    public UILabel notifyMessage;
    public GameObject mCanfirmBtn;
    public GameObject mCancelBtn;

    public float confirmXPosition = 134;


    public override void Awake()
    {
        base.Awake();
        Instance = this;

    }

    public override void Start()
    {
        base.Start();

    }

    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {

        bool result = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        if (canVisible == true)
        {

        }

        return result;
    }



    //通过错误码直接弹出错误信息对话框
    public void ShowDialog(int errorCode, bool needCancelBtn = true, NotifyDelegate confirmDelegate = null, NotifyDelegate cancelDelegate = null)
    {
        // An unknown code yields an empty message, and then no dialog is shown.
        string message = GetErrorMessage(errorCode);
        if (String.IsNullOrEmpty(message))
        {
            return;
        }
        ShowDialog(message, needCancelBtn, confirmDelegate, cancelDelegate);

    }

    //弹出对话框，并可以指定取消和确认的时间处理，以便可以在各个模块中定制化使用对话框
    public void ShowDialog(string message, bool needCancelBtn = true, NotifyDelegate confirmDelegate = null, NotifyDelegate cancelDelegate = null)
    {

        // The waiting panel is hidden before the dialog appears.
        PanelManager.Instance.ShowPanel<WaitingPanel>(PanelType.WaitingPanel, false, false, -1, false);
        bool result = ShowPanel();
        // With an empty message the panel is still shown, but the text and callbacks from the
        // previous dialog are kept because the code returns before resetting them.
        if (String.IsNullOrEmpty(message))
        {
            return;
        }
        if (notifyMessage != null)
        {
            notifyMessage.text = message;
        }

        //设置确定和取消处理委托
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

        //设置需要显示确认还是取消按钮
        if (mCancelBtn != null)
        {
            var show = needCancelBtn == true ? true : false;
            // SetActive is called only when the state actually changes.
            if (mCancelBtn.activeSelf != show)
            {
                mCancelBtn.SetActive(show);
            }
        }

        if (mCanfirmBtn != null)
        {
            if (!mCanfirmBtn.activeSelf)
            {
                mCanfirmBtn.SetActive(true);
            }
            float posX = confirmXPosition;
            posX = 0;
            // The confirm button is placed at x 0, keeping its y and z.
            mCanfirmBtn.transform.localPosition = new Vector3(posX, mCanfirmBtn.transform.localPosition.y, mCanfirmBtn.transform.localPosition.z);
        }
    }

    public string MessageText
    {
        // Reads as an empty string when no label is assigned; writes are dropped in that case.
        get { return notifyMessage != null ? notifyMessage.text : String.Empty; }
        set
        {
            if (notifyMessage != null)
            {
                notifyMessage.text = value;
            }
        }
    }


    //弹出对话框，该对话框只有一个确认按钮
    public void ShowOnceAgainDialog(string message, NotifyDelegate confirmDelegate = null)
    {

        PanelManager.Instance.ShowPanel<WaitingPanel>(PanelType.WaitingPanel, false, false, -1, false);
        bool result = ShowPanel();
        if (String.IsNullOrEmpty(message))
        {
            return;
        }
        if (notifyMessage != null)
        {
            notifyMessage.text = message;
        }

        //设置确定和取消处理委托
        OnConfirmDelegate = null;

        OnCancelDelegate = null;
        if (confirmDelegate != null)
        {
            OnConfirmDelegate = confirmDelegate;
        }

        //设置需要显示确认还是取消按钮
        if (mCancelBtn != null && mCancelBtn.activeSelf)
        {
            // One-button variant: cancel is hidden and its callback cleared, so only confirm can
            // respond.
            mCancelBtn.SetActive(false);
        }

        if (mCanfirmBtn != null && mCanfirmBtn != null)
        {
            if (!mCanfirmBtn.activeSelf)
            {
                mCanfirmBtn.SetActive(true);
            }
            float posX = 0;
            mCanfirmBtn.transform.localPosition = new Vector3(posX, mCanfirmBtn.transform.localPosition.y, mCanfirmBtn.transform.localPosition.z);
        }
    }
    //通过错误码读取错误信息
    public static string GetErrorMessage(int keyValue)
    {
        String textValue = String.Empty;
        // Text is looked up only when the code has a config entry; otherwise an error is logged
        // and an empty string is returned.
        var errorCodeConfig = ConfigManager.GetErrorCodeConfig(keyValue);
        if (errorCodeConfig != null)
        {
            textValue = LocalTextController.GetLocalString("ErrorCode_" + keyValue);
            // Codes 133 and 134 use the "DiamondNotice" and "CoinNotice" strings instead of their
            // generic "ErrorCode_" text.
            if (keyValue == 133)
            {
                textValue = LocalTextController.GetLocalString("DiamondNotice"); //DiamondNotice=钻石不足,无法执行操作!
            }
            else if (keyValue == 134)
            {
                textValue = LocalTextController.GetLocalString("CoinNotice");
            }
        }
        else
        {
            Log.Error("Get Message Failed , Error Config is NULL ,Key = " + (int)keyValue);
        }

        return textValue;
    }


    //点击确认对话框
    public void OnConfirmClicked()
    {

        // The dialog hides before the callback runs, so a callback can open a new dialog. The
        // confirm callback is not cleared here and remains until the next dialog replaces it.
        ShowPanel(false);

        if (OnConfirmDelegate != null)
        {
            OnConfirmDelegate();
        }
    }

    //点击取消对话框
    public void OnCancelClicked()
    {
        // The cancel callback is cleared before it runs, so repeated cancel clicks fire it only
        // once.
        ShowPanel(false);
        if (OnCancelDelegate != null)
        {
            NotifyDelegate cancel = OnCancelDelegate; OnCancelDelegate = null;
            cancel();
        }
    }

    public void OnClose()
    {
        // Back action: with the cancel button visible it acts as cancel, otherwise as confirm.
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
