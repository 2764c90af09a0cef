/*
 * Shows one carousel entry. On Start it reads its number from its own name, finds the character
 * config whose id is 1000 plus that number, and fills in the name label and icon. ClipUI calls
 * UpdateFocus to switch between the focused and normal look. OnDragOut sets a spring target on the
 * scroll view when an end entry is dragged past the edge.
 */
using UnityEngine;
using System;

using System.Collections.Generic;
using Assets.Scripts.Config;

public class PropItems : MonoBehaviour
{
    /// <summary>
    /// 物品名称
    /// </summary>
    public UILabel ItemName;
    /// <summary>
    /// 物品图片
    /// </summary>
    public UISprite Icon;
    /// <summary>
    /// 背景
    /// </summary>
    public UISprite bg;

    /// <summary>
    /// 物品ID
    /// </summary>
    int curID;


    CharacterConfig itemCha;
    void Start()
    {
        // Splitting on lowercase p turns Prop3 into Pro and 3, giving an id of 3.
        curID = Int32.Parse(this.name.Split('p')[1]);
        Dictionary<int, CharacterConfig> dic = ConfigManager.GetCharacterConfig();
        // Linear scan over the configs comparing each id field, stopping at the first match for
        // 1000 plus curID.
        foreach (KeyValuePair<int,CharacterConfig> var in dic)
        {
            if (var.Value.id == 1000 +curID)
            {
                itemCha = var.Value;
                break;
            }
        }
        ItemName.text = LocalTextController.GetLocalString(itemCha.name);
        Icon.spriteName = itemCha.head_select;
    }
    /// <summary>
    /// Editor menu action that fills the three fields from children named name, icon and bg.
    /// </summary>
    [ContextMenu("ItemConected")]
    public void ItemConected()
    {
        ItemName = transform.FindChild("name").GetComponent<UILabel>();
        Icon = transform.FindChild("icon").GetComponent<UISprite>();
        bg = transform.FindChild("bg").GetComponent<UISprite>();
    }
    /// <summary>
    /// 焦点发生变化时，更改物品的显示信息
    /// </summary>
    /// <param name="isFocus"></param>
    bool isItemFocus;
    /// <summary>
    /// Acts only on a change of state, so repeated calls with the same value leave sprites and
    /// colours untouched. The icon swap is skipped while no config has been found.
    /// </summary>
    public void UpdateFocus(bool isFocus)
    {
        //更新信息
        if (isFocus && !isItemFocus)
        {
            isItemFocus = true;
            bg.spriteName = "j2";
            if (itemCha != null)
            {
                Icon.spriteName = itemCha.head_select;
            }		
            ItemName.color = Color.white;
            ItemName.applyGradient = false;
            ItemName.effectColor = new Color(112 / 255.0f, 70 / 255.0f, 21 / 255.0f);
        }
        else if (!isFocus && isItemFocus)
        {
            isItemFocus = false;
            bg.spriteName = "j1";
            if (itemCha != null)
            {
                Icon.spriteName = itemCha.head_normal;
            }
            ItemName.color = new Color(252 / 255.0f, 213 / 255.0f, 47 / 255.0f);
            ItemName.applyGradient = true;
            ItemName.effectColor = new Color(49 / 255.0f, 31 / 255.0f, 10 / 255.0f);
        }
    }

    private void OnDragOut()
    {
        // Sum of the strip's local x and its parent's local x, used to tell which way the list has
        // been pulled.
        float parentAddPos = transform.parent.localPosition.x + transform.parent.parent.localPosition.x;
        SpringPanel sPanel = ClipUI.self.scrollV.GetComponent<SpringPanel>();
        // An entry whose name contains the config count is treated as the last one. When it has
        // moved left of zero, the spring target cancels the strip's own offset.
        if (name.Contains(System.Convert.ToString(ConfigManager.GetCharacterConfig().Count)) && parentAddPos + transform.localPosition.x < 0)
        {
            sPanel.target = new Vector3(-transform.parent.localPosition.x, 0, 0);
            sPanel.enabled = true;
        }
        else if (name.Contains("1"))
        {
            // For an entry whose name contains 1, when the list has been pulled right, the target
            // also cancels the last entry's offset, bringing that entry to the origin.
            if (parentAddPos > 0)
            {
                Transform t = transform.parent.FindChild("Prop" + ConfigManager.GetCharacterConfig().Count);
                sPanel.target = new Vector3(-(transform.parent.localPosition.x + t.localPosition.x), 0, 0);
                sPanel.enabled = true;
            }
        }
    }
}
