/*
 * Fills the energy shop from the `EnergyManager.shopConfig` dictionary in its enumeration order,
 * reusing existing grids by index before cloning `templatePrefab`. Each grid used is activated,
 * renamed and filled through `EnergyShopGrid.SetGridData`, then the layout and scroll position are
 * refreshed. A null or empty dictionary only logs a message, and the refresh is skipped.
 */
using System.Collections.Generic;
using Assets.Scripts.Config;
using Assets.Scripts.EnergyManager;
using UnityEngine;

internal class EnergyShopGridCreator : BaseGridCreator
{

    

    // Use this for initialization
    
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void CreateGrids()
    {
        base.CreateGrids();
        Dictionary<int, HPShopConfig> cfgs = TSingleton<EnergyManager>.Instance.shopConfig;
        
        
        // Returns before any grid is touched, so the previous entries and layout stay as they
        // were.
        if ( cfgs == null || cfgs.Count <= 0 )
        {
            Debug.Log("Hp shop config is null or count == 0");
            return;
        }

        int curGridIndex = 0;
        List<BaseGrid> curList = GetList();
        int curGridCount = curList.Count;
        foreach (var item in cfgs)
        {
            GameObject gridObj = null;
            if (curGridCount > 0 && curGridIndex < curGridCount)
            {
                gridObj = curList[curGridIndex].gameObject;
                curGridIndex++;
            }
            else
            {
                gridObj = NGUITools.AddChild(gameObject, templatePrefab);
                AddGrid(gridObj.GetComponent<EnergyShopGrid>());
            }
            gridObj.SetActive(true);
            // Grids are named after the pack's energy amount, not its config id.
            gridObj.name = item.Value.hp + string.Empty;
            // set grid data
            gridObj.GetComponent<EnergyShopGrid>().SetGridData(item.Value);
        }
        gameObject.GetComponent<UIGrid>().repositionNow = true;
        gameObject.GetComponent<UIScrollView>().ResetPosition();
    }


    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
