/*
 * Grid-list UI support. BaseGrid is the overridable base for one cell with an optional highlight
 * object. BaseGridCreator owns a list of cells and handles adding, removing, hiding and destroying
 * them. CardGridCreator fills that list with one CardGrid for each configured item of a chosen
 * general type. Its CreateGrids hides and destroys the current cells, instantiates the template
 * under this object for each matching item, passes each copy its ItemConfig, then asks the
 * attached UIGrid and UIScrollView to lay out and reset. Destroying a creator destroys every cell
 * GameObject still in its list.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Config;
using Assets.Scripts.Record;

#region BaseGrid.cs

///
/// 所有格子要实现此抽象类
class BaseGrid : MonoBehaviour
{
	public GameObject mHighLightObject;

	public virtual void Awake()
	{
		// Cells start unhighlighted; the check in SetHighLight makes this a no-op when the
		// highlight object is missing or already inactive.
		SetHighLight(false);
	}

	public virtual void OnDestroy()
	{
		
	}
	
	/// <summary>
	/// 设置格子数据
	/// </summary>
	public virtual void SetGridData(object gridData)
	{
		
	}
	
	/// <summary>
	/// 清空格子数据
	/// </summary>
	public virtual void ClearGridData()
	{
		
	}
	
	/// <summary>
	/// 设置高亮
	/// </summary>
	public virtual void SetHighLight(bool isHighLight)
	{
		// SetActive is called only when the state actually changes, and a cell without a highlight
		// object ignores the request.
		if (mHighLightObject != null && mHighLightObject.activeSelf != isHighLight)
		{
			mHighLightObject.SetActive(isHighLight);
		}
	}
	
	/// <summary>
	/// 是否高亮
	/// </summary>
	public bool IsHighLight()
	{
		// A cell with no highlight object always reports that it is not highlighted.
		if(mHighLightObject == null)
		{
			return false;
		}
		else
		{
			return mHighLightObject.activeSelf;
		}
	} 
	
	/// <summary>
	/// 当格子被点击时
	/// </summary>
	public virtual void OnClick()
	{
		
	}
	
	/// <summary>
	/// 格子被长按
	/// </summary>
	public virtual void OnDrag(Vector2 delta)
	{
		
	}
}

#endregion

#region BaseGridCreator.cs

/// <summary>
/// Base Grid Creator.
/// </summary>
/// 连续、相同型的格子统一由格子创建器生成布局。
/// 所有格子都继承自BaseGrid类
class BaseGridCreator : MonoBehaviour 
{
	public float startX;//起始X点
	public float startY;//起始Y点
	public float spaceX;//水平间隔
	public float spaceY;//竖直间隔
 
	/// <summary>
	/// 格子创建模版预制
	/// </summary>
	public GameObject templatePrefab;
	
	/// <summary>
	/// 当前管理的格子列表
	/// </summary>
	protected List<BaseGrid> mBaseGridList = new List<BaseGrid>();
	
	/// <summary>
	/// 获取当前管理的格子列表
	/// </summary>
	public List<BaseGrid> GetList()
	{
		return mBaseGridList;
	}
	
	/// <summary>
	/// 清除所有Grid
	/// </summary>
	public void Clear()
	{
		// Null entries and cells whose object is already gone are skipped; the list is emptied
		// after each remaining GameObject has been passed to Destroy.
		foreach (BaseGrid bg in mBaseGridList)
		{
			if(bg != null)
			{
				GameObject go = bg.gameObject;
				if(go != null)
				{
					GameObject.Destroy(go);
				}
			}
		}
		mBaseGridList.Clear();
	}
	
	/// <summary>
	/// 添加格子进入管理容器
	/// </summary>
	public virtual bool AddGrid(BaseGrid grid)
	{
		// Null and already-listed cells are rejected, so the list holds each cell at most once;
		// the return value says whether the cell was added.
		if (grid == null || mBaseGridList.Contains(grid))
		{
			return false;
		}
		else
		{
			mBaseGridList.Add(grid);
			return true;
		}
	}
	
	/// <summary>
	/// 从列表里移除指定格子
	/// </summary>
	public virtual bool RemoveGrid(BaseGrid grid)
	{
		// Returns false for null or unlisted cells; otherwise the cell is only dropped from the
		// list and its GameObject stays alive.
		if (grid == null || !mBaseGridList.Contains(grid))
		{
			return false;
		}
		else 
		{
			return mBaseGridList.Remove(grid);
		}
	}

	
	/// <summary>
	/// 移除指定格子
	/// </summary>
	public void ClearGrid(BaseGrid grid)
	{
		// Only resets the cell's data through ClearGridData; the cell stays listed and its
		// GameObject is not touched.
		if (grid != null)
		{
			grid.ClearGridData();
		}
	}
	
	
	public virtual void Awake()
	{
		
	}
	
	public virtual void Start()
	{
		
	}
	
	/// <summary>
	/// 以格子模板为准创建格子
	/// </summary>
	public virtual void CreateGrids()
	{
		// The base version only hides every listed cell; subclasses build on it.
		HideAllGrid();
	}

	public virtual void OnDestroy()
	{
		// Destroys every listed cell's GameObject when the creator itself is destroyed.
		Clear();
	}
	
	public void HideAllGrid()
	{
		foreach(BaseGrid grid in mBaseGridList)
		{
			HideGrid(grid);
		}
	}

	public void HideGrid(BaseGrid grid)
	{
		// Cells that are not in this creator's list, and cells that are already inactive, are left
		// alone.
		if(mBaseGridList.Contains(grid) && grid.gameObject != null && grid.gameObject.activeSelf)
		{
			grid.gameObject.SetActive(false);
		}
	}
}

#endregion

#region CardGrid.cs

/// <summary>
/// Card grid.
/// </summary>
class CardGrid : BaseGrid
{
	public UISprite icon;
	public UISprite iconLarge;
	public UILabel amount;
	public UILabel money;
	public UISprite moneyType;
	public UISprite mBackground;
	public UIButton btn;
	/// <summary>
	/// Item config id of the card shown; stays -1 until SetGridData runs.
	/// </summary>
	int id = -1;
	
	public override void SetGridData(object gridData)
	{
		// gridData must be an ItemConfig; any other type throws InvalidCastException here, and
		// null fails at cd.id.
		ItemConfig cd = (ItemConfig)gridData;
		// The amount label shows PropRecord's count for this item id as text; for example, a count
		// of 3 becomes "3".
		amount.text = string.Empty + PropRecord.GetItemCount(cd.id);
		
		iconLarge.spriteName = cd.iconName;
		// Resizes the sprite to its source pixel size, so icons of different sizes are not
		// stretched.
		iconLarge.MakePixelPerfect();
		id = cd.id;
	}
	
	public override void SetHighLight(bool isHighLight)
	{
		base.SetHighLight(isHighLight);
	}
}

#endregion

#region CardGridCreator.cs

/// <summary>
/// card grid creator.
/// </summary>
class CardGridCreator : BaseGridCreator {
 
	/// <summary>
	/// Only items whose type maps to this general type get a card.
	/// </summary>
	public ItemDefine.ItemGeneralType type;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public override void CreateGrids()
	{	
		base.CreateGrids();
		// After the base method hides the cells, Clear destroys them and empties the list before
		// the new cells are made.
		Clear();
		
		List<int> itemIdList = ConfigManager.GetItemConfigIdList();
		foreach (int itemId in itemIdList)
		{
			GameObject go = null;
			ItemConfig itemConfig = ItemManager.Instance.GetItemConfig(itemId);
			// Each config's stored int type is cast to ItemType and mapped to its general group
			// before it is compared with type.
			if(ItemDefine.GetGeneralItemType((ItemDefine.ItemType)itemConfig.type) == type)
			{
				// Adds a child of the template each time; earlier cards are destroyed, not
				// reused.
				go = NGUITools.AddChild (gameObject, templatePrefab) as GameObject;
				// The template must carry a CardGrid, because SetGridData below is called on that
				// component directly.
				AddGrid(go.GetComponent<CardGrid>());

				// Copies are activated explicitly, so an inactive template still yields visible
				// cards.
				go.SetActive(true);
				// Each object is named by its item id; for example, id 1005 gives the name "1005".
				go.name = itemConfig.id + string.Empty;
				go.GetComponent<CardGrid>().SetGridData(itemConfig);
			}
		}
		// Both components must be on this object; UIGrid repositions the new children and the
		// scroll view returns to its start.
		gameObject.GetComponent<UIGrid>().repositionNow = true;
		gameObject.GetComponent<UIScrollView>().ResetPosition();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}
}
#endregion
