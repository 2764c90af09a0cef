/*
 * Marks a group of spawn points. Its child transforms are the positions, and GenerateItemType or a
 * positive itemId tells ItemBlockRoot.InitItems what to spawn at each.
 */
using System.Collections.Generic;
using Assets.Scripts.Config;
using UnityEngine;

class ItemGenerateRoot : SpawnBase
{
	public ItemDefine.ItemType GenerateItemType = ItemDefine.ItemType.None;
	
	public int itemId = 0;

    public GameObject CacheGameObject = null;

    bool isGenerateComplete = false;

    /// <summary>
    /// Caches the GameObject so that GenerateItem can look up its children.
    /// </summary>
    void Awake()
    {     
        CacheGameObject = gameObject;
    }

    void Start()
    {

    }

    public void GenerateItem()
    {
        List<Transform> tOwnChilds = CoreUtility.GetAllChildren(CacheGameObject);
        // Nothing happens for type None, after a completed run, or when there are no children.
        if (GenerateItemType == ItemDefine.ItemType.None || isGenerateComplete || tOwnChilds == null || tOwnChilds.Count==0)
        {
            return;
        }

        GameObject tTemplateItem = null;

        // isGenerateComplete is set only when a template was copied to each child; otherwise the
        // error is logged and the flag stays false.
        if (tTemplateItem!=null)
        {
            foreach(Transform tItem in tOwnChilds)
            {
                if (tItem != null)
                {
                    NGUITools.AddChild(tItem.gameObject, tTemplateItem);                 
                }
            }
            isGenerateComplete = true;
        }
        else
        {
            Log.Error("GenerateItem Failed, Template is null, itemType = " + GenerateItemType.ToString());
        }
    }

    public void DestroyAll()
    {
        CoreUtility.DestroyAllChildrenImmediate(gameObject);
    }

    public override void OnSpawned()
    {
        base.OnSpawned();
    }

    public override void OnDespawned()
    {
        base.OnDespawned();
    }

    public override void DestroySelf()
    {
        base.DestroySelf();
    }

}
