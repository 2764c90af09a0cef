/*
 * Runs the diamond shop: showing the panel hides the top bar's right part and builds the shop
 * grids, a purchase response adds the configured amount to the Diamond record, and each
 * createUIDiamondItem call flies a coin sprite to the top bar. Flying sprites are queued in
 * diamonds_List, and isCoinSpriteFly blocks OnGoBack until the queue drains, so the panel cannot
 * close mid-animation.
 */
using UnityEngine;
using Assets.Scripts.Config;
using System.Collections.Generic;
using Assets.Scripts.Record;
using Assets.Scripts.PlayerComponent._Util;
using Assets.Scripts.PlayerComponent;

public class DiamondShopPanel : PanelBase
{
    [HideInInspector]
    public static DiamondShopPanel Instance = null;
    int GoalValue;

    public Transform gridList;
	
	List<Transform> diamonds_List;
	
	bool isCoinSpriteFly = false;
	public Transform newCoinPos;
	
	public GameObject coinSpriteContent;
	public GameObject coinSprite_Prefab;

    [HideInInspector]
    public int buyID  = 0;
	
	public override void Awake()
	{
		base.Awake();
		Instance = this;
		diamonds_List = new List<Transform>();
	}
	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	
	}
	
	public override bool ShowPanel(bool canVisible = true,bool isPlayTween=false,int tweengroup=0)
	{
		bool success =  base.ShowPanel(canVisible,isPlayTween,tweengroup);
		// Grids are rebuilt on every show request, whatever the base call returned.
		if(canVisible == true)
		{
			// 显示 顶部栏
            TopBarPanel.Instance.ShowRightPart(false);
			
			// 创建 Grids
			gridList.GetComponent<DiamondShopGridCreator>().CreateGrids();
		}
		return success;
	}
	
	
	public void createUIDiamondItem()
	{
		isCoinSpriteFly = true;
		GameObject newItem = NGUITools.AddChild(coinSpriteContent,coinSprite_Prefab);
		diamonds_List.Add(newItem.transform);
		TweenPosition SpriteTween = newItem.GetComponent<TweenPosition>();
		
		EventDelegate.Add(SpriteTween.onFinished,AfterTween);
		// Both tween ends are converted into the content object's local space, because
		// TweenPosition moves its object in local coordinates.
		SpriteTween.from = coinSpriteContent.transform.InverseTransformPoint(newCoinPos.position);
		
		SpriteTween.to   = coinSpriteContent.transform.InverseTransformPoint(TopBarPanel.Instance.coinSprite.position);
		SpriteTween.Play(true);
	}
	
	void AfterTween()
	{		
		
		// Each finished tween destroys the earliest-added sprite, not necessarily the one whose
		// tween ended; the fly flag clears only once the list is empty.
		if(diamonds_List.Count > 0)
		{
			Destroy(diamonds_List[0].gameObject);
			diamonds_List.RemoveAt(0);
		}
		if(diamonds_List.Count == 0)
		{
			isCoinSpriteFly = false;
		}
		TopBarPanel.Instance.isEnergyShake = true;
        TopBarPanel.Instance.isCoinShake = true;
	}
	
	
	#region Event Handlers
	public override void OnDestroy ()
	{
		Instance = null;
		base.OnDestroy ();
	}

	public void BuyDiamondResponse()
	{
		CurrencyShopConfig config = ConfigManager.GetDiamondShopConfig(buyID);
		// buyID must be set before this response arrives, since it selects the config whose coin
		// value is added to the Diamond count.
		PropRecord.addPropCount("Diamond", config.coin);
	}

	public void OnGoBack()
	{
		if(!isCoinSpriteFly)
		{
            // Returns to whichever main panel was current, main menu or prop store, then hides
            // this panel with tween group 1.
            if (PanelManager.Instance.GetCurrentMainPanel == PanelType.MainMenuPanel)
            {
                PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, true, false, -1, true);
            }
            else
            {
                PanelManager.Instance.ShowPanel<PropsStorePanel>(PanelType.PropPanel, true, false, -1, true);
            }
			ShowPanel(false,true,1);
		}
	}
	
	public void OnClose()
	{
       OnGoBack();
	}
	
	#endregion
}
