/*
 * Fills one task reward cell from a TaskAwardData. The award type chooses which of three icon
 * sprites is active and sets the icon sprite name. For coin and diamond rewards, the count's color
 * and the background depend on whether the cell's grandparent object is named with
 * "AdventureModeContent". The count text can carry a pet bonus stored in PlayerPrefs.
 * ClearGridData blanks and disables the icon and count so the cell can be reused.
 */
using Assets.Scripts.Config;
using System;
using UnityEngine;

/// <summary>
/// 任务奖励格子 
/// </summary>
class TaskAwardGrid : BaseGrid
{
    public const string CLASS_NAME = "TaskAwardGrid";
    public UISprite icon;
    public UISprite icon1;
    public UISprite icon2;
    public GameObject bg;
    public UILabel num;

    Color PreColor;
    public override void Awake()
    {
        base.Awake();
        // num must be assigned before Awake. Its original color is cached so the black override
        // can later be undone.
        PreColor = num.color;
    }
    public override void SetGridData(object gridData)
    {
        if (gridData == null)
        {
            Log.Error("TaskAwardGrid-> SetGridData Failed,For The Reason gridData null!");
            return;
        }
        // gridData must be a TaskAwardData, or this cast throws.
        TaskDefine.TaskAwardData taskAwardData = (TaskDefine.TaskAwardData)gridData;
        //icon
        if (icon != null)
        {
            string iconName = string.Empty;
            if (taskAwardData.awardType == TaskDefine.TaskAward.Coin)
            {
                iconName = "common_icon_coin";
                icon1.gameObject.SetActive(true);
                icon.gameObject.SetActive(false);
                icon2.gameObject.SetActive(false);
                // For coin rewards the color and background are only changed when bg is assigned.
                // The diamond branch below changes the color even without bg.
                if (bg != null)
                {
                    // The cell must have a parent and a grandparent, or this throws.
                    if (transform.parent.parent.name.Contains("AdventureModeContent"))
                    {
                        num.color = Color.black;
                        if (bg != null)
                        {
                            bg.SetActive(true);
                        }
                    }
                    else
                    {
                        num.color = PreColor;
                        if (bg != null)
                        {
                            bg.SetActive(false);
                        }
                    }
                }

            }
            else if (taskAwardData.awardType == TaskDefine.TaskAward.Heart)
            {
                iconName = "common_icon_energy";
                icon1.gameObject.SetActive(false);
                icon.gameObject.SetActive(true);
                icon2.gameObject.SetActive(false);
                num.color = PreColor;
                if (bg != null)
                {
                    bg.SetActive(false);
                }
            }
            else if (taskAwardData.awardType == TaskDefine.TaskAward.RMB)
            {
                iconName = "common_icon_diamond";
                icon1.gameObject.SetActive(false);
                icon.gameObject.SetActive(false);
                icon2.gameObject.SetActive(true);
                if (transform.parent.parent.name.Contains("AdventureModeContent"))
                {
                    num.color = Color.black;
                    if (bg != null)
                    {
                        bg.SetActive(true);
                    }
                }
                else
                {
                    num.color = PreColor;
                    if (bg != null)
                    {
                        bg.SetActive(false);
                    }
                }
            }
            else if (taskAwardData.awardType == TaskDefine.TaskAward.Prop)
            {
                // Prop rewards leave the count color and background as the previous data set them,
                // which matters when a cell is reused.
                ItemConfig itemConfig = ConfigManager.GetItemConfig(taskAwardData.id);
                if (itemConfig != null)
                {
                    iconName = itemConfig.iconName;
                }
                icon1.gameObject.SetActive(false);
                icon.gameObject.SetActive(true);
                icon2.gameObject.SetActive(false);
            }
            // The name is only applied to icon, and only while it is active. Coin and diamond
            // rewards activate icon1 or icon2 instead, so those keep their own sprites.
            if (!string.IsNullOrEmpty(iconName))
            {
                if (!icon.enabled)
                {
                    icon.enabled = true;
                }
                if (icon.gameObject.activeSelf )
                {
                    icon.spriteName = iconName;
                }
            }
        }
        //num
        if (num != null && taskAwardData.num != 0)
        {
            if (!num.enabled)
            {
                num.enabled = true;
            }
            if (!num.gameObject.activeSelf)
            {
                num.gameObject.SetActive(true);
            }

            // The bonus is appended for every award type, not only coins. For example, num 50 with
            // a stored bonus of 10 shows "x50+10".
            int petRewardCoin = PlayerPrefs.GetInt("PetRewardCoin", 0);

            if (petRewardCoin != 0)
            {
                num.text = "x" + taskAwardData.num + "+" + petRewardCoin;
            }
            else
            {
                num.text = "x" + taskAwardData.num;
            }
        }
    }
    /// <summary>
    /// 清除数据
    /// </summary>
    public override void ClearGridData()
    {
        base.ClearGridData();
        //icon
        if (icon != null)
        {
            // Only the main icon and count are reset. icon1, icon2 and bg keep their active state
            // and the count keeps its color.
            if (icon.enabled)
            {
                icon.spriteName = string.Empty;
                icon.enabled = false;
            }
        }
        //num
        if (num != null)
        {
            if (num.enabled)
            {
                num.text = string.Empty;
                num.enabled = false;
            }
        }

    }
}
