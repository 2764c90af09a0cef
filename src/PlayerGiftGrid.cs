/*
 * One gift row with a popup of gift names and a number input. Awake loads the gift configs into
 * parallel id and name lists and subscribes itemChange, which maps the chosen name back to its id
 * by index. getItem fills one Item object that is reused, so every call returns the same instance
 * with the current id and parsed count.
 */
using UnityEngine;
using System.Collections.Generic;

class PlayerGiftGrid : BaseGrid
{
    Item item;
    int currentGiftID;
    List<string> giftName_list;
    List<int> giftId;
    UIPopupList poupList;
    UILabel num_lab;

    void Awake()
    {
        item = new Item();
        giftId = new List<int>();
        giftName_list = new List<string>();
        poupList = GetComponentInChildren<UIPopupList>();
        num_lab = GetComponentInChildren<UIInput>().label;

        List<PlayerGiftIDConfig> playerGiftConfig = Assets.Scripts.Config.ConfigManager.getPlayerGiftIdConfig();
        foreach (PlayerGiftIDConfig p in playerGiftConfig)
        {
            giftId.Add(p.id);
            giftName_list.Add(p.name);
        }
        poupList.items = giftName_list;
        poupList.onChange.Add(new EventDelegate(itemChange));
    }

    public override void SetGridData(object gridData)
    {
        base.SetGridData(gridData);
    }

    public void itemChange()
    {
        // The first matching name wins; with no match, the previous id is kept.
        for(int i = 0; i < giftName_list.Count; ++i)
        {
            string name = giftName_list[i];
            if (name == poupList.value)
            {
                currentGiftID = giftId[i];
                break;
            }
        }
    }

    public Item getItem()
    {
        item.id = currentGiftID;
        item.num = int.Parse(num_lab.text);
        return item;
    }
}
