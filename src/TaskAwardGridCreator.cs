/*
 * Creates one reward cell per TaskAwardData under this object. Existing grids from GetList are
 * reused first, then further cells are instantiated from templatePrefab, and each cell is filled
 * and registered with AddGrid.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Config;

/// <summary>
/// 任务奖励格子创造者
/// </summary>
class TaskAwardGridCreator : BaseGridCreator
{
    List<TaskDefine.TaskAwardData> taskAwardList;
    public void CreateGrids(List<TaskDefine.TaskAwardData> taskAwardList)
    {
        // The list is kept so the parameterless CreateGrids, including calls from the base class,
        // can rebuild from it.
        this.taskAwardList = taskAwardList;
        CreateGrids();
    }
    public override void CreateGrids()
    {
        base.CreateGrids();
        if (taskAwardList != null)
        {
            int unuseGridCount = GetList().Count;
            if (taskAwardList != null && taskAwardList.Count > 0)
            {
                foreach (TaskDefine.TaskAwardData taskAwardData in taskAwardList)
                {
                    BaseGrid grid = null;
                    if (unuseGridCount > 0)
                    {

                        // Reused grids are taken from the end backwards. With 3 existing grids and
                        // 5 awards, awards go to indices 2, 1 and 0, and two new cells are then
                        // created.
                        grid = GetList()[--unuseGridCount];
                    }
                    else
                    {
                        GameObject taskAwardGrid = NGUITools.AddChild(gameObject, templatePrefab);
                        // A template without a TaskAwardGrid gives null, and that award is
                        // skipped.
                        grid = taskAwardGrid.GetComponent<TaskAwardGrid>();
                    }
                    if (grid != null)
                    {
                        if (!grid.gameObject.activeSelf)
                        {
                            grid.gameObject.SetActive(true);
                        }
                        grid.SetGridData(taskAwardData);
                        AddGrid(grid);
                    }
                }
            }
        }
    }
}
