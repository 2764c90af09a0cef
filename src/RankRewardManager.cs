using System.Collections.Generic;
using Assets.Scripts.Ranking;

/// <summary>
/// The rank rewards checked at login: asks the server for them and queues them on RankRewardPanel,
/// which shows them one at a time.
/// </summary>
public class RankRewardManager : TSingleton<RankRewardManager>
{
    public void LoginCheckRankRewardRequest()
    {
        TSingleton<RankNetwork>.Instance.LoginCheckRankRewardRequest();
    }

    /// <summary>
    /// With no reward due nothing is shown.
    /// </summary>
    public void LoginCheckRankRewardResponse(List<LoginCheckRankRewardResponse> rewards)
    {
        RankRewardPanel panel = PanelManager.Instance.GetPanel(PanelType.RankRewardPanel) as RankRewardPanel;
        if (rewards.Count == 0 || panel == null)
        {
            return;
        }

        if (panel.loginCheckRewardRep_List == null)
        {
            panel.loginCheckRewardRep_List = new List<LoginCheckRankRewardResponse>();
        }
        foreach (LoginCheckRankRewardResponse reward in rewards)
        {
            panel.AddReward(reward);
        }
        PanelManager.Instance.ShowPanel<RankRewardPanel>(PanelType.RankRewardPanel, true, true, 0, false);
    }
}
