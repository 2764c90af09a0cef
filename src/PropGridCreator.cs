/*
 * Fills the prop-store grid with one PropGrid per prop item of the currently selected mission
 * mode. Grids the base creator already holds are reused before new ones are made from the template
 * prefab. CreateGrids resets the panel-removal counter and starts a coroutine that waits 0.3 s,
 * fills the grids, gives each grid a temporary UIPanel and a staggered TweenAlpha fade, and shows
 * the page indicator when there are more than six children. Each finished tween removes one
 * temporary UIPanel in list order. Update re-enables a SpringPanel on the scroll view when the
 * mode has changed since the last adjustment and the view has drifted from the spring target.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Item;

class PropGridCreator : BaseGridCreator
{
    public UIScrollView uiscrollview;

    public override void Awake()
    {
        base.Awake();
        AdjustPos(); 
    }

    /// <summary>
    /// IsAdjust and type together record the mission mode for which the scroll view was last sprung
    /// back; OnEnable clears IsAdjust only when the selected mode differs from type.
    /// </summary>
    bool IsAdjust;
    MissionType type = MissionType.NULL;
    SpringPanel sp;
    void OnEnable()
    {
        if (type!= SceneManager.GetManager.currentSelectMode )
        {
            IsAdjust = false;
        }        
    }

    /// <summary>
    /// Runs each frame until one adjustment happens. Once the scroll view's x position differs from
    /// the spring target, it stores the current mode and enables the spring so it pulls the view
    /// back. After that nothing more happens until OnEnable sees a different mode.
    /// </summary>
    void Update()
    {
        if (IsAdjust == false)
        {
            if (uiscrollview.transform.localPosition.x != sp.target.x)
            {                
                type = SceneManager.GetManager.currentSelectMode;
                IsAdjust = true;
                sp.enabled = true; 
            }           
        }   
    }

    public void AdjustPos()
    {
        // The spring is added only once; a SpringPanel the scroll view already carries is
        // reused as sp.
        sp = uiscrollview.GetComponent<SpringPanel>();
        // Only a newly added spring has its target, the view's local position and the panel clip
        // offset x set to zero; an existing spring keeps its target.
        if (sp == null)
        {
            sp = uiscrollview.gameObject.AddComponent<SpringPanel>();
            sp.target = Vector3.zero;
            uiscrollview.transform.localPosition = Vector3.zero;
            Vector2 v = uiscrollview.panel.clipOffset;
            v.x = 0;
            uiscrollview.panel.clipOffset = v;      
        }
    }

    public override void CreateGrids()
    {
        // Reset before the coroutine starts so removeUIPanel counts tween completions from the
        // first grid again.
        curRemoveUIPanelIndex = 0;
        base.CreateGrids();
        StartCoroutine(loadGrid());  // 用这个规避掉panel的错误。
    }
    int curRemoveUIPanelIndex;
    /// <summary>
    /// 不直接delete掉对应的grid，是因为需要cache grid.
    /// </summary>
    IEnumerator loadGrid()
    {
        yield return new WaitForSeconds(0.3f);
        MissionType type = SceneManager.GetManager.currentSelectMode;
        System.Collections.Generic.Dictionary<int, PropItem> list = TSingleton<PropsStoreManager>.Instance.GetCurrentModeData(type);
        System.Collections.Generic.List<BaseGrid> oldGrids = GetList();
        // Grids at indices below cacheCount are reused in order. For example, with 4 cached grids
        // and 6 items, items 1–4 rebind grids 0–3 and items 5–6 get new children. Cached grids
        // beyond the item count are not touched by this loop.
        int cacheCount = oldGrids.Count;
        int offset = 0;
        int newCount = 0;
        {
            foreach (System.Collections.Generic.KeyValuePair<int, PropItem> tempPorpItem in list)
            {
                PropGrid grid = null;
                if (cacheCount > 0 && offset < cacheCount)
                {
                    grid = (PropGrid)oldGrids[offset];
                    grid.SetGridData( tempPorpItem.Value);
                    // Reused grids get showId 0, 1, 2 and so on. offset only advances in this
                    // branch, so every newly created grid gets the offset at which the cache ran
                    // out.
                    grid.showId = offset;
                    offset++;
                }
                else
                {
                    GameObject temp = NGUITools.AddChild(this.gameObject, templatePrefab);
                    temp.name = tempPorpItem.Value.id + string.Empty;
                    grid = temp.GetComponent<PropGrid>();

                    grid.SetGridData(tempPorpItem.Value);
                    grid.showId = offset;
                    AddGrid(grid);
                }
				
				// newCount counts every grid handled, so the nth grid's fade is delayed by 0.1·n
				// seconds: 0, 0.1, 0.2 s and so on.
				AddUIPanelAndSetTweenAlpha(grid.gameObject ,newCount );
                newCount++;
                grid.gameObject.SetActive(true);
            }
        }
        uiscrollview.ResetPosition();
        this.gameObject.GetComponent<UIGrid>().repositionNow = true;
        // Child count covers all children of the transform, active or inactive, so cached grids
        // left over from a longer earlier list also count toward the threshold of six.
        if (transform.GetChildCount() > 6)
        { 
            PropsStorePanel.Instance.pagePoint.SetActive(true);
        }
        else
        {
            PropsStorePanel.Instance.pagePoint.SetActive(false);
        }
    }
    public void RepositionGrid()
    {
        uiscrollview.ResetPosition();
        this.gameObject.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// The UIPanel is added at depth 5 only if it is missing, so a grid that still carries one
    /// keeps it. The tween is rewound, delayed by 0.1 s per earlier grid and played forward, and
    /// removeUIPanel is registered on its finish event.
    /// </summary>
    void AddUIPanelAndSetTweenAlpha(GameObject obj ,int newCount)
    {
        if (obj.GetComponent<UIPanel>()== null )
        {
            UIPanel panel = obj.AddComponent<UIPanel>();
            panel.depth = 5;
        }
        obj.GetComponent<TweenAlpha>().ResetToBeginning();
        obj.GetComponent<TweenAlpha>().delay = 0.1f * newCount;
        obj.GetComponent<TweenAlpha>().PlayForward();
        EventDelegate.Add(obj.GetComponent<TweenAlpha>().onFinished , removeUIPanel);
    }

	/// <summary>
	/// Each call destroys the UIPanel of the grid at curRemoveUIPanelIndex and advances the index.
	/// Panels are therefore removed in list order, one per finished tween, whichever tween
	/// finished. Once the index reaches the list count, calls do nothing.
	/// </summary>
	void removeUIPanel(){
		if ( GetList().Count > curRemoveUIPanelIndex )
        {
            DestroyImmediate(GetList()[curRemoveUIPanelIndex].gameObject.GetComponent<UIPanel>());
            curRemoveUIPanelIndex++;
        }
	}

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
