/*
 * Renders one row of a ranking list: rank badge or number, character and pet heads with levels,
 * gender, nickname and a score for the mission type. SetGridData maps the role id to a usable
 * character config and, when the entry's rank is 0, fills the row from saved local records. It
 * then calls SetGridPerformance, which highlights the row for the main player's current entry and
 * shows only the score object that matches the mission type. SetNSGridData switches the row to the
 * NS layout by hiding the normal child object.
 */
using UnityEngine;
using Assets.Scripts.Ranking;
using Assets.Scripts.Config;
using Assets.Scripts.Character;
using Assets.Scripts.PlayerComponent._Util;
using Assets.Scripts.Record;
class RankGrid : BaseGrid
{
    /// <summary>
    /// These are NGUI color markup prefixes put in front of label text: SELECTED_COLOR for
    /// highlighted rows and NORMAL_COLOR otherwise.
    /// </summary>
    public const string NORMAL_COLOR = "[7A411B]";
    public const string SELECTED_COLOR = "[25466e]";

    public static RankGrid HighLightGrid = null;
    protected ulong playerID;
    protected GameObject roleDetailPanelPrefab;
    protected GameObject panelParent;

    public UISprite mRankIcon;
    public UILabel mRankNo;
    public UISprite mAvatar;
    public UISprite mGender;
    public UILabel mNickName;
    public GameObject ScoreGardenOBJ;
    public GameObject ScoreAdventureOBJ;
    public GameObject ScoreFightOBJ;
    public UISprite mBackground;
    // 自己角色头像
    public UISprite mCharacterAvatar;
    public UILabel mCharacterLevel;
    // 宠物头像
    public UISprite mPetAvatar;
    public UILabel mPetLevel;

    public UISprite mZan;
    public UILabel mRank;


    public void SetNSGridData()
    {
        this.transform.FindChild("GameObject/Grid").gameObject.SetActive(false);

        GameObject nsObj = this.transform.FindChild("GameObject/NS").gameObject;
        nsObj.SetActive(true);

    }

    public override void SetGridData(object gridData)
    {
        RankInfo rankInfo = (RankInfo)gridData;
        this.playerID = rankInfo.info.uin;
        bool isPlayer = false;

        // The row is highlighted only when the uin is the main player's and the entry is also
        // marked as the current player.
        if (rankInfo.info.uin == EntityManager.Instance.MainPlayerID && rankInfo.info.curPlayer)
            isPlayer = true;
        mNickName.text = rankInfo.info.name;

        //自己
        if (rankInfo.rank == 0)
        {
            // For rank 0, role, level, pet and pet level come from local saved records and
            // overwrite the fields of the rankInfo passed in.
            rankInfo.info.roleId = PropRecord.getPropCount("Avatar");
            rankInfo.info.level = PropRecord.getRoleLevel(rankInfo.info.roleId);
            rankInfo.info.petid = PropRecord.getPropCount("Pet");
            rankInfo.info.petlevel = PropRecord.getPetLevel(rankInfo.info.petid);
        }

        CharacterConfig skinConfig = ConfigManager.GetCharacterConfig(rankInfo.info.roleId);
        // Role ids below 10 are offset by 1000, and 0 is first changed to 1. So 0 and 1 both look
        // up 1001, and 3 looks up 1003.
        if (rankInfo.info.roleId < 10)
        {
            if (rankInfo.info.roleId == 0)
            {
                rankInfo.info.roleId = 1;
            }

            skinConfig = ConfigManager.GetCharacterConfig(rankInfo.info.roleId + 1000);
        }

        // Any id without a config falls back to 1002; if that config is also missing, reading
        // head_normal below throws.
        if (skinConfig == null)
        {
            rankInfo.info.roleId = 1002;
            skinConfig = ConfigManager.GetCharacterConfig(rankInfo.info.roleId);
        }

        PetConfig petConfig = ConfigManager.getPetConfig(rankInfo.info.petid);

        mCharacterAvatar.spriteName = skinConfig.head_normal;
        mCharacterLevel.text = "lv." + rankInfo.info.level;

        // 宠物头像等级信息
        if (petConfig != null)
        {
            mPetAvatar.spriteName = petConfig.headpic;
            mPetLevel.text = "lv." + rankInfo.info.petlevel;
            // The pet group, two levels above the pet level label, is shown only when a pet config
            // exists and hidden otherwise. The activeSelf checks skip SetActive calls that would
            // change nothing.
            if(!mPetLevel.transform.parent.parent.gameObject.activeSelf)
            {
                mPetLevel.transform.parent.parent.gameObject.SetActive(true);
            }
        }
        else
        {
            if (mPetLevel.transform.parent.parent.gameObject.activeSelf)
                mPetLevel.transform.parent.parent.gameObject.SetActive(false);
        }
        // Gender 0 selects the male sprite; any other value selects the female sprite.
        if (rankInfo.info.gender == 0)
        {
            mGender.spriteName = "mainmenu_btn_male";
        }
        else
        {
            mGender.spriteName = "mainmenu_btn_female";
        }

        // Other players ranked 3 or lower get an icon named "mainmenu_no" plus the rank, so rank 2
        // gives "mainmenu_no2"; a rank of 0 or less also takes this branch.
        if (rankInfo.rank <= 3 && !rankInfo.info.curPlayer)
        {
            mRankNo.gameObject.SetActive(false);
            mRankIcon.gameObject.SetActive(true);
            mRankIcon.GetComponent<UISprite>().spriteName = "mainmenu_no" + rankInfo.rank;
            mRankIcon.MakePixelPerfect();

            if (mRank.transform.parent.gameObject.activeSelf)
            {
                mRank.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            mRankIcon.gameObject.SetActive(false);
            mRankNo.gameObject.SetActive(true);
            // For the current player's own entry, the left number is blanked and the rank appears
            // in mRank, whose parent is shown. For everyone else, mRank's parent is hidden.
            mRankNo.GetComponent<UILabel>().text = rankInfo.info.curPlayer ? string.Empty : rankInfo.rank + string.Empty;
            if (rankInfo.info.curPlayer)
            {
                if (!mRank.transform.parent.gameObject.activeSelf)
                {
                    mRank.transform.parent.gameObject.SetActive(true);
                }
                mRank.text = rankInfo.rank + string.Empty;
            }
            else
            {
                if (mRank.transform.parent.gameObject.activeSelf)
                {
                    mRank.transform.parent.gameObject.SetActive(false);
                }
            }
        }

        // All three score objects are hidden before SetGridPerformance shows the one for the
        // entry's type, so a reused row does not keep the score of a previous type.
        ScoreAdventureOBJ.SetActive(false);
        ScoreFightOBJ.SetActive(false);
        ScoreGardenOBJ.SetActive(false);
        SetGridPerformance(isPlayer?true:false, rankInfo);
    }

    public override void OnClick()
    {
        base.OnClick();
    }

    public override void ClearGridData()
    {
        base.ClearGridData();
    }

    public override void SetHighLight(bool isHighLight)
    {
        base.SetHighLight(isHighLight);
    }

    public void SetGridPerformance(bool isHighLight, RankInfo info)
    {
        SetHighLight(isHighLight);
        if (mNickName != null)
        {
            // The color prefix follows the highlight flag. When the nested info's rank is 0, the
            // name is replaced by the saved local nickname.
            mNickName.text = (isHighLight ? SELECTED_COLOR : NORMAL_COLOR) + info.info.name;
            if (info.info.rank == 0)
                mNickName.text = (isHighLight ? SELECTED_COLOR : NORMAL_COLOR) + PropRecord.GetString("NickName", string.Empty);
        }

        // Only the endless-type score gets a color prefix; NS and traditional scores are plain
        // numbers, and any other type shows no score.
        switch (info.type)
        {
            case MissionType.ENDLESS_TYPE:
                {
                    ScoreGardenOBJ.SetActive(true);
                    ScoreGardenOBJ.transform.FindChild("Score").gameObject.GetComponent<UILabel>().text = (isHighLight ? SELECTED_COLOR : NORMAL_COLOR) + info.info.scroe;
                }
                break;
            case MissionType.NS_TYPE:
                {
                    ScoreFightOBJ.SetActive(true);
                    ScoreFightOBJ.transform.FindChild("Score").GetComponent<UILabel>().text = info.info.scroe + string.Empty;
                }
                break;
            case MissionType.TRADITIONAL_TYPE:
                {
                    ScoreAdventureOBJ.SetActive(true);
                    ScoreAdventureOBJ.transform.FindChild("Score").GetComponent<UILabel>().text = info.info.scroe + string.Empty;
                }
                break;
        }
    }

    public void ShowRoleDetailInformation()
    {
    }

    public void OnEnergySendClicked()
    {
    }

}
