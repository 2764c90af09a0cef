/*
 * Singleton holding default radius and strength values for automatic collection.
 */
using UnityEngine;

class ItemProtoData:TSingleton<ItemProtoData>
{
	public float AutoCollectionRangeRadius = 11f; //自动吸附的范围半径

	public float AutoCollectionStrength = 110f; //磁场自动吸附的强度 默认110  
}
