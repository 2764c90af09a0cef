/*
 * GM gift sender. It targets either a single typed player ID or the list of IDs loaded from the
 * player ID config, and it collects gift rows through the PlayerGiftCreator on uiGrid. Start
 * registers the singleton and finds its labels and the CSV button by name. onSend checks that a
 * target and at least one gift exist, and shows a dialog naming whichever is missing.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Config;
using Assets.Scripts.Character;

using Assets.Scripts.PlayerComponent._Util;

class SendGiftPanel : TSingletonM<SendGiftPanel>
{
    List<BaseGrid>      grid_list;
    public GameObject   uiGrid;
    int                 singlePlayerId;
    List<int>           csvPlayerIDs;
    UILabel             playerId_lab;
    UILabel             playerName_lab;
    UILabel             csvPlayerIDs_lab;
    UILabel             message_lab;
    Transform           showCsvPlayerID;

    /// <summary>
    /// Records which target mode was picked last. onGetPlayerNameRequest sets it to true and
    /// onLoadPlayersCsv sets it to false.
    /// </summary>
    bool                isSinglePlayer = true;

    void Start()
    {
        TSingletonM<SendGiftPanel>.Instance = this;
        playerId_lab        = CoreUtility.findTransform(transform, "playerID").GetComponent<UILabel>();
        playerName_lab      = CoreUtility.findTransform(transform, "playerName").GetComponent<UILabel>();
        csvPlayerIDs_lab    = CoreUtility.findTransform(transform, "CsvPlayerNames").GetComponent<UILabel>();
        message_lab         = CoreUtility.findTransform(transform, "message").GetComponent<UILabel>();
        showCsvPlayerID     = CoreUtility.findTransform(transform, "showCsvPlayerIDBtn");
    }

    public void addOneGrid()
    {
        uiGrid.GetComponent<PlayerGiftCreator>().AddGrid(null);
    }
    public void removeOneGrid()
    {
        uiGrid.GetComponent<PlayerGiftCreator>().RemoveGrid(null);
    }

    public void onSend()
    {
        // TryParse leaves singlePlayerId at 0 when the text is not a number.
        int.TryParse(playerId_lab.text, out singlePlayerId);
        grid_list = uiGrid.GetComponent<PlayerGiftCreator>().GetList();

        // The check fails only when both targets are absent, meaning the ID text is empty and the
        // CSV list is null or empty.
        if (playerId_lab.text == string.Empty && (csvPlayerIDs == null || csvPlayerIDs.Count == 0))
        {
            NotifyPanel.Instance.ShowDialog("没有填ID或者加载csv玩家表", false, null, null);
            return;
        }

        // A target without any gift rows is also rejected.
        if (grid_list.Count == 0)
        {
            NotifyPanel.Instance.ShowDialog("发送礼品为空", false, null, null);
            return;
        }
    }

    /// <summary>
    /// 客户端cf表角色Id验证服务器玩家ID
    /// </summary>
    public void onGetPlayerNameRequest()
    {
        showCsvPlayerID.gameObject.SetActive(false);
        csvPlayerIDs_lab.gameObject.SetActive(false);
        isSinglePlayer = true;
        // Unlike onSend, this uses int.Parse, which throws on empty or non-numeric text.
        singlePlayerId = int.Parse(playerId_lab.text);
    }

    /// <summary>
    /// 根据角色表发送邮件
    /// </summary>
    public void onLoadPlayersCsv()
    {
        isSinglePlayer = false;
        // Each load replaces the previous list with the IDs in config order.
        csvPlayerIDs = new List<int>();
        foreach (PlayerIDConfig data in ConfigManager.getPlayerIDConfig())
        {
            csvPlayerIDs.Add(data.id);
        }
        showCsvPlayerID.gameObject.SetActive(true);
    }

    /// <summary>
    /// 显示CSV角色表上玩家的角色名
    /// </summary>
    public void onShowCsvPlaerIDs()
    {
        csvPlayerIDs_lab.text = string.Empty;
        csvPlayerIDs_lab.gameObject.SetActive(true);
        foreach (int data in csvPlayerIDs)
        {
            // Writes one ID per line, leaving a trailing newline after the last ID.
            csvPlayerIDs_lab.text += data.ToString() + '\n';
        }
    }

    public void getPlayerNameRespone()
    {
    }
}
