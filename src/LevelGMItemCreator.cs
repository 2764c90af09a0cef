/*
 * Keeps an editable list of item rows under a UIGrid. New rows are spawned from the template, the
 * last row is the one removed, and getCollectionList gathers every row that has been filled in.
 * Start caches the UIGrid, and AddOneItem uses it to reposition, so Start must run first.
 */
using UnityEngine;
using System.Collections.Generic;

class LevelGMItemCreator : BaseGridCreator
{
    public int SectionID;
    private UIGrid gridTran;
    public override void Start()
    {
        gridTran = GetComponent<UIGrid>();
        base.Start();
    }

    public override void CreateGrids()
    {
        base.CreateGrids();
    }

    public void AddOneItem()
    {
        LevelGMItemGrid grid = NGUITools.AddChild(gameObject, templatePrefab).GetComponent<LevelGMItemGrid>();
        AddGrid(grid);
        gridTran.Reposition();
    }

    public void RemoveOneItem()
    {
        // Destroy is deferred to the end of the frame, so the same last entry is still valid when
        // it is passed to RemoveGrid.
        GameObject.Destroy(mBaseGridList[mBaseGridList.Count - 1].gameObject);
        RemoveGrid(mBaseGridList[mBaseGridList.Count - 1]);
    }

    public List<Collection> getCollectionList()
    {
        // Stays null until some row yields an entry, so when no rows are filled in the caller gets
        // null, not an empty list.
        List<Collection> ret = null;
        foreach (var reward in mBaseGridList)
        {
            Collection item = ((LevelGMItemGrid)reward).getCollection();
            if (item != null)
            {
                if (ret == null)
                {
                    ret = new List<Collection>();
                }
                ret.Add(item);
            }
        }
        return ret;
    }
}
