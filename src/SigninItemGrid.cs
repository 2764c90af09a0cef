/*
 * Shows one day of the seven-day sign-in reward: day label, item icon and count, and markers for
 * today, already signed days and the doubled last day. SetGridData clears the base data and resets
 * every marker and the background. It then turns on the markers that apply by comparing the config
 * id with the manager's current sign-in day.
 */
using UnityEngine;
using Assets.Scripts.Config;

class SigninItemGrid : BaseGrid {
    public GameObject doubleSign;
    public GameObject curSign;
    public GameObject getSign;
    public UISprite bg;
    public UISprite icon;
    public UILabel num;
    public UILabel days;
    SigninRewardConfig signinconfig;
    ItemConfig itemConfig;
    public override void SetGridData(object data)
    {
        base.ClearGridData();
        Reset();
        signinconfig = data as SigninRewardConfig;

        itemConfig = ConfigManager.GetItemConfig(signinconfig.itemid);

        // The day number is put into the localized "SigninDay" format string.
        days.text = string.Format(Localization.Get("SigninDay"), signinconfig.id);
        icon.spriteName = "propicon_" + itemConfig.iconName;
        num.text = "X" + signinconfig.itemnum.ToString();

        // Today's entry gets the current marker and the highlighted background, earlier days get
        // the collected marker, and later days keep the reset state.
        if (signinconfig.id == TSingleton<SigninRewardManager>.Instance.curSigninDay)//当前那天
        {
            curSign.SetActive(true);
            bg.spriteName = "signin_iteminfo_bg";
        }
        else if (signinconfig.id < TSingleton<SigninRewardManager>.Instance.curSigninDay)//已签那天
        {
            getSign.SetActive(true);
        }

        // Day 7 also shows the double marker, whatever its signed state.
        if (signinconfig.id == 7)
        {
            doubleSign.SetActive(true);
        }
    }

    private void Reset()
    {
        doubleSign.SetActive(false);
        curSign.SetActive(false);
        getSign.SetActive(false);

        bg.spriteName = "signin_iteminfo_bg2";

    }

}
