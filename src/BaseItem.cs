/*
 * Holds an item's id, general type, amount and config in public fields.
 */
using UnityEngine;
using Assets.Scripts.Config;

public class BaseItem
{
    public int id;
    public ItemDefine.ItemGeneralType itemType;
    public int amount;
    public ConfigBase config;

    public BaseItem()
    {
    }
}
