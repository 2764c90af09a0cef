/*
 * Shows the current daily task from TaskManager, with its description, level bar, progress and
 * award grid, and one button that either refreshes the task or collects its reward. ShowPanel
 * pulls the current task each time the panel opens and passes it to RefreshData. RefreshData picks
 * between the task view and a notice from whether a task exists and from TaskManager's left count,
 * which it shows out of 5, then sets the button through SetTaskRefreshBtnStatus. OnFreshTaskClick
 * sends TaskManager a finish or refresh-cost request depending on whether the task is complete.
 */
using UnityEngine;
using System;
using Assets.Scripts.Config;

class TaskPanel : PanelBase
{
    public GameObject TaskMainContent;
    public UILabel taskCount;
    public UILabel title;
    public UISprite level;
    public UISprite progress;
    public UILabel progressValue;
    public UITable taskAwardTable;
    public TaskAwardGridCreator awardGridCreator;

    /// <summary>
    /// Refresh或Finish按钮
    /// </summary> 
    public UISprite taskBtnSprite;
    public GameObject taskBtn;

    /// <summary>
    /// 当前日期所有日常任务完成通知节点
    /// </summary> 
    public UILabel dailyTaskCompleteNotice = null;

    public static TaskPanel Instance = null;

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
        bool temp = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        if ( canVisible )
        {
            TopBarPanel.Instance.ShowRightPart(false);

            // Request DailyTaskData from TaskManager
            RefreshData(TaskManager.Instance.GetCurrentDailyTask());
        }
        return canVisible;
    }

    public void RefreshData(Task dailyTask)
    {
        // Defaults are button visible, clickable and showing the refresh image; the branches below
        // only turn these off.
        bool isTaskRefreshable = true;
        bool isTaskEnable = true;
        bool isRefreshSprite = true;

        // 刷新获取任务请求状态
        TaskManager.Instance.WaitingRefreshCost = false;

        // The task view needs both a task and a left count of 5 or less; a count above 5 falls
        // through to the notice even when a task exists.
        if (dailyTask != null && TaskManager.Instance.GetLeftNum() <= 5)
        {
            // 1.打开对话框之前玩家已经拥有一个可做的日常任务
            if (!TaskMainContent.activeSelf)
            {
                TaskMainContent.SetActive(true);
            }
            if (dailyTaskCompleteNotice.gameObject.activeSelf)
            {
                dailyTaskCompleteNotice.gameObject.SetActive(false);
            }
            if (taskCount != null)
            {
                int leftNum = TaskManager.Instance.GetLeftNum();
                // Clamped so the label stays within 0 to 5, so a count of -1 shows (0/5).
                leftNum = Mathf.Clamp(leftNum, 0, 5);
                taskCount.text = "(" + leftNum + "/5)";
            }
            if (title != null)
            {
                title.text = LocalTextController.GetLocalString(dailyTask.LocalData.description);
            }
            if (level != null)
            {
                // taskLevel fills the bar in fifths: level 3 fills 0.6, and level 5 or higher
                // fills it completely.
                level.fillAmount = Mathf.Clamp01((dailyTask.LocalData.taskLevel) * 0.2f);
            }
            if (progress != null)
            {
                // A complete task shows a full bar and TargetCount/TargetCount, whatever the
                // collected count is.
                progress.fillAmount = dailyTask.IsComplete ?1.0f: Mathf.Clamp01(dailyTask.Progress);
            }
            if (progressValue != null)
            {
                progressValue.text = dailyTask.IsComplete ? dailyTask.TargetCount + "/" + dailyTask.TargetCount : dailyTask.CollectCount + "/" + dailyTask.TargetCount;
            }

            CreateAwardGrid(dailyTask);

            if (!dailyTask.IsComplete)
            {				
				// An unfinished task at the highest daily level keeps the button visible but turns
				// off its collider, so it cannot be refreshed.
				if (dailyTask.LocalData.taskLevel == TaskManager.Instance.GetMaxDailyTaskLevel())
				{
					isTaskRefreshable = false;
				}
            }
            else
            {
                // 任务按钮显示，按钮可以点击并且为Finish
                isRefreshSprite = false;
                // The sprite name comes from localized text, so each language can point to its own
                // button image.
                taskBtnSprite.spriteName = LocalTextController.GetLocalString("UI_task_collect");
                taskBtnSprite.MakePixelPerfect();
            }
        }
        else 
        {
            if (TaskMainContent.activeSelf)
            {
                TaskMainContent.SetActive(false);
            }
            if (!dailyTaskCompleteNotice.gameObject.activeSelf)
            {
                dailyTaskCompleteNotice.gameObject.SetActive(true);
            }
            // 2.如果当前日期今天所有日常任务都已经完成
            if (TaskManager.Instance.GetLeftNum() > 5)
            {
                dailyTaskCompleteNotice.text = LocalTextController.GetLocalString("DailyTaskComplteNoticeText");
                isTaskEnable = false;

                if (taskCount != null)
                {
                    taskCount.text = string.Empty;
                }
            }
            // 3.如果当前玩家没有日常任务也没有其他未完成的任务，则通知玩家在完成当前任务的升级条件之后，自动获得可以完成的任务
            else if (TaskManager.Instance.GetLeftNum() > 0)
            {
                // Reached for a left count of 1 to 5 with no task; a count of 0 or less leaves the
                // notice text as it was.
                dailyTaskCompleteNotice.text = LocalTextController.GetLocalString("GetDailyTaskFailedNoticeText");
            }
        }

        // A visible value of false returns early, so the other two flags then have no effect.
        SetTaskRefreshBtnStatus(isTaskEnable, isTaskRefreshable, isRefreshSprite);    
    }

    public void CreateAwardGrid(Task task)
    {
        if (awardGridCreator != null)
        {
            awardGridCreator.CreateGrids(task.LocalData.GetTaskAwardList());
            
            // UITable does not lay out newly created children by itself, so reposition after
            // creating the grids.
            if (taskAwardTable != null)
            {
                taskAwardTable.Reposition();
            }
        }
    }

    /// <summary>
    /// Hides the button and stops when visible is false; otherwise shows it, gives it the refresh
    /// image when changeSprite is true, and sets its collider to isEnable, which decides whether it
    /// can be clicked.
    /// </summary>
    public void SetTaskRefreshBtnStatus(bool visible, bool isEnable, bool changeSprite = true)
    {
        if (!visible)
        {
            taskBtn.gameObject.SetActive(false);
            return;
        }

        if (!taskBtn.gameObject.activeSelf)
        {
            taskBtn.gameObject.SetActive(true);
        }

        if (changeSprite)
        {
            taskBtnSprite.spriteName = LocalTextController.GetLocalString("UI_task_refresh");
            taskBtnSprite.MakePixelPerfect();
        }

        // The collider is written only when its state differs from isEnable.
        if (taskBtnSprite != null && taskBtnSprite.GetComponent<Collider>().enabled != isEnable)
        {
            taskBtnSprite.GetComponent<Collider>().enabled = isEnable;
        }
    }

    #region UIButton CallBack
    public void OnBackClicked()
    {
        // Asks PanelManager to create the main menu before this panel hides.
        PanelManager.Instance.createNextPanel(PanelType.MainMenuPanel);
        ShowPanel(false);
    }
    public void OnClose()
    {
        OnBackClicked();
    }
    #endregion

    public override void OnTweenFinished()
    {
        base.OnTweenFinished();
        if (tweenStatus == TweenState.TweenOut)
        {
            GetComponent<UIPanel>().alpha = 1.0f;  // need restore the alpha of panel,because tween finish and destroy self while widget have unzero alaph and will be shew in the next selectpanel
        }
    }

    public void OnFreshTaskClick()
    {
        // A complete task is finished and collected, an unfinished one starts a refresh-cost
        // request, and with no current task the click does nothing.
        var task = TaskManager.Instance.GetCurrentDailyTask();
        if (task != null)
        {
            if (task.IsComplete)
            {
                TaskManager.Instance.FinishCurrentDailyTask();
            }
            else
            {
                TaskManager.Instance.GetRefreshTaskCostRequest();
            }
        }
    }

    public void AnimTaskContent()
    {
        var tp = TaskMainContent.gameObject.GetComponent<TweenPosition>();
        // Rewinding before enabling makes the slide replay from its start on every call.
        tp.ResetToBeginning();
        tp.enabled = true;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        
        Instance = null;
    }
}
