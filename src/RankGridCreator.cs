/*
 * Fills the ranking list after a 0.2 s delay. For the NS mission type it first shows a single
 * header row, created once from the template and kept in NSRankGameObject. It then binds one
 * RankGrid per entry of the current rank list, reusing cached grids by index before adding new
 * ones. Each row gets a temporary UIPanel and a TweenAlpha fade delayed by 0.1 s per row, and each
 * finished fade destroys one temporary panel in list order. The panel's grid is repositioned and
 * its scroll view reset at the end, and also early when the list is null or empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Assets.Scripts.Ranking;
using Assets.Scripts.PlayerComponent._Util;

class RankGridCreator : BaseGridCreator
{
    [HideInInspector]
    public GameObject NSRankGameObject;

    public override void Start()
    {
        base.Start();
    }


    /// <summary>
    /// Index of the next grid whose temporary UIPanel removeUIPanel destroys; CreateGrids sets it
    /// back to 0 before each fill.
    /// </summary>
    int curRemoveUIPanelIndex;
    public override void CreateGrids()
    {
        curRemoveUIPanelIndex = 0;
        base.CreateGrids();
        StartCoroutine(loadGrid());
    }
    IEnumerator loadGrid()
    {
        yield return new WaitForSeconds(0.2f);
        if (Assets.Scripts.Ranking.RankManager.Instance.currentType == MissionType.NS_TYPE)
        {
            GameObject obj = null;
            // The header row is created only once, named "_NS", and gets its collider disabled so
            // it takes no clicks. It is not passed to AddGrid, so it stays outside the cached
            // list; later NS fills just re-activate it.
            if (NSRankGameObject == null)
            {
                obj = NGUITools.AddChild(this.gameObject, templatePrefab);
                obj.name = "_NS";
                NSRankGameObject = obj;
                NSRankGameObject.GetComponent<BoxCollider>().enabled = false;
            }
            NSRankGameObject.SetActive(true);
            NSRankGameObject.GetComponent<RankGrid>().SetNSGridData();
        }
        else
        {
            if (NSRankGameObject != null)
                NSRankGameObject.SetActive(false);
        }


        List<RankInfo> rankList = Assets.Scripts.Ranking.RankManager.Instance.GetCurrentRankList();
        if (rankList == null || rankList.Count <= 0)
        {
            RankListPanel.Instance.grid.GetComponent<UIGrid>().Reposition();
            RankListPanel.Instance.grid.GetComponent<UIScrollView>().ResetPosition();
            yield break;
        }

        bool isPlayerInRank = false;
        List<BaseGrid> objList = GetList();
        int cacheCount = objList.Count;
        int offset = 0;
        int newCount = 0;
        // randNumLimit starts at the list count and drops by one per row, so the loop covers every
        // entry.
        int randNumLimit = rankList.Count;
        int rankListCount = rankList.Count;
        for (int i = 0; i < rankListCount; i++)
        {
            if (randNumLimit <= 0)
            {
                break;
            }

            GameObject obj = null;
            // Cached rows are picked by the loop index i, which equals offset while reuse lasts.
            // For example, 5 cached rows and 8 entries reuse rows 0–4 and create new rows for
            // entries 6–8.
            if (cacheCount > 0 && offset < cacheCount)
            {
                obj = objList[i].gameObject;
                offset++;
            }
            else
            {
                obj = NGUITools.AddChild(this.gameObject, templatePrefab);
                AddGrid(obj.GetComponent<RankGrid>());
            }
            AddUIPanelAndSetTweenAlpha(obj, newCount);
            newCount++;
            obj.SetActive(true);

            RankInfo rankInfo = rankList[i];

            // Rows are named by their rank, except the current player's row, which gets an empty
            // name.
            obj.name = rankInfo.rank + string.Empty;
            if (rankInfo.info.curPlayer)
            {
                obj.name = string.Empty;
            }
            if (rankInfo.info.uin == EntityManager.Instance.MainPlayerID)
            {
                isPlayerInRank = true;
            }

            obj.GetComponent<RankGrid>().SetGridData(rankList[i]);
            randNumLimit--;
        }

        RankListPanel.Instance.grid.GetComponent<UIGrid>().Reposition();
        RankListPanel.Instance.grid.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Adds a depth-5 UIPanel only if one is missing, then rewinds and replays the row's TweenAlpha
    /// with a 0.1 s delay per earlier row, so the fourth row waits 0.3 s. removeUIPanel is
    /// registered on the tween's finish event.
    /// </summary>
    void AddUIPanelAndSetTweenAlpha(GameObject obj, int newCount)
    {
        if (obj.GetComponent<UIPanel>() == null)
        {
            UIPanel panel = obj.AddComponent<UIPanel>();
            panel.depth = 5;
        }
        obj.GetComponent<TweenAlpha>().ResetToBeginning();
        obj.GetComponent<TweenAlpha>().delay = 0.1f * newCount;
        obj.GetComponent<TweenAlpha>().PlayForward();
        EventDelegate.Add(obj.GetComponent<TweenAlpha>().onFinished, removeUIPanel);
    }

    void removeUIPanel()
    {
        // Panels are destroyed strictly by index, one per finished tween, and calls stop doing
        // anything once the index reaches the list count.
        if (GetList().Count > curRemoveUIPanelIndex)
        {
            DestroyImmediate(GetList()[curRemoveUIPanelIndex].gameObject.GetComponent<UIPanel>());
            curRemoveUIPanelIndex++;
        }
    }

    void removeAllPanel()
    {

    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
