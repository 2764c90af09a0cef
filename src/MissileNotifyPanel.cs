/*
 * Shows short flashing warning strips at given heights. Each AddNotify spawns one strip from the
 * prefab and schedules one removal 0.9 s later, and removals take the oldest strip first, so each
 * strip lasts about 0.9 s. While strips exist, Update makes their alpha ramp from 0 to 1 three
 * times a second.
 */
using System.Collections.Generic;
using UnityEngine;
public class MissileNotifyPanel : PanelBase
{
    List<UISprite> notify_list;
    public static MissileNotifyPanel Instance = null;
    public GameObject prefab;
    public override void Awake()
    {
        notify_list = new List<UISprite>();
        Instance = this;
        base.Awake();
    }

    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool result = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        if (canVisible == true)
        {

        }
        return result;
    }

    public void AddNotify(Vector3 pos1)
    {
        GameObject chld = NGUITools.AddChild(gameObject, prefab);
        UISprite sp = chld.GetComponent<UISprite>();
        // Width scaled to a 640-unit-high layout; at 1920x1080 this is 1920*640/1080, which is
        // 1137 after integer division.
        sp.width = (Screen.width * 640 / Screen.height);
        Vector3 pos = sp.transform.position;
        // Only the y coordinate comes from the caller; x and z stay at the prefab's position.
        pos.y = pos1.y;
        sp.transform.position = pos;
        notify_list.Add(sp);

        Invoke("removeNotify", 0.9f);
    }

    void removeNotify()
    {
        // The count check keeps a scheduled removal from failing when the list is already empty.
        if (notify_list.Count > 0)
        {
            Destroy(notify_list[0].gameObject);
            notify_list.RemoveAt(0);
        }
    }
    void Update()
    {
        foreach (UISprite sp in notify_list)
        {
            sp.alpha = Mathf.Repeat(Time.time * 3, 1);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

    }
}
