/*
 * Keeps between zero and six PlayerGiftGrid rows. AddGrid and RemoveGrid act only when passed
 * null: AddGrid spawns a row from the template while under maxCount, and RemoveGrid destroys the
 * last row. Any other argument, or a full or empty list, returns false. Start caches the UIGrid
 * used for repositioning.
 */
using UnityEngine;

class PlayerGiftCreator : BaseGridCreator
{
    UIGrid gridParent;
    int maxCount = 6;
    void Start()
    {
        gridParent = GetComponent<UIGrid>();
    }

    public override void CreateGrids()
    {
        base.CreateGrids(); 
    }

    public override bool AddGrid(BaseGrid grid)
    {
        if (grid == null && mBaseGridList.Count < maxCount)
        {
            PlayerGiftGrid tmp = NGUITools.AddChild(gameObject, templatePrefab).GetComponent<PlayerGiftGrid>();
            gridParent.Reposition();
            return base.AddGrid(tmp);
        }
        else
        {
            return false;
        }
    }

    public override bool RemoveGrid(BaseGrid grid)
    {
        if (grid == null && mBaseGridList.Count > 0)
        {
            GameObject.Destroy(mBaseGridList[mBaseGridList.Count - 1].gameObject);
            return base.RemoveGrid(mBaseGridList[mBaseGridList.Count - 1]);
        }
        else
        {
            return false;
        }
    }
}
