/*
 * Coin shop screen that lists coin packs and animates a coin sprite flying to the top bar after a
 * purchase. BuyCoinResponse stores the new coin total and shows a notice. If the shop is open, the
 * notice's callback createUICoinItem spawns a tweened sprite. Its finish handler, AfterTween,
 * destroys the sprite and writes the stored total into the main player's Coin value. While any
 * sprite is in flight, OnGoBack does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

using Assets.Scripts.Config;
using Assets.Scripts.PlayerComponent._Util;

public class CoinShopPanel : PanelBase
{
	[HideInInspector]
	public static CoinShopPanel Instance = null;
	
	/// <summary>
	/// The coin total from the latest purchase response. It is applied to the player only when a
	/// flight ends.
	/// </summary>
	private int  		GoalValue;

	public Transform     gridList;
	/// <summary>
	/// Holds the in-flight sprites in creation order, and AfterTween removes the oldest one first.
	/// </summary>
	private List<Transform> coins_List = null;

	
	//如果动画播放，点击返回不会有返回
	bool isCoinSpriteFly = false;
	public Transform newCoinPos;
	public GameObject coinSpriteContent;
	public GameObject coinSprite_Prefab;
	public override void Awake() 
	{
		base.Awake();
		Instance = this;	

		coins_List = new List<Transform>();
	}


	void Start()
	{

	}
	void Update() 
	{

	}


	public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0) 
	{
		bool result = base.ShowPanel(canVisible,isPlayTween,tweengroup);
		// Showing the shop hides the top bar's right part and rebuilds the pack grid each time.
		if(canVisible) 
		{
			TopBarPanel.Instance.ShowRightPart(false);
			gridList.GetComponent<CoinShopGridCreator>().CreateGrids();
		}
		return result;
	}
	public void createUICoinItem()
	{
		isCoinSpriteFly = true;
		//刷新一个sprite 创建一个item
		GameObject sharePrefab = NGUITools.AddChild(coinSpriteContent, coinSprite_Prefab);
		
		coins_List.Add(sharePrefab.transform);
			
		TweenPosition twee = sharePrefab.GetComponent<TweenPosition>();
		
		EventDelegate.Add(twee.onFinished, new EventDelegate.Callback(AfterTween));

		// Both ends are converted into coinSpriteContent's local space so the tween runs from
		// newCoinPos to the top bar's coin icon.
		twee.from = coinSpriteContent.transform.InverseTransformPoint( newCoinPos.position );
		twee.to   = coinSpriteContent.transform.InverseTransformPoint( TopBarPanel.Instance.coinSprite.position );
		twee.Play( true );

	}
	void AfterTween()
	{
		// The flag stays set until every spawned sprite has finished, so OnGoBack stays blocked
		// while two or more are flying.
		if (coins_List.Count != 0) {
			GameObject.Destroy(coins_List[0].gameObject);
			coins_List.RemoveAt(0);
		}
			
		if (coins_List.Count == 0) {
			isCoinSpriteFly = false;		
		}

		TopBarPanel.Instance.isEnergyShake = true;
		TopBarPanel.Instance.isCoinShake = true;

		EntityBaseComponent mainPlayerCom = EntityManager.Instance.GetMainPlayerComponent<EntityBaseComponent>();
		// The displayed coin count jumps to GoalValue when each flight ends, not when the response
		// arrives.
		mainPlayerCom.SetValueT<int>("Coin", GoalValue);


	}

	public void BuyCoinResponse( int id, int newVal)
	{
		GoalValue = newVal;
		if(NotifyPanel.Instance != null)
		{
			string s = LocalTextController.GetLocalString ("BuyCoinSuccessNotice");

			EntityBaseComponent mainPlayerCom = EntityManager.Instance.GetMainPlayerComponent<EntityBaseComponent>();

			// The notice shows the pack's configured coin amount, looked up by the purchased id.
			string coin = ConfigManager.GetCoinShopConfig(id).coin.ToString();


			string msg = string.Format(s, coin);

			// The flying coin is spawned only if the shop is visible. Otherwise the notice has no
			// callback and the player's Coin value is not set here.
			if(PanelManager.Instance.GetPanel(PanelType.CoinShopPanel).gameObject.activeSelf)
			{
				NotifyPanel.NotifyDelegate notify = createUICoinItem;
				NotifyPanel.Instance.ShowDialog(msg,false, notify,null);
			}
			else
			{
				NotifyPanel.Instance.ShowDialog(msg,false, null, null);
			}

		}
	}

	public override void OnDestroy() 
	{
		base.OnDestroy();
	}
	public void OnGoBack()
	{
		if(!isCoinSpriteFly)
		{
			ShowPanel(false, true, 1);
			// Returns to the main menu if that was the current main panel, and otherwise to the
			// props store.
			if(PanelManager.Instance.GetCurrentMainPanel == PanelType.MainMenuPanel)
			{
				PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, true, false, -1, true);
			}
			else
			{
				PanelManager.Instance.ShowPanel<PropsStorePanel>(PanelType.PropPanel, true, false, -1, true);
			}
		}
	}
	public void OnClose()
	{
		OnGoBack();
	}
}
