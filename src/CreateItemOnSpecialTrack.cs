/*
 * On Start, spawns one item or obstacle mesh under this object and links it to its loaded prefab
 * pool.
 */
using UnityEngine;

public class CreateItemOnSpecialTrack : MonoBehaviour
{
    public enum ItemType
    {
        Item,
        Obstacle,
    }

    public enum ItemName
    {
        Coin,
        Cabbage,
        Carrot,
        PropAutoPickUpAll
    }

    public ItemType itemType;
    public ItemName itemName;

    void Start()
    {
        string itemPath = string.Empty;
        if (itemType == ItemType.Item)
        {
            itemPath = "Prefab/Environment/Item/Common/{0}";
        }
        else
        {
            itemPath = "Prefab/Environment/Obstacle/{0}";
        }
        // For example, Item with Carrot gives "Prefab/Environment/Item/Common/Carrot", the same
        // key then used to look up load_prefabs.
        itemPath = string.Format(itemPath, itemName.ToString());

        GameObject obj = GeneralItem.AttachGeneralItemMesh(itemPath);
        obj.transform.localPosition = transform.localPosition;
        // The world position set here overrides the local one above, and assigning parent
        // afterwards keeps that world position.
        obj.transform.position = transform.position;
        obj.transform.parent = transform;

        obj.GetComponent<GeneralItem>().prefabPool = GeneralItem.load_prefabs[itemPath];
    }
    void Update()
    {

    }
}
