/*
 * Fills the coin shop list from `ConfigManager.GetCoinShopConfigList` in list order. Existing
 * grids are reused by index, and further entries get new grids cloned from `templatePrefab` and
 * registered with `AddGrid`. Every grid used is activated, renamed to its config id and filled
 * through `CoinShopGrid.SetGridData`. The grid layout and scroll position are then refreshed.
 */
using System.Collections.Generic;
using Assets.Scripts.Config;
using UnityEngine;

internal class CoinShopGridCreator : BaseGridCreator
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
        List<CurrencyShopCoinConfig> cfgList = ConfigManager.GetCoinShopConfigList();
        foreach (CurrencyShopCoinConfig item in cfgList)
        {
            GameObject gridObj = null;
            // The first `curGridCount` configs reuse the existing grids in order; only the rest
            // create new objects.
            if (curGridCount > 0 && curGridIndex < curGridCount)
            {
                gridObj = curList[curGridIndex].gameObject;
                curGridIndex++;
            }
            else
            {
                gridObj = NGUITools.AddChild(gameObject, templatePrefab);
                AddGrid(gridObj.GetComponent<CoinShopGrid>());
            }
            gridObj.SetActive(true);
            gridObj.name = item.id + string.Empty;
            // set grid data
            gridObj.GetComponent<CoinShopGrid>().SetGridData(item);
        }
        // `UIGrid` lays the entries out again on its next update, and the scroll view returns to
        // its start.
        gameObject.GetComponent<UIGrid>().repositionNow = true;
        gameObject.GetComponent<UIScrollView>().ResetPosition();
    }


    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
