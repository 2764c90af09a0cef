/*
 * Shows one level goal as an item icon from ItemConfig and a current/target count. The count uses
 * one color tag until the target is reached and another from then on, and it plays a scale pulse
 * whenever a nonzero count is set. The goal data is kept in taskGoalData so later calls to
 * UpdatTaskGoalNum can compare against the target.
 */
using Assets.Scripts.Config;
using UnityEngine;

class TaskGoalGrid : BaseGrid
{
    public UISprite mBackgroundSprite;
    public UISprite mForegroundSprite;
    public UILabel mNumLab;

    public TaskDefine.TaskGoalData taskGoalData;

    public override void SetGridData(object gridData)
    {
        base.SetGridData(gridData);

        //数据无效 直接返回
        if (gridData == null)
        {
            return;
        }
        TaskDefine.TaskGoalData taskGoalData = (TaskDefine.TaskGoalData)gridData;
        // The data must be stored before UpdatTaskGoalNum(0), because that method reads the target
        // from this field.
        this.taskGoalData = taskGoalData;
        //前景
        if (mForegroundSprite != null)
        {
            if (!mForegroundSprite.enabled)
            {
                mForegroundSprite.enabled = true;
            }
            ItemConfig mainConfig = ConfigManager.GetItemConfig(taskGoalData.id);
            if (mainConfig != null)
            {
                mForegroundSprite.spriteName = mainConfig.iconName;
                mForegroundSprite.MakePixelPerfect();
            }
        }
        // Starts the display at 0/target, with no pulse.
        UpdatTaskGoalNum(0);
        if (taskGoalData.goalType == TaskDefine.TaskGoalType.Distance || taskGoalData.goalType == TaskDefine.TaskGoalType.Score)
        {
            // Distance and Score goals are still filled in but hidden.
            gameObject.SetActive(false);
        }
    }

    public override void ClearGridData()
    {
        base.ClearGridData();
        //前景
        if (mForegroundSprite != null)
        {
            if (mForegroundSprite.enabled)
                mForegroundSprite.enabled = false;
        }
        //数量
        if (mNumLab != null)
        {
            if (mNumLab.enabled)
            {
                mNumLab.text = string.Empty;
                mNumLab.enabled = false;
            }
        }
    }

    /// <summary>
    /// 设置是否高亮
    /// </summary>
    /// <param name="isHighLight"></param>
    public override void SetHighLight(bool isHighLight)
    {
        base.SetHighLight(isHighLight);
    }


    /// <summary>
    /// SetGridData must have stored taskGoalData first. This also re-enables the label that
    /// ClearGridData disabled.
    /// </summary>
    public void UpdatTaskGoalNum(int num)
    {
        if (mNumLab != null)
        {
            if (!mNumLab.enabled)
            {
                mNumLab.enabled = true;
            }
            string str = "[f99428]";

            // With a target of 10, a count of 4 gives the first tag and "4/10". Any count of 10 or
            // more switches to the second tag.
            if (num >= taskGoalData.num)
            {
                str = "[95d232]";
            }
            mNumLab.text = str + num + "/" + taskGoalData.num;

            if (num != 0)
            {
                TweenScale tw = this.gameObject.GetComponent<TweenScale>();
                if (tw != null)
                {
                    // Rewinding and enabling the tween replays the pulse on each nonzero update.
                    tw.ResetToBeginning();
                    tw.enabled = true;
                }
            }
        }
    }
}
