/*
 * Fills a scrolling room list with one RoomGrid per entry from ConfigManager.GetRoomConfigList.
 * Existing grid objects are reused in order before new ones are spawned from the template. The
 * UIGrid is then flagged to lay out again and the parent UIScrollView is reset. removeUIPanel
 * strips the UIPanel from one grid per call, moving through the list.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Config;

class PVPRoomGridCreator : BaseGridCreator
{
    void Start()
    {
    }
    void Update()
    {
    }
    public override void CreateGrids()
    {
        base.CreateGrids();

        int used_num = 0;
        List<BaseGrid> garbage_list = GetList();
        int garbage_num = garbage_list.Count;
        List<RoomConfig> roomConfig = ConfigManager.GetRoomConfigList();
        foreach (RoomConfig room in roomConfig)
        {
            GameObject newRoomOBJ = null;
            // Reused objects are not passed to AddGrid again; only newly spawned ones are
            // registered.
            if (garbage_num > 0 && used_num < garbage_num)
            {
                newRoomOBJ = garbage_list[used_num].gameObject;
                ++used_num;
            }
            else
            {
                newRoomOBJ = NGUITools.AddChild(gameObject, templatePrefab);
                AddGrid(newRoomOBJ.GetComponent<RoomGrid>());
                ++used_num;
            }
            newRoomOBJ.SetActive(true);
            newRoomOBJ.name = room.id + string.Empty;
            newRoomOBJ.GetComponent<RoomGrid>().SetGridData(room);
        }
        gameObject.GetComponent<UIGrid>().repositionNow = true;
        gameObject.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Index of the next grid whose UIPanel removeUIPanel destroys. It only increases, so each grid
    /// is handled at most once; calls past the end do nothing.
    /// </summary>
    int curRemoveUIPanelIndex = 0;
    public void removeUIPanel()
    {
        if (GetList().Count > curRemoveUIPanelIndex)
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
