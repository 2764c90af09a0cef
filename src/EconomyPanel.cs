/*
 * Shows the coin and diamond amounts: Awake fills both labels from the PropRecord counts and
 * subscribes to the main player's Coin and Diamond property changes so later changes rewrite the
 * labels, while OnDestroy unsubscribes the same handlers.
 */
using Assets.Scripts.PlayerComponent._Util;
using Assets.Scripts.Record;
using UnityEngine;
public class EconomyPanel : PanelBase
{
    private GameObject CoinObj;
    private GameObject DiamondObj;
    [HideInInspector]
    public static EconomyPanel Instance = null;

    void Awake()
	{
		Instance = this;
		CoinObj = transform.FindChild("Coin/Amount").gameObject;
		DiamondObj = transform.FindChild("Diamond/Amount").gameObject;
        EntityBaseComponent player = EntityManager.Instance.GetMainPlayerComponent<EntityBaseComponent>();
        // Without a main player the method returns before subscribing or filling the labels, so
        // they keep whatever text the prefab had.
        if (player == null)
        {
            Debug.Log("EntityBaseComponent is null");
            return;
        }
        player.ConnectProperty("Coin", OnEconomyCoinChange);
        player.ConnectProperty("Diamond", OnEconomyDiamodChange);
        int coinValue = PropRecord.getPropCount("Coin");
        int diamondValue = PropRecord.getPropCount("Diamond");
        CoinObj.GetComponent<UILabel>().text = coinValue.ToString() + string.Empty;
        DiamondObj.GetComponent<UILabel>().text = diamondValue.ToString() + string.Empty;
	}
    public override void Start()
    {
        // The registration happens in Start, after Awake has already set up the labels.
        UtilGlobalEvent.Instance.RegisterEvent(11, RefreshMoney);
    }
	
	public override void OnDestroy(){
		Instance = null;
        EntityBaseComponent player = EntityManager.Instance.GetMainPlayerComponent<EntityBaseComponent>();
        if (player != null)
        {
            player.DisconnectProperty("Coin", OnEconomyCoinChange);
            player.DisconnectProperty("Diamond", OnEconomyDiamodChange);
        }
	}
	
	void RefreshMoney(object money){
    }

    private void OnBuyCoin()
    {
        Debug.Log("on buy coin");
    }
    private void OnBuyDiamond()
    {
        Debug.Log("on buy diamond");
    }

    private void OnEconomyCoinChange(string property, object oldValue, object newValue)
    {
        // The new value must be a boxed int; any other type makes this cast throw.
        int newVal = (int)newValue;
        CoinObj.GetComponent<UILabel>().text = newVal.ToString() + string.Empty;
    }
    private void OnEconomyDiamodChange(string property, object oldValue, object newValue)
    {
        int newVal = (int)newValue;
        DiamondObj.GetComponent<UILabel>().text = newVal.ToString() + string.Empty;
    }
}
