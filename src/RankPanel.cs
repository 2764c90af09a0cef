using System.Collections.Generic;
using Assets.Scripts.Ranking;
using UnityEngine;

/// <summary>
/// Panel with fixed child paths; Awake throws if "Left/Rank/Grids" or "Left/Rank/TopLabel" is
/// missing.
/// </summary>
public class RankPanel : PanelBase
{
    #region 类静态标识
    /// <summary>
    /// 本类的静态实体
    /// </summary>
    [HideInInspector]
    public static RankPanel Instance = null;
    #endregion

    #region 脚本预设体引用
    protected GameObject gridParent;
    protected GameObject rankGridPrefab;
    protected GameObject discribeOBJ;
    #endregion

    #region 脚本公开的属性
    [HideInInspector]
    public Dictionary<int, RankInfo> rankInfos = new Dictionary<int, RankInfo>();
    #endregion

    public override void Awake()
    {
        Instance = this;
        gridParent = transform.Find("Left/Rank/Grids").gameObject;
        discribeOBJ = transform.Find("Left/Rank/TopLabel").gameObject;

    }

    public override void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnOpenWorldRank()
    {
        transform.Find("Left/PropStore").gameObject.SetActive(false);
        transform.Find("Left/Rank").gameObject.SetActive(true);

    }

    #region 本类公开方法
    public void ClearGrid()
    {
        for (int i = gridParent.transform.childCount - 1; i >= 0; i--)
        {
            GameObject t = gridParent.transform.GetChild(i).gameObject;

            // The child is detached as well as destroyed, because NGUITools.Destroy is deferred;
            // detaching also lowers childCount, so the loop walks from the last child down
            // to remove every child in one pass.
            NGUITools.Destroy(t);

            t.transform.parent = null;
        }
    }


    public void UpdateDiscribe(MissionType type)
    {
        switch (type)
        {
            case MissionType.ENDLESS_TYPE:
                discribeOBJ.GetComponent<UILabel>().text = "End Less Mode";
                break;
            case MissionType.NS_TYPE:
                discribeOBJ.GetComponent<UILabel>().text = "Fight Mode";
                break;
            case MissionType.TRADITIONAL_TYPE:
                discribeOBJ.GetComponent<UILabel>().text = "Menu Mode";
                break;
        }
    }
    #endregion
}
