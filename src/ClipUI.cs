/*
 * Drives a horizontal carousel of child objects named Prop1, Prop2 and so on under Props. Each
 * item is scaled by its distance from a focus x, and the nearest one is marked as focused.
 * FocusPos is the midpoint of the two leftRight markers and is recomputed in Start and OnEnable. A
 * click stores clickedObj, and PropsMove then slides the strip each frame until that item is
 * within 0.05 of the focus. A release starts SetCheckProp, which waits half a second, picks the
 * closest item, saves it as the Avatar record and refreshes the top bar.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using Assets.Scripts.Config;

using System;
using Object = UnityEngine.Object;
using Assets.Scripts.Record;
using Assets.Scripts.PlayerComponent._Util;

/// <summary>
/// 横向列表类
/// </summary>
public class ClipUI : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Start. TopBarPanel reaches the carousel through it, so it is only valid
    /// once Start has run.
    /// </summary>
    public static ClipUI self;

    /// <summary>
    /// Item currently drawn as focused. UpdateProps switches it off before switching on a newly
    /// focused item.
    /// </summary>
    private PropItems curFocus = null;
        
    /// <summary>
    /// 横向列表滚动元素
    /// </summary>
    public GameObject Props;

    [HideInInspector]
    float x;

    float preX;

    /// <summary>
    /// Set by onItemClick and cleared only by AfterMove. While it is true, further clicks are
    /// ignored.
    /// </summary>
    bool isMoving;

    /// <summary>
    /// 被选中的物品序号
    /// </summary>
    public int curSelectedId;

    private int num;

    /// <summary>
    /// World-space x that the selected item is steered to. This default is replaced whenever
    /// leftRight is set.
    /// </summary>
    private float FocusPos = 1.03f;

    /// <summary>
    /// 滚动视图
    /// </summary>
    public UIScrollView scrollV;
    public Transform[] leftRight;
    void Start()
    {
        self = this;
        // Avatar records are stored as 1000 plus the carousel index, so a record of 1003 selects
        // Prop3.
        curSelectedId = PropRecord.getPropCount("Avatar") - 1000;

		TopBarPanel.Instance.ChangeAvatar();

        if (leftRight != null)
        {
            // Midpoint of the two edge markers. For example, markers at x -2 and 4 give a focus of
            // 1.
            FocusPos = ((leftRight[0].position.x) + (leftRight[1].position.x)) / 2f;
        }


        InitProps();
        UpdateProps();

		// Item 1 is not clicked here. For any other selection the strip is sent to that item, and
		// StopMove clears isMoving at once, so PropsMove keeps sliding while later clicks are
		// still accepted.
		if(curSelectedId != 1)
		{
			GameObject obj = ClipUI.self.transform.FindChild("Props/Prop" + ClipUI.self.curSelectedId).gameObject;
			ClipUI.self.onItemClick(obj);
			ClipUI.self.StopMove();
		}
    }
    void OnEnable()
    {
        if (leftRight != null)
        {
            FocusPos = ((leftRight[0].position.x) + (leftRight[1].position.x)) / 2f;
        }
        Debug.Log("showshowshow pos " + FocusPos);
    }
    void InitProps()
    {
        Debug.Log(Props.transform.position.x);
        AfterMove();
    }

    /// <summary>
    /// 刷新出新的人物显示
    /// </summary>
    void CreateRoleImage(int roleImageId)
    {
        Object objBottomPane = Resources.Load<GameObject>("RoleImages/Prop" + roleImageId) as GameObject;
        GameObject objBottom = Object.Instantiate(objBottomPane) as GameObject;
        objBottom.transform.parent = Props.transform;
        objBottom.transform.localRotation = Quaternion.identity;
        // Items are spaced 150 local units apart by id, so id 3 sits at x 450.
        objBottom.transform.localPosition = new Vector3(roleImageId * 150, 0, 0);
        objBottom.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
    }
    /// <summary>
    /// 更新相关信息
    /// 包括人物缩放、焦点的改变
    /// </summary>
    void Update()
    {
        preX = x;
        x = Props.transform.position.x;

        // Scales are recomputed only on frames where the strip's world x has changed.
        if (preX != x)
        {
            UpdateProps();
        }

        PropsMove();
    }

    /// <summary>
    /// 更新相关信息
    /// 包括人物缩放、焦点的改变
    /// </summary>
    void UpdateProps()
    {
        for (int i = 0; i < Props.transform.childCount; i++)
        {
            float changeRatio;
            Transform prop = Props.transform.FindChild("Prop" + (i + 1));
            if (prop != null)
            {
                float range = 1f * 0.25f;
                // Items within 0.25 world units of the focus scale to one minus their distance;
                // all others stay at 0.75. A distance of 0.05 gives 0.95, which is above 0.9, so
                // that item becomes focused. A distance of 0.2 gives 0.8, so the item only
                // shrinks.
                if (Mathf.Abs(prop.position.x - FocusPos) / 1f  < range)
                {
                    changeRatio = 1f - Mathf.Abs(prop.position.x - FocusPos) / 1f ;
                }
                else
                {
                    changeRatio = 1f - 0.25f;
                }
                if (changeRatio > 0.9f)
                {
                    // The current item is unfocused first, even when it is the same item, and
                    // UpdateFocus only acts on changes of state.
                    if(curFocus!=null)
                    curFocus.UpdateFocus(false);
                    curFocus = prop.GetComponent<PropItems>();
                    curFocus.UpdateFocus(true);
                }
                prop.localScale = new Vector3(changeRatio, changeRatio, changeRatio);
            }
        }
    }

    /// <summary>
    /// 每次触碰结束自动调整横向列表位置，使其焦点在屏幕中
    /// </summary>
    public void PropsMove()
    {
        if (clickedObj != null)
        {
            float dif = clickedObj.transform.position.x - FocusPos;
            // Speed grows with distance, plus 2 when moving right. A dif of 1 gives speed 5 to the
            // left; a dif of -1 gives -1+4+2 = 5 to the right.
            float speed = dif + 4;
            if (dif < 0)
            {
                speed += 2;
            }
            if (dif > 0.05f)
            {
                Props.transform.Translate(Vector3.left * Time.deltaTime * speed, Space.World);
                
            }
            else if (dif < -0.05f)
            {
                Props.transform.Translate(Vector3.right * Time.deltaTime * speed, Space.World);
                
            }
            else
            {
                // Inside the 0.05 band the remaining offset is removed in one step. The selection
                // is then read from the digits after Prop in the item's name, and clearing
                // clickedObj ends the slide.
                Props.transform.position -= Vector3.right * dif;
                curSelectedId = Int32.Parse(clickedObj.name.Substring("Prop".Length, clickedObj.name.Length - "Prop".Length));
                clickedObj = null;
            }

        }
    }

    void AfterMove()
    {
        isMoving = false;

    }

    public IEnumerator SetCheckProp()
    {
        yield return new WaitForSeconds(0.5f);
        // Screen.width only serves as a large starting distance for the nearest-item search.
        float minX = Screen.width;
        GameObject selectProp = null;
        for (int i = 0; i < Props.transform.childCount; i++)
        {
            Transform prop = Props.transform.FindChild("Prop" + (i + 1));
            if (prop != null)
            {
                if (Mathf.Abs(prop.position.x - FocusPos) < minX)
                {
                    minX = Mathf.Abs(prop.position.x - FocusPos);
                    selectProp = prop.gameObject;
                    // The id is i + 1 because it matches the name Prop(i+1). The record and the
                    // top bar avatar are rewritten each time a nearer item is found during the
                    // pass.
                    curSelectedId = i + 1;

					EntityBaseComponent com = TSingleton<EntityManager>.Instance.GetMainPlayerComponent<EntityBaseComponent>();
					if (com != null)
					{
						// The Avatar record is written only when a main player component exists,
						// but ChangeAvatar runs either way.
						PropRecord.setPropCount("Avatar", 1000 + self.curSelectedId);
					}
					TopBarPanel.Instance.ChangeAvatar();
                }
            }
        }
        // Clears isMoving so the next click is accepted.
        AfterMove();
    }

    /// <summary>
    /// 当物品被点击后，滚动至其在屏幕中央
    /// </summary>
    /// <param name="obj"></param>
    public void onItemClick(GameObject obj)
    {
        if (!isMoving)
        {
            isMoving = true;
            clickedObj = obj;
        }
    }
    GameObject clickedObj;

    /// <summary>
    /// 当物品松手，确定焦点，主要是为了当物品不能滚动至屏幕中央时
    /// </summary>
    /// <param name="obj"></param>
    public void onItemRelease(GameObject obj)
    {
        // Coroutines cannot start on an inactive object, so in that case the lock is released
        // without choosing an item.
        if (gameObject.active)
        {
            StartCoroutine(SetCheckProp());
        }
        else
        {
            AfterMove();
        }
    }

    public void StopMove()
    {
        AfterMove();
    }
}
