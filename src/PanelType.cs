/// <summary>
/// 界面类型:每个界面一个值。名字必须与PanelManager登记的布局名一致,
/// 因为GetPanel用pType.ToString()查找,GetPanelType再把布局名解析回来。
/// </summary>
public enum PanelType
{
    /// <summary>
    /// Invalid is -1, so the panels below number from 0 in the order they are declared, and
    /// inserting a value renumbers every later one.
    /// </summary>
    Invalid = -1,

    //登录
    LoginPanel,

    //公共
    NotifyPanel,
    LoadingPanel,
    WaitingPanel,

    //创建角色
    CreatRolePanel,

    //主菜单
    MainMenuPanel,
    LevelPanel,
    TaskPanel,
    EnergyShopPanel,
    TopBarPanel,
    CharacterSelectPanel,
    CharacterLevelUpPanel,
    PropPanel,
    RankListPanel,
    RankPlayerDetailPanel,
    CoinShopPanel,
    RankRewardPanel,
    SystemSettingsPanel,
    GuidePanel,
    ChaPetNotifyPanel,
    HelpPanel,
    AboutPanel,
    TextShowPanel,
    EmailPanel,
    BroadcastPanel,
    DiamondShopPanel,
    PvPPanel,
    PetSelectPanel,
    PetLevelupPanel,
    SigninRewardPanel,
    PetAndChaGetSharePanel,
    ConslePanel,
    PvpRoomPanel,
    ExchangePanel,

    //游戏中
    InGamePanel,
    /// <summary>
    /// The relive, result, pause and card notices are parts of this one panel, not panels of their
    /// own.
    /// </summary>
    InGameNoticePanel,
    PropUsePanel,
    MissileNotifyPanel,
    FloatMarkPanel,
    CountDownPanel,
    PvPRewardPanel,
    FarmSharePanel,
    /// <summary>
    /// InGameNoticePanel.ShowResultUI sets scoresub on this panel and opens it when a non-level
    /// score beats the stored high score.
    /// </summary>
    HighScoreRewardPanel,
}
