using UnityEngine;
using Assets.Scripts.Item;
using Assets.Scripts.Network.Message;
using Assets.Scripts.PlayerComponent._Util;
using Assets.Scripts.Record;

/// <summary>
/// The notices over a run, one content at a time: the relive offer after a death, the result of
/// the run, the pause menu, and the 16th puzzle card the platform hands out.
/// </summary>
public class InGameNoticePanel : PanelBase
{
    public static InGameNoticePanel Instance = null;

    public GameObject reliveUIContent;          // 复活界面根节点
    public GameObject resultUIContent;          // 结算界面根节点
    public GameObject pauseUIContent;           // 暂停界面根节点
    public GameObject cardUIContent;            // 第16张拼图卡

    // 复活界面
    public UILabel diamondLabel;                // 拥有钻石数
    public UILabel reliveCostLabel;             // 复活花费钻石数

    // 结算界面
    public UILabel scoreLabel;                  // 得分
    public UILabel distanceLabel;               // 距离
    public UILabel coinLabel;                   // 获得银币
    public UILabel ruyiCoinLabel;               // 如意加成银币
    public UILabel petCoinLabel;                // 宠物加成银币
    public UILabel highScoreLabel;              // 历史最高分
    public UILabel starLabel;                   // 关卡星级
    public GameObject newRecordMark;            // 新纪录标记

    /// <summary>
    /// A relive costs this many diamonds (FightMsg.FightReliveRequest).
    /// </summary>
    public const int RELIVE_DIAMOND_COST = 10;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        HideAllContent();
    }

    public override void OnDestroy()
    {
        Instance = null;
        base.OnDestroy();
    }

    /// <summary>
    /// The relive offer after a death in endless mode; hiding it hides the panel.
    /// </summary>
    public void ShowReliveUI(bool show)
    {
        if (show)
        {
            ShowContent(reliveUIContent);
            if (diamondLabel != null)
            {
                diamondLabel.text = PropRecord.getPropCount("Diamond").ToString();
            }
            if (reliveCostLabel != null)
            {
                reliveCostLabel.text = RELIVE_DIAMOND_COST.ToString();
            }
        }
        else
        {
            HideContent(reliveUIContent);
        }
    }

    /// <summary>
    /// The result of the settled run (GamePlayer.SetResult). A score over the best one is kept as the
    /// new best, and the high-score reward is offered for the difference. The platform is asked
    /// whether the player has the 16th puzzle card (SDKLinkUI.onGotPuzzlePiecesCB shows it).
    /// </summary>
    public void ShowResultUI(bool show)
    {
        if (!show)
        {
            HideContent(resultUIContent);
            return;
        }
        ShowContent(resultUIContent);
        GameCenterSDK.Instance.GetPuzzlePiecesT();
        GamePlayer player = GamePlayer.Instance;
        if (player == null)
        {
            return;
        }
        SetLabel(distanceLabel, Mathf.CeilToInt(player.TrackDistance));
        // A level's result is the score and stars LevelManager.SetResult kept (none when it failed).
        if (GameController.Instance.IsInGameMode(MissionType.TRADITIONAL_TYPE))
        {
            SetLabel(scoreLabel, TSingleton<LevelManager>.Instance.Score);
            SetLabel(starLabel, TSingleton<LevelManager>.Instance.Star);
            return;
        }
        SetLabel(scoreLabel, player.Score);
        SetLabel(coinLabel, player.RewardCoins);
        SetLabel(ruyiCoinLabel, player.RuYiRewardCoins);
        SetLabel(petCoinLabel, player.PetRewardCoins);
        bool isNewRecord = player.Score > player.HistoryHighScore;
        if (newRecordMark != null)
        {
            newRecordMark.SetActive(isNewRecord);
        }
        if (isNewRecord)
        {
            int scoreSub = player.Score - player.HistoryHighScore;
            player.HistoryHighScore = player.Score;
            PlayerPrefs.SetInt("HighScore" + TSingleton<EntityManager>.Instance.MainPlayerID, player.Score);
            if (HighScoreRewardPanel.Instance != null)
            {
                HighScoreRewardPanel.Instance.scoresub = scoreSub;
                PanelManager.Instance.ShowPanel<HighScoreRewardPanel>(PanelType.HighScoreRewardPanel, true);
            }
        }
        SetLabel(highScoreLabel, player.HistoryHighScore);
    }

    /// <summary>
    /// The pause menu; the game itself is paused by the caller.
    /// </summary>
    public void ShowPauseUI(bool show)
    {
        if (show)
        {
            ShowContent(pauseUIContent);
        }
        else
        {
            HideContent(pauseUIContent);
        }
    }

    /// <summary>
    /// The platform reports the 16th puzzle card: it is shown on the panel.
    /// </summary>
    public void Add16thCard()
    {
        if (cardUIContent != null)
        {
            cardUIContent.SetActive(true);
        }
    }

    #region Event Handlers
    /// <summary>
    /// Relive for diamonds; with too few FightMsg opens the diamond shop instead.
    /// </summary>
    public void OnReliveClicked()
    {
        TSingleton<FightMsg>.Instance.FightReliveRequest();
    }

    /// <summary>
    /// No relive: the run is settled as a death, and the camera's death move ends in the result.
    /// </summary>
    public void OnGiveUpClicked()
    {
        ShowReliveUI(false);
        if (GamePlayer.Instance == null || GameController.Instance == null)
        {
            return;
        }
        GamePlayer.Instance.Status = GamePlayer.PlayerStatus.Dead;
        Settle(GameResultCode.GAME_RESULT_PODERROR);
    }

    public void OnResumeClicked()
    {
        ShowPauseUI(false);
        if (GameController.Instance != null)
        {
            GameController.Instance.IsPause = false;
        }
    }

    /// <summary>
    /// Leaving from the pause menu settles the run and goes back to the main menu.
    /// </summary>
    public void OnQuitClicked()
    {
        ShowPauseUI(false);
        if (GameController.Instance == null || GamePlayer.Instance == null)
        {
            return;
        }
        GameController.Instance.SetTimeScale(1f);
        Settle(GameResultCode.GAME_RESULT_OK);
    }

    /// <summary>
    /// From the result back to the mode panel the run was started from; the run's die log goes to
    /// the platform, as the PvP result's does.
    /// </summary>
    public void OnBackClicked()
    {
        GameCenterLogSender.Instance.sendDieLog(1);
        ShowResultUI(false);
        if (GameController.Instance != null)
        {
            GameController.Instance.StartCoroutine(GameController.Instance.DieBackToMainMenu(0f));
        }
    }

    public void OnShareClicked()
    {
        ShowResultUI(false);
        if (FarmSharePanel.Instance != null)
        {
            FarmSharePanel.Instance.ShowPanel(true);
        }
    }

    public void OnRankClicked()
    {
        ShowPanel(false);
        PanelManager.Instance.ShowPanel<RankListPanel>(PanelType.RankListPanel, true);
        RankListPanel.Instance.Panelfrom = gameObject;
    }

    public void OnLevelUpClicked()
    {
        ShowPanel(false);
        PanelManager.Instance.ShowPanel<CharacterLevelUpPanel>(PanelType.CharacterLevelUpPanel, true);
        CharacterLevelUpPanel.Instance.Panelfrom = gameObject;
    }

    /// <summary>
    /// The back key answers the notice on show.
    /// </summary>
    public void OnClose()
    {
        if (pauseUIContent != null && pauseUIContent.activeSelf)
        {
            OnResumeClicked();
        }
        else if (reliveUIContent != null && reliveUIContent.activeSelf)
        {
            OnGiveUpClicked();
        }
        else if (resultUIContent != null && resultUIContent.activeSelf)
        {
            OnBackClicked();
        }
    }
    #endregion

    private void Settle(GameResultCode result)
    {
        TSingleton<FightMsg>.Instance.FightResultNotifyRequest((int)result,
            GameController.Instance.GetColletionList(),
            TSingleton<PropsStoreManager>.Instance.getUsePropCollctionList(),
            (int)GamePlayer.Instance.TimeSinceGameStart, 0, (int)GamePlayer.Instance.TrackDistance,
            SceneManager.GetManager.currentSelectMode);
    }

    private void ShowContent(GameObject content)
    {
        if (!visible)
        {
            ShowPanel(true);
        }
        HideAllContent();
        if (content != null)
        {
            content.SetActive(true);
        }
    }

    /// <summary>
    /// The panel goes when its last content goes.
    /// </summary>
    private void HideContent(GameObject content)
    {
        if (content != null)
        {
            content.SetActive(false);
        }
        if (!IsActive(reliveUIContent) && !IsActive(resultUIContent) && !IsActive(pauseUIContent))
        {
            ShowPanel(false);
        }
    }

    private void HideAllContent()
    {
        if (reliveUIContent != null) reliveUIContent.SetActive(false);
        if (resultUIContent != null) resultUIContent.SetActive(false);
        if (pauseUIContent != null) pauseUIContent.SetActive(false);
        if (cardUIContent != null) cardUIContent.SetActive(false);
    }

    private static bool IsActive(GameObject content)
    {
        return content != null && content.activeSelf;
    }

    private static void SetLabel(UILabel label, int value)
    {
        if (label != null)
        {
            label.text = value.ToString();
        }
    }
}
