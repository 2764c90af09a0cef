/*
 * Builds exactly seven sign-in rows for config ids 1 to 7. Existing grids are reused by index and
 * the template is instantiated for the rest. Rows are named "item0" to "item6" and bound to their
 * day's config, and the UIGrid is repositioned at once rather than on its next update.
 */
using UnityEngine;
using Assets.Scripts.Config;
class SigninItemGridCreator : BaseGridCreator
{
    public override void CreateGrids()
    {
        base.CreateGrids();

        int objList = this.mBaseGridList.Count;
        for (int i = 0; i < 7; i++)
        {
            GameObject obj = null;
            SigninRewardConfig itemInfo = ConfigManager.getSigninRewardConfig(i + 1);
            if (i < objList)
            {
                obj = this.mBaseGridList[i].gameObject;
            }
            else
            {
                obj = NGUITools.AddChild(this.gameObject, templatePrefab);
                this.AddGrid(obj.GetComponent<SigninItemGrid>());
            }
            obj.SetActive(true);
            obj.name = "item" + i;
            obj.GetComponent<SigninItemGrid>().SetGridData(itemInfo);
        }
        this.GetComponent<UIGrid>().Reposition();
    }
}
