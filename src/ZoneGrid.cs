/*
 * Marks a zone cell. At most one ZoneGrid shows its highlight effect at a time, tracked through
 * the static HightLightZoneGrid. The grid whose ZoneId is 3 highlights itself on Awake. Clicking a
 * cell opens level selection on LevelPanel and moves the highlight to that cell.
 */
using UnityEngine;
//乐园格子
class ZoneGrid : BaseGrid
{
    /// <summary>
    /// 乐园id
    /// </summary>
    public int ZoneId = 0;

    /// <summary>
    /// 高亮特效
    /// </summary>
    public GameObject HightLightEffect;

    /// <summary>
    /// 高亮游乐园格子
    /// </summary>
    public static ZoneGrid HightLightZoneGrid;


    public override void Awake()
    {
        base.Awake();
        if (ZoneId == 3)
        {
            SetHighLight(true);
        }
    }

    public override void SetGridData(object gridData)
    {
        // gridData must be a boxed int, or this cast throws.
        int id = (int)gridData;
        base.SetGridData(gridData);
    }

    public override void ClearGridData()
    {
        base.ClearGridData();
    }

    public override void SetHighLight(bool isHighLight)
    {
        base.SetHighLight(isHighLight);
        // Only a request to turn the highlight on for a different grid does anything here. It
        // turns on this grid's effect, turns off the previous grid's effect and records this grid.
        // Passing false does nothing beyond the base call.
        if (HightLightZoneGrid != this && isHighLight)
        {
            HightLightEffect.SetActive(isHighLight);
            if (HightLightZoneGrid != null)
            {
                HightLightZoneGrid.HightLightEffect.SetActive(false);
            }
            HightLightZoneGrid = this;
        }
    }

    public override void OnClick()
    {
        if (LevelPanel.Instance != null)
        {
            LevelPanel.Instance.ShowLevelSelectUI(true);
        }
        SetHighLight(true);
        base.OnClick();
    }
}
