/*
 * Builds the level map with one LevelGrid for each level in LevelManager.LevelDic. Existing grid
 * objects are reused by index before new ones are spawned from the template, and any surplus old
 * grids are hidden. Alternate rows get the two rope layouts, and the first level not passed is
 * drawn as the current level. Grids are indexed by level id so UpdateLevelInfo can refresh just
 * one later.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

class LevelGridCreator : BaseGridCreator
{
    /// <summary>
    /// Keyed by LocalData.id and rebuilt on each CreateGrids. Dictionary.Add throws if two levels
    /// share an id.
    /// </summary>
    private Dictionary<int, LevelGrid> activeGridDic = new Dictionary<int, LevelGrid>(); 
    /// <summary>
    /// base hierachy is:
    /// ContentList(UILable) 
    ///-----LevelGrid_#####(LevelGrid)
    /// </summary>
    public override void CreateGrids()
    {
        base.CreateGrids();
        List<Level> levelList = TSingleton<LevelManager>.Instance.LevelDic.Values.ToList();
        bool changeBgFlag = true;
        activeGridDic.Clear();
        if (levelList != null && levelList.Count > 0)
        {
            // Counts down as old grids are reused; what is left after the loop is the number of
            // surplus grids. For example, 10 old grids and 7 levels leave 3, at indices 7 to 9, to
            // be hidden below.
            int oldLevelCount = this.GetList().Count;
            for (int i = 0; i < levelList.Count; ++i)
            {
                BaseGrid grid = null;
                if(oldLevelCount > 0)
                {
                    grid = this.GetList()[i];
                    --oldLevelCount;
                }else{
                    GameObject obj = NGUITools.AddChild(gameObject, templatePrefab);
                    grid = obj.GetComponent<LevelGrid>();
                }
                if (grid != null)
                {
                    GameObject gridGo = grid.gameObject;
                    gridGo.name = "LevelGrid" + i;
                    if(!gridGo.activeSelf)
                    {
                        gridGo.SetActive(true);
                    }
                    LevelGrid levelGrid = (LevelGrid)grid;
				    Level level = levelList[i];
                    // Even indices get the lengthened-rope layout and odd ones the normal layout,
                    // which alternates the board heights.
                    levelGrid.SetPerformce(i % 2 == 0 ? false : true);
                    levelGrid.SetGridData(levelList[i]);
                    // Applied after SetGridData so it overrides the unpassed look. Clearing the
                    // flag limits this to the first unpassed level in dictionary order.
                    if (changeBgFlag && !level.Pass)
                    {
                        levelGrid.SetPassLevel(true, true);
                        changeBgFlag = false;
                    }
                    this.AddGrid(grid);
                    activeGridDic.Add(levelList[i].LocalData.id,levelGrid);
                }
            }
            if(oldLevelCount > 0)
            {
                BaseGrid grid = null;
                for(int i = levelList.Count;i < levelList.Count + oldLevelCount;++i)
                {
                    grid = this.GetList()[i];
                    if(grid != null && grid.gameObject.activeSelf)
                    {
                        grid.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    public void UpdateLevelInfo(Level level)
    {
        if(level != null && activeGridDic.ContainsKey(level.LocalData.id))
        {
            activeGridDic[level.LocalData.id].UpdateGridInfo(level);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        activeGridDic.Clear();
    }
}
