/*
 * Shows a PvP matching screen with four player slots, where slot one holds the local player.
 * UpdatePanel copies the given list without the local user id, fills slot two at once and starts a
 * 2.5 second timer. Update counts that timer down, and ChangeNode moves on to slots three and
 * four, then enters the game through the in-game handler.
 */
using UnityEngine;
using System.Collections.Generic;
using SelriRex;
using Assets.Scripts.Config;

public class PvPPanel : PanelBase
{
    #region public

    public static PvPPanel Instance = null;

    public GameObject playerOne;
    public GameObject playerTwo;
    public GameObject playerThree;
    public GameObject playerFour;

    protected GameObject currentPlayer;
    #endregion

    #region private
    private GameObject currentNode;
    private float currentTime;
    private bool updateNode = false;
    private float duration = 2.5f;
    /// <summary>
    /// Queue of opponents still to show; UpdateNodeUI takes from the front, so three entries fill
    /// slots two to four.
    /// </summary>
    protected List<P2PPlayer> lists = new List<P2PPlayer>();
    
    #endregion

    public override void Awake()
    {
        base.Awake();
        // Only the first panel to wake takes Instance; a later copy leaves it unchanged.
        if (Instance == null)
        {
            Instance = this;
        }
        currentPlayer = playerOne;
    }

    void Update()
    {
        if (updateNode)
        {
            // Counts down by frame time and fills the next slot once the timer reaches
            // float.Epsilon or less. Example: slot three appears about 2.5 seconds after slot two,
            // slot four 2.5 seconds later, and the match starts 2.5 seconds after that.
            if (currentTime > float.Epsilon)
            {
                currentTime -= Time.deltaTime;
            }
            else
            {
                ChangeNode();
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override bool ShowPanel(bool canVisible = true,bool isPlayTween = false ,int tweengroup = 0)
    {
        playerOne.GetComponent<PvPGrid>().UpdateMainValue();
        return base.ShowPanel(canVisible,isPlayTween,tweengroup);
    }

    public void UpdatePanel(List<P2PPlayer> list)
    {
        // Reset stops any running timer and clears slots two to four before they are refilled.
        Reset();

        lists.Clear();
        foreach (var item in list)
        {
            if (item.UID == GameCenterSDK.Instance.UserID)
            {
                continue;
            }
            lists.Add(item);
        }

        updateNode = true;
        currentNode = playerTwo;
        currentTime = duration;
        UpdateNodeUI();
    }

    void GoToPVP()
    {
        HandlerManager.Instance.SetHandlerActive(BaseHandler.HandlerType.IngameHandler);
    }

    /// <summary>
    /// Returns false once the last slot has passed and the match has been started. updateNode is
    /// cleared, so GoToPVP is called only once.
    /// </summary>
    bool ChangeNode()
    {
        if (currentNode == playerTwo)
        {
            currentNode = playerThree;
        }
        else if (currentNode == playerThree)
        {
            currentNode = playerFour;
        }
        else
        {
            updateNode = false;
            GoToPVP();
            return false;
        }

        currentTime = duration;
        UpdateNodeUI();
        
        return true;
    }

    void UpdateNodeUI()
    {
        // Puts the first queued player into the current slot and then removes that player from the
        // queue.
        P2PPlayer target = lists[0];
        Debug.LogError(currentNode.name);
        currentNode.GetComponent<PvPGrid>().UpdateValue(target);
        lists.Remove(target);
    }

    public override void Reset()
    {
        base.Reset();

        updateNode = false;

        playerTwo.GetComponent<PvPGrid>().Reset();
        playerThree.GetComponent<PvPGrid>().Reset();
        playerFour.GetComponent<PvPGrid>().Reset();
    }

    public void OnBackClicked() 
    {
        
    }
    
    public void OnClose() 
    {
        OnBackClicked();
    }
}
