/*
 * Holds an item-block unit type and limit type on a scene object.
 */
using UnityEngine;

class ItemBlockGenerateRoot : MonoBehaviour
{
	public ItemDefine.ItemBlockUnitType randomItemBlockType;
	public ItemDefine.ItemBlockLimitType itemBlockLimitType;
}
