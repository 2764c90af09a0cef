/*
 * Rebuilds the goal cells for LevelManager's current section. LevelManager.TaskGoalGridList is
 * refilled with the filled cells, so goal counts can be updated through it. Existing grids are
 * reused in order and more are instantiated as needed. Surplus grids are deactivated.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Config;

/// <summary>
/// 任务目标格子创造者
/// </summary>
class TaskGoalCreator : BaseGridCreator
{
    public override void CreateGrids()
    {
        base.CreateGrids();
        List<TaskDefine.TaskGoalData> taskGoalDataList = TSingleton<LevelManager>.Instance.GetSectionLevelGoalData(TSingleton<LevelManager>.Instance.CurrentSection);
        // The shared list is cleared even when the section has no goals, and in that case it stays
        // empty.
        TSingleton<LevelManager>.Instance.TaskGoalGridList.Clear();
        if (taskGoalDataList != null && taskGoalDataList.Count > 0)
        {
            int unuseGridCount = GetList().Count;
            for (int i = 0; i < taskGoalDataList.Count; i++)
            {
                BaseGrid grid = null;
                if (unuseGridCount > 0)
                {
                    // Reuse runs forward by index, and unuseGridCount tracks how many existing
                    // grids are still unclaimed.
                    grid = GetList()[i];
                    unuseGridCount--;
                }
                else
                {
                    GameObject taskGoalGrid = NGUITools.AddChild(gameObject, templatePrefab);
                    grid = taskGoalGrid.GetComponent<TaskGoalGrid>();
                }

                if (grid != null)
                {
                    GameObject taskGoalGrid = grid.gameObject;
                    taskGoalGrid.name = "TaskGoalGrid" + i;
                    // New or reused cells are placed at y 500. Distance and Score goals deactivate
                    // themselves again inside SetGridData.
                    taskGoalGrid.transform.localPosition = Vector3.zero + Vector3.up * 500;
                    if (!taskGoalGrid.activeSelf)
                    {
                        taskGoalGrid.SetActive(true);
                    }
                    // Any reused grid that is not a TaskGoalGrid makes this cast throw.
                    TaskGoalGrid taskGoalGrid1 = (TaskGoalGrid)grid;
                    taskGoalGrid1.SetGridData(taskGoalDataList[i]);
                    TSingleton<LevelManager>.Instance.TaskGoalGridList.Add(taskGoalGrid1);
                    AddGrid(grid);
                }
            }
            //除了用到的还有多余的 就隐藏掉
            if (unuseGridCount > 0)
            {
                BaseGrid grid = null;
                // The leftover grids follow the ones just filled above.
                for (int i = 0; i < unuseGridCount; i++)
                {
                    // With 5 existing grids and 3 goals, unuseGridCount ends at 2, so indices 3
                    // and 4 are hidden.
                    grid = GetList()[taskGoalDataList.Count + i];
                    if (grid != null && grid.gameObject.activeSelf)
                    {
                        grid.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
