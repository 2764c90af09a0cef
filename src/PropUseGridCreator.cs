/*
 * Rebuilds the grid of usable props for the current mission mode and the use panel's current
 * condition. Cached PropUseGrid instances are reused in order, and new children are made from the
 * template prefab once the cache runs out. The UIGrid is then flagged to reposition on its next
 * update.
 */
using Assets.Scripts.Item;
class PropUseGridCreator : BaseGridCreator
{
    public override void CreateGrids()
    {
        base.CreateGrids();
        int offset = 0;
        System.Collections.Generic.List<BaseGrid> oldGrids = GetList();
        int cacheCount = oldGrids.Count;
        MissionType type = SceneManager.GetManager.currentSelectMode;
        System.Collections.Generic.Dictionary<int, PropItem> propIDList = PropsStoreManager.Instance.GetPropItem(type, PropUsePanel.Instance.CurrentCondition);
        foreach (System.Collections.Generic.KeyValuePair<int, PropItem> tempPorpItem in propIDList)
        {
            PropUseGrid grid = null;
            // With 3 cached grids and 5 props, props 1–3 rebind grids 0–2 and props 4–5 create new
            // children named by prop id. Cached grids past the prop count are not touched here.
            if (cacheCount > 0 && offset < cacheCount)
            {
                grid = (PropUseGrid)oldGrids[offset];
                grid.SetGridData(tempPorpItem.Value);
                offset++;
            }
            else
            {
                UnityEngine.GameObject temp = NGUITools.AddChild(this.gameObject, templatePrefab);
                temp.name = tempPorpItem.Value.id + string.Empty;
                grid = temp.GetComponent<PropUseGrid>();
                grid.SetGridData(tempPorpItem.Value);
                AddGrid(grid);
            }
            grid.gameObject.SetActive(true);
        }
        this.gameObject.GetComponent<UIGrid>().repositionNow = true;
    }
}
