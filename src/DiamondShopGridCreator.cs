/*
 * Fills the diamond shop list from `ConfigManager.getDiamondShopConfigList` in list order.
 * Existing grids are reused by index before new ones are cloned from `templatePrefab` and
 * registered with `AddGrid`. Each grid used is activated, renamed to its config id and filled
 * through `DiamondShopGrid.SetGridData`. The `UIGrid` layout and scroll view position are then
 * refreshed.
 */
using System.Collections.Generic;
using Assets.Scripts.Config;
using UnityEngine;

internal class DiamondShopGridCreator : BaseGridCreator
{
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	    
	}

    public override void CreateGrids()
    {
        base.CreateGrids();
        int curGridIndex = 0;
        List<BaseGrid> curList = GetList();
        int curGridCount = curList.Count;
        List<CurrencyShopConfig> cfgList = ConfigManager.getDiamondShopConfigList();
        foreach (CurrencyShopConfig item in cfgList)
        {
            GameObject gridObj = null;
            // The first `curGridCount` configs refill existing grids in order; later ones get new
            // objects.
            if (curGridCount > 0 && curGridIndex < curGridCount)
            {
                gridObj = curList[curGridIndex].gameObject;
                curGridIndex++;
            }
            else
            {
                gridObj = NGUITools.AddChild(gameObject, templatePrefab);
                AddGrid(gridObj.GetComponent<DiamondShopGrid>());
            }
            gridObj.SetActive(true);
            gridObj.name = item.id + string.Empty;
            // set grid data
            gridObj.GetComponent<DiamondShopGrid>().SetGridData(item);
        }
        // `UIGrid` re-lays the entries on its next update and the scroll view returns to its
        // start.
        gameObject.GetComponent<UIGrid>().repositionNow = true;
        gameObject.GetComponent<UIScrollView>().ResetPosition();
    }


    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
